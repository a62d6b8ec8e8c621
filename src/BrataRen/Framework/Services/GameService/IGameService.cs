/*
 * Game service contract for sign-in, achievements, leaderboards and score posting. It raises
 * OnAuthenticate and OnRankAcquired and exposes the player's rank and the total ranks. Achievement
 * loads hand back arrays through callbacks.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace BrataRen.Framework.Services.GameService {
  public interface IGameService : IProvider {
    event EventHandler OnAuthenticate;
    event EventHandler<RankContainer> OnRankAcquired;

    bool isAuthenticated { get; }
    int PlayerRank { get; }
    int TotalRanks { get; }

    void Authenticate ();
    void SignOut ();
    void ShowAchievements ();
    void ShowLeaderboard ();

    void PostScore (long score);
    void SyncPlayerData ();

    void LoadReportedAchievements (Action<IAchievement[]> callback);
    void LoadAllAchievements (Action<IAchievementDescription[]> callback);
  }
}
