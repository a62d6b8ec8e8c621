using BrataRen.ALDATIA;
using UnityEngine;
using Xunit;
using static Tests.MatchDriver;

namespace Tests
{
	/// <summary>
	/// Rules of the framework's own parts that the jobs rest on and no job test would see broken:
	/// the providers' end at quit and the data store's keys and longs, through the running game.
	/// </summary>
	public class FrameworkTests
	{
		/// <summary>
		/// The service locator ends every provider when the app quits: the reminders set then keep
		/// their fire times in the data store, as longs (the day-1 one its own, beside a chest's),
		/// and the next launch cancels them. A notifications setting saved off under its enum name
		/// stops them on leaving and on quitting.
		/// </summary>
		[Fact]
		public void RemindersSetAtQuitAreCancelledOnTheNextLaunchUnlessSavedOff()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			ShowMain(LaunchAt(game, 3, p => p.chests = new[] { new ChestSaveData(10, 1, 2) }, () => SeedChestTimer(1)));
			game.Close();
			log.lines.Clear();
			ShowMain(game.Launch());
			Assert.InRange(GameServices.GetDB().GetLong("n_day1timestamp", 0) - Util.GetTime(), 24 * 3600 - 60, 24 * 3600);
			Assert.Equal(new[] { 1, 3, 7, 10 }, log.Cancelled());

			ShowMain(game.Launch(() => PlayerPrefs.SetInt("NOTIFICATIONS_ENABLED", 0)));
			log.lines.Clear();
			UnityHost.SetApplicationPaused(true);
			Assert.Equal(0, log.Count("Notification scheduled"));
			game.Close();
			Assert.Equal(0, log.Count("Notification scheduled"));
			Assert.Empty(game.errors);
		}
	}
}
