using System;
using System.Linq;
using BrataRen.ALDATIA;
using Example;
using MenuSystem;
using UnityEngine;
using Xunit;
using static Tests.MatchDriver;

namespace Tests
{
	/// <summary>
	/// Rules of the framework's own parts that the jobs rest on and no job test would see broken:
	/// the providers' end at quit, the data store's keys and longs, the audio provider, the user
	/// id, and JSON dates. Each through the running game.
	/// </summary>
	public class FrameworkTests
	{
		/// <summary>
		/// The service locator ends every provider when the app quits: the reminders set then keep
		/// their fire times in the data store, as longs, and the next launch cancels them. A
		/// notifications setting saved off under its enum name stops them on leaving and quitting.
		/// </summary>
		[Fact]
		public void RemindersSetAtQuitAreCancelledOnTheNextLaunchUnlessSavedOff()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			ShowMain(LaunchAt(game, 3));
			game.Close();
			log.lines.Clear();
			ShowMain(game.Launch());
			Assert.Equal(new[] { 1, 3, 7 }, log.Cancelled());

			ShowMain(game.Launch(() => PlayerPrefs.SetInt("NOTIFICATIONS_ENABLED", 0)));
			log.lines.Clear();
			game.Close();
			Assert.Equal(0, log.Count("Notification scheduled"));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// The music toggle stops and restarts the music; the sound toggle silences the effects
		/// playing and those to come; muted music stays silent when the chest screen hands it back.
		/// Each flag is kept under its enum name, so a save with the music off (MUSIC) and the
		/// sound on (SFX) launches silent with the effects playing.
		/// </summary>
		[Fact]
		public void TheTogglesSilenceWhatPlaysAndEachFlagIsKeptUnderItsName()
		{
			using var game = new GameHarness();
			global::Main main = LaunchAt(game, 3, p => p.chests = new[] { new ChestSaveData(10, 1, 2) }, () => SeedChestTimer(3));
			MainMenu menu = ShowMain(main);
			Assert.True(Music.isPlaying);
			Tap(menu.SettingsButton, 20);
			Assert.Contains(Effects, s => s.isPlaying);
			Tap(menu.MusicButton);
			Assert.False(Music.isPlaying);
			Tap(menu.MusicButton);
			Assert.True(Music.isPlaying);
			Tap(menu.SoundButton);
			Assert.DoesNotContain(Effects, s => s.isPlaying);
			Tap(menu.SettingsButton, 20);
			Assert.DoesNotContain(Effects, s => s.isPlaying);
			Tap(menu.MusicButton);
			Tap(menu.TreasuryButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.ChestPopUp, 60));
			Tap(Menu<ChestPopUp>(main).OpenButtonStage, 0);
			CloseOpenedChest(main);
			ShowMain(main);
			Assert.False(Music.isPlaying);

			menu = ShowMain(game.Launch(() =>
			{
				PlayerPrefs.SetInt("MUSIC", 1);
				PlayerPrefs.SetInt("SFX", 0);
			}));
			Assert.False(Music.isPlaying);
			Tap(menu.SettingsButton, 20);
			Assert.Contains(Effects, s => s.isPlaying);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// The user id made on the first launch is the one the A/B request is made for, and the
		/// next launch reads the same id back.
		/// </summary>
		[Fact]
		public void TheUserIdOfTheFirstLaunchIsAskedForAndKept()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			game.Launch();
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			string user = GameServices.GetUserService().GetUserID();
			Assert.False(string.IsNullOrEmpty(user));
			Assert.Contains(" for user " + user + " ", log.lines.Single(l => l.StartsWith("[ABTest]")));
			game.Launch();
			Assert.Equal(user, GameServices.GetUserService().GetUserID());
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// A chest timer the game saved reads back as UTC, so after a restart in a zone west of UTC
		/// the chest still has its three hours to go.
		/// </summary>
		[Fact]
		public void AChestTimerKeepsItsTimeAcrossARestartWestOfUtc()
		{
			string zone = Environment.GetEnvironmentVariable("TZ");
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT+5");
			TimeZoneInfo.ClearCachedData();
			try
			{
				using var game = new GameHarness();
				ShowMain(LaunchAt(game, 3, p => p.chests = new[] { new ChestSaveData(10, 1, 2) }));
				ShowMain(game.Launch());
				Assert.Equal(ChestStatus.UNLOCKING, GameServices.GetChestService().GetChestStatus());
				Assert.InRange(GameServices.GetChestService().chestState.remainingTime, 10800 - 60, 10800);
				Assert.Empty(game.errors);
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}

		static AudioSource[] Sources => GameObject.Find("AudioProvider").GetComponents<AudioSource>();

		/// <summary>
		/// The audio provider's music source, its first.
		/// </summary>
		static AudioSource Music => Sources[0];

		static AudioSource[] Effects => Sources.Skip(1).ToArray();
	}
}
