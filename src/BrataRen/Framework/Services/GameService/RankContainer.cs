using System;

namespace BrataRen.Framework.Services.GameService {
  /// <summary>
  /// The player's rank on a leaderboard and the number of ranks on it.
  /// </summary>
  public class RankContainer : EventArgs {
    public readonly int playerRank;
    public readonly int totalRanks;

    public RankContainer (int playerRank, int totalRanks) {
      this.playerRank = playerRank;
      this.totalRanks = totalRanks;
    }
  }
}
