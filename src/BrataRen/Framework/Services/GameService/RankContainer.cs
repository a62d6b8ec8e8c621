using System;

namespace BrataRen.Framework.Services.GameService {
  /// <summary>
  /// The argument of IGameService.OnRankAcquired; nothing implements IGameService, so no member is
  /// called.
  /// </summary>
  public class RankContainer : EventArgs {
  }
}
