using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.ALDATIA;
using BrataRen.Framework.ConfigABTest;
using BrataRen.Framework.Services.StoreSystem.AndroidStore;
using Entitas;
using Example;
using Lean;
using MenuSystem;
using UnityEngine;
using Xunit;
using static Tests.MatchDriver;

namespace Tests
{
	/// <summary>
	/// J20-J25: tutorials, levels, ads, notifications, analytics and the first-launch A/B config.
	/// </summary>
	public class CrossCuttingTests
	{
		/// <summary>
		/// J20: at stage 3 the power-up steps follow one another from their triggers; each shows
		/// its text (the meteor step its highlight, which alone dismisses it), is saved as
		/// completed and does not come back after a restart; the ticket makes the first meteor
		/// free and only the first.
		/// </summary>
		[Fact]
		public void J20_PowerUpTutorialStepsRunOnTheirTriggersAndTheTicketPaysOnce()
		{
			using var game = new GameHarness();
			string[] steps = { "SpellSystemIntroduction", "MeteorStrikeIntroduction", "MeteorStrikeIntroduction2" };
			Main main = StartMatch(game, 3, p => { Incomplete(p, steps); p.hardCurrency = 0; });
			TutorialPanel panel = Panel(main);
			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal("Spells can save you in a tight spot.", panel.text.text);
			Assert.False(panel.highlight.gameObject.activeSelf);

			panel.otherButton.onClick.Invoke();
			SceneBuilder.Run(1);
			Assert.Equal("Tap the meteor button.", panel.text.text);
			Assert.True(panel.highlight.gameObject.activeSelf);
			Assert.Equal(new Vector2(0, 160), panel.highlight.anchoredPosition);
			panel.otherButton.onClick.Invoke();
			LeanTouch.OnFingerDown(new LeanFinger { IsOverGui = true });
			SceneBuilder.Run(2);
			Assert.Equal("Tap the meteor button.", panel.text.text);
			panel.highlightButton.onClick.Invoke();
			SceneBuilder.Run(1);
			Assert.Equal("Cast a meteor strike. This one is free!", panel.text.text);
			panel.otherButton.onClick.Invoke();
			SceneBuilder.Run(1);
			Assert.False(panel.gameObject.activeSelf);
			Assert.All(steps, id => Assert.True(SavedTutorial(id)));

			OptimizedPowerUpRow meteor = Row(main, 0);
			meteor.buy.onClick.Invoke();
			Assert.Equal(1, pool.GetGroup(GameMatcher.MeteorStrikePowerUp).count);
			Assert.Equal(0, PlayerUtils.GetCurrency(Currency.Hard));
			// Taps closer than 0.1 s count once.
			SceneBuilder.Run(10);
			meteor.buy.onClick.Invoke();
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Empty(game.errors);

			game.Close();
			main = game.Launch();
			Tap(ShowMain(main).PlayButton, 0);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.False(Panel(main).gameObject.activeSelf);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J20 rule: a step that says so pauses the game and blocks aiming; it shows its arrow and
		/// its button with its text, and only the button dismisses it.
		/// </summary>
		[Fact]
		public void AButtonStepPausesTheGameUntilItsButtonIsClicked()
		{
			using var game = new GameHarness();
			Main main = LaunchAt(game, 5, p => Incomplete(p, "LightningStrikeIntroduction2"));
			Tap(ShowMain(main).PlayButton, 0);
			TutorialPanel panel = Panel(main);
			Assert.True(MatchDriver.RunUntil(() => panel.gameObject.activeSelf, 120));
			Assert.Equal(0f, Time.timeScale);
			Assert.True(panel.arrow.gameObject.activeSelf);
			Assert.Equal(Vector2.zero, panel.arrow.anchoredPosition);
			Assert.Equal(90f, panel.arrow.localEulerAngles.z, 3);
			Assert.True(panel.button.gameObject.activeSelf);
			Assert.Equal("Got it!", panel.buttonText.text);
			Assert.True(GameController.tutorialController.shouldDisableInput);

			panel.otherButton.onClick.Invoke();
			panel.highlightButton.onClick.Invoke();
			LeanTouch.OnFingerDown(new LeanFinger { IsOverGui = true });
			SceneBuilder.Run(5);
			Assert.True(panel.gameObject.activeSelf);
			panel.button.onClick.Invoke();
			SceneBuilder.Run(1);
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(GameController.tutorialController.shouldDisableInput);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J20 rule: the wall step and the magic-well steps (started when a level-up unlocks the
		/// well and the main menu next appears) top the gold up by their amount when it is below
		/// it, and not otherwise.
		/// </summary>
		[Fact]
		public void MenuStepsTopTheGoldUpOnlyBelowTheirThreshold()
		{
			using var game = new GameHarness();
			Main main = LaunchAt(game, 3, p => { p.level = 2; p.experience = 37; Incomplete(p, "OpenWall", "AcademySelectionUnit", "AcademySelection2"); });
			TutorialPanel panel = Panel(main);
			MainMenu mainMenu = ShowMain(main);
			Assert.Equal("Upgrade your wall so it can take more hits.", panel.text.text);
			panel.otherButton.onClick.Invoke();
			SceneBuilder.Run(2);
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(700, PlayerUtils.GetCurrency(Currency.Soft));

			Tap(mainMenu.PlayButton, 0);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.True(ClearWave());
			Assert.Equal(3, PlayerUtils.GetCommanderLevel());
			PauseHome(main);
			Assert.True(MatchDriver.RunUntil(() => panel.gameObject.activeSelf, 60));
			int gold = PlayerUtils.GetCurrency(Currency.Soft);
			Assert.True(gold < 800);
			panel.otherButton.onClick.Invoke();
			SceneBuilder.Run(2);
			Assert.True(panel.gameObject.activeSelf, "the second magic-well step follows");
			Assert.Equal(gold + 800, PlayerUtils.GetCurrency(Currency.Soft));
			panel.otherButton.onClick.Invoke();
			SceneBuilder.Run(2);
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(gold + 800, PlayerUtils.GetCurrency(Currency.Soft));
			Assert.True(SavedTutorial("AcademySelection2"));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J20 rule: the chest step shows when a chest is gained and, once dismissed, stays hidden;
		/// a stage lost with a chest gained starts the unlocked-chest step once the main menu shows
		/// after the failure screen, where a tap dismisses it; then the next chest opening with
		/// diamonds costs none, and only that one.
		/// </summary>
		[Fact]
		public void TheChestStepsShowAndTheNextChestOpeningIsFree()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 20, p => { p.wallHealth = 10; Incomplete(p, "ChestIntroduction4", "UnlockedChestIntroduction"); });
			Entity carrier = null;
			for (int attack = 0; attack < 10 && carrier == null; attack++)
			{
				Assert.True(ClearWave());
				carrier = Enemies.FirstOrDefault(e => e.carriesChest);
			}
			ShootUp();
			Kill(carrier);
			TutorialPanel panel = Panel(main);
			Assert.True(MatchDriver.RunUntil(() => panel.gameObject.activeSelf, 120));
			Assert.Equal("You got a chest! Clear the stage to earn its key.", panel.text.text);
			panel.otherButton.onClick.Invoke();
			SceneBuilder.Run(180);
			Assert.False(panel.gameObject.activeSelf, "the in-match chest step stays dismissed");

			// Every attack is ended at once, so the enemies reach the wall.
			for (int turn = 0; turn < 20; turn++)
			{
				Menu<InGameMenu>(main).EndAttackButton.onClick.Invoke();
				if (!MatchDriver.RunUntil(() => status == GameStatus.WAITING_INPUT, 600)) break;
				SceneBuilder.Run(10);
				if (status != GameStatus.WAITING_INPUT) break;
				ShootUp();
			}
			Assert.True(RunUntilMenu(main, MenuType.StageFailedChestGained, 60));
			StepShowsOnTheMainMenuAfter(main, Menu<StageFailedChestGainedMenu>(main).HomeButtonStageFailed, "Your chest waits in the Treasury. Open it now for free!");
			Assert.True(TutorialController.ticket);
			Assert.Single(PlayerUtils.GetChests());
			int diamonds = PlayerUtils.GetCurrency(Currency.Hard);
			Tap(Menu<MainMenu>(main).TreasuryButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.ChestPopUp, 60));
			Tap(Menu<ChestPopUp>(main).OpenWithHardCurrencyButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.ChestOpenPopUp, 60));
			Assert.Empty(PlayerUtils.GetChests());
			Assert.Equal(diamonds + 5, PlayerUtils.GetCurrency(Currency.Hard));
			Assert.False(TutorialController.ticket);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J20 rule: a new player's first win starts the menu step once the main menu shows after
		/// the stage-passed screen; a tap dismisses it and saves it.
		/// </summary>
		[Fact]
		public void TheFirstWinsStepShowsOnTheMainMenuAfterTheResultScreen()
		{
			using var game = new GameHarness();
			Main main = game.Launch();
			TutorialPanel panel = Panel(main);
			Assert.True(MatchDriver.RunUntil(() => panel.gameObject.activeSelf, 300));
			LeanTouch.OnFingerDown(new LeanFinger { IsOverGui = true });
			ClearStage();
			Assert.True(RunUntilMenu(main, MenuType.StagePassed, 600));
			StepShowsOnTheMainMenuAfter(main, Menu<StagePassedMenu>(main).HomeButton, "Stage cleared! Tap Play to fight the next one.");
			Assert.True(SavedTutorial("PlayEnd"));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J21: kill XP adds to the commander's experience; at the level's threshold the level
		/// rises and XP starts again; the main menu shows the level popup when it next appears, and
		/// only then; the XP gained opens a unit slot, which the next chest fills with a frontline
		/// unit.
		/// </summary>
		[Fact]
		public void J21_KillXpLevelsUpShowsTheLevelPopupAndOpensAUnitSlot()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 3, p => { p.experience = 20; p.chests = new[] { new ChestSaveData(50, 5, 2) }; });
			Assert.Equal(25, PlayerUtils.GetXpRequiredForNextLevel());
			ShootUp();
			Kill(Enemies.First(e => !e.isDead));
			Assert.Equal((2, 0), (PlayerUtils.GetCommanderLevel(), PlayerUtils.GetGame().player.commander.experience));
			Assert.False(UnitUtils.IsUnitSlotAvailable());
			Kill(Enemies.First(e => !e.isDead));
			Assert.Equal((2, 6), (PlayerUtils.GetCommanderLevel(), PlayerUtils.GetGame().player.commander.experience));
			Assert.True(GameServices.GetDB().GetBool("hasleveledup", false));
			Assert.False(Menu<MainMenu>(main).levelPopup.gameObject.activeSelf);

			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			PauseHome(main);
			LevelPopup popup = Menu<MainMenu>(main).levelPopup;
			Assert.True(popup.gameObject.activeSelf);
			Assert.False(GameServices.GetDB().GetBool("hasleveledup", true));
			SceneBuilder.Run(200);
			Assert.False(popup.gameObject.activeSelf);

			Assert.True(UnitUtils.IsUnitSlotAvailable());
			SeedChestTimer(4);
			GameServices.GetChestService().CheckChestState();
			Tap(Menu<MainMenu>(main).TreasuryButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.ChestPopUp, 60));
			Tap(Menu<ChestPopUp>(main).OpenButtonStage, 0);
			Assert.True(RunUntilMenu(main, MenuType.ChestOpenPopUp, 60));
			Assert.Equal(5, UnitUtils.GetUnitCount());
			Assert.Equal(3, UnitUtils.GetUnits(UnitType.Frontline).Count);
			Assert.False(UnitUtils.IsUnitSlotAvailable());

			game.Close();
			main = game.Launch();
			ShowMain(main);
			Assert.False(Menu<MainMenu>(main).levelPopup.gameObject.activeSelf);
			Assert.Equal(5, UnitUtils.GetUnitCount());
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J22: past stage 2 the banner shows in a match and hides at its end, where an
		/// interstitial shows; a rewarded video pays for a power-up, which the end event counts,
		/// and the rewarded buttons follow the rewarded.* keys.
		/// </summary>
		[Fact]
		public void J22_AdsShowAtAMatchAndItsEndOnceThePlayerMaySeeThem()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			Main main = StartMatch(game, 11, p => p.canSeeAds = false);
			Assert.True(PlayerUtils.CanSeeAds(), "ads are on past stage 2");
			Assert.True(GameServices.GetAds().IsBannerShown());
			Tap(Row(main, 0).WatchRewardedButton, 0);
			Assert.Equal(1, pool.GetGroup(GameMatcher.MeteorStrikePowerUp).count);
			Assert.True(MatchDriver.RunUntil(() => status == GameStatus.POWERUP, 10));

			ClearStage();
			Assert.True(RunUntilMenu(main, MenuType.StageCompleted, 600));
			Assert.Equal(1, log.Count("[Ads] interstitial"));
			Assert.False(GameServices.GetAds().IsBannerShown());
			Assert.Equal("1", log.Events("endgame").Single()["meteor_strike"]);
			Assert.True(Menu<StageCompletedMenu>(main).WatchRewardedButton.interactable);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J22 rule: restart and leaving a match show an interstitial, and a match the banner, only
		/// once ads are on (past stage 2) and while the player has not paid for diamonds.
		/// </summary>
		[Fact]
		public void RestartAndHomeShowAnInterstitialOnlyWhenAdsAreOnAndUnpaid()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			Main main = StartMatch(game, 2);
			Assert.False(GameServices.GetAds().IsBannerShown());
			PauseRestart(main);
			Assert.Equal(0, log.Count("[Ads] interstitial"));
			Assert.False(GameServices.GetAds().IsBannerShown());

			main = StartMatch(game, 3);
			Assert.True(GameServices.GetAds().IsBannerShown());
			PauseRestart(main);
			Assert.Equal(1, log.Count("[Ads] interstitial"));
			Assert.True(GameServices.GetAds().IsBannerShown());
			PauseHome(main);
			Assert.Equal(2, log.Count("[Ads] interstitial"));
			Assert.False(GameServices.GetAds().IsBannerShown());

			Tap(Menu<MainMenu>(main).StoreButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.Store, 60));
			StoreMenu store = Menu<StoreMenu>(main);
			AndroidStoreAdapter.AllowNextPurchase();
			Tap(Pack(store.diamondPackParent, 0), 0);
			Assert.True(MatchDriver.RunUntil(PlayerUtils.DidIAP, 60));
			Tap(store.StoreCloseButton, 0);
			Tap(ShowMain(main).PlayButton, 0);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.False(GameServices.GetAds().IsBannerShown());
			PauseHome(main);
			Assert.Equal(2, log.Count("[Ads] interstitial"));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J23: leaving the app, here as a match starts, schedules the 1-, 3- and 7-day reminders
		/// and the chest-ready one at the time left on the chest; returning cancels them all.
		/// </summary>
		[Fact]
		public void J23_LeavingTheAppSchedulesTheRemindersAndReturningCancelsThem()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			global::Main main = LaunchAt(game, 3, p => p.chests = new[] { new ChestSaveData(50, 5, 2) }, () => SeedChestTimer(1));
			// It leaves in the half second between Play and the match's first status.
			Tap(ShowMain(main).PlayButton);
			Assert.Equal((MenuType.InGame, null), (ActiveMenu(main), status));
			UnityHost.SetApplicationPaused(true);
			Dictionary<int, TimeSpan> scheduled = log.lines.Where(l => l.StartsWith("Notification scheduled: id "))
				.ToDictionary(l => int.Parse(l.Split(' ')[3].TrimEnd(',')), l => TimeSpan.Parse(l.Split(' ')[5].TrimEnd(',')));
			Assert.Equal(new[] { 1, 3, 7, 10 }, scheduled.Keys.OrderBy(id => id));
			foreach ((int id, double hours) in new[] { (1, 24.0), (3, 72.0), (7, 168.0), (10, 2.0) })
				Assert.InRange(scheduled[id].TotalHours, hours - 0.02, hours);

			log.lines.Clear();
			UnityHost.SetApplicationPaused(false);
			Assert.Equal(new[] { 1, 3, 7, 10 }, log.Cancelled());
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J24: the ui, store-funnel, economy, start, tutorial, level-up, end and chest events of a
		/// session reach the analytics stand-in under Constants' names, with their parameters.
		/// </summary>
		[Fact]
		public void J24_ASessionsEventsReachAnalyticsWithTheirParameters()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			Main main = LaunchAt(game, 3, p => { p.experience = 20; p.chests = new[] { new ChestSaveData(50, 5, 2) }; Incomplete(p, "SpellSystemIntroduction"); }, () => SeedChestTimer(4));
			MainMenu mainMenu = ShowMain(main);
			Tap(mainMenu.StoreButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.Store, 60));
			StoreMenu store = Menu<StoreMenu>(main);
			Tap(Pack(store.goldPackParent, 0), 0);
			Tap(store.StoreCloseButton, 0);
			ShowMain(main);
			Tap(mainMenu.TreasuryButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.ChestPopUp, 60));
			Tap(Menu<ChestPopUp>(main).OpenButtonStage, 0);
			CloseOpenedChest(main);
			ShowMain(main);
			Tap(mainMenu.PlayButton, 0);
			TutorialPanel panel = Panel(main);
			Assert.True(MatchDriver.RunUntil(() => panel.gameObject.activeSelf, 120));
			panel.otherButton.onClick.Invoke();
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			ShootUp();
			Kill(Enemies[0]);
			PauseHome(main);

			string[] expected =
			{
				"ui type=store screen=main_menu", "store_funnel step=store_open screen=main_menu",
				"store_funnel step=item_clicked screen=store_menu item=small_gold_pack",
				"econ_earn type=convert stage=0 currency=gold amount=200",
				"econ_spend type=convert item=diamond item_level=0 currency=diamond amount=10",
				"ui type=close screen=store_menu",
				"econ_earn type=chest stage=2 currency=diamond amount=5", "econ_earn type=chest stage=2 currency=gold amount=50",
				"chest type=time gold=50 diamond=5 unit_level=0 unit_place=Frontline",
				"ui type=play screen=main_menu", "start type=newg stage=3 stage_index=1 u_level=1",
				"tutorial_funnel step=4", "level_up level=2", "ui type=pause screen=ingame_menu",
				"econ_earn type=kill stage=3 currency=gold amount=7", "ui type=home screen=pause_menu",
			};
			Assert.Equal(expected, log.lines.Where(l => l.StartsWith("[Analytics] EVENT ") && !l.Contains(" endgame ")).Select(l => l.Substring(18)));
			Dictionary<string, string> end = log.Events("endgame").Single();
			Assert.Equal(("leave", "3", "2", "1", "6", "7", "30"),
				(end["type"], end["stage"], end["u_level"], end["enemies_killed"], end["xp_earned"], end["gold_earned"], end["health_left"]));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J25: on the first launch the game waits for the A/B answer and starts from it; the
		/// values it returns are kept, and its difficulty picks the easy stage and enemy files;
		/// later launches do not ask again.
		/// </summary>
		[Fact]
		public void J25_TheFirstLaunchStartsFromTheABAnswerWhoseDifficultyPicksTheDataFiles()
		{
			using var game = new GameHarness();
			using var log = new GameLog();
			Main main = game.Launch();
			ConfigABTestProvider.testConfigData = new Dictionary<string, object> { { "difficulty", "easy" } };
			(ConfigABTestProvider.testKey, ConfigABTestProvider.testVariantKey) = ("first_stages", "easy_start");
			Assert.Equal(MenuType.Entrance, ActiveMenu(main));
			Assert.Null(BrataRen.Framework.Context.Context.GetInstance().GetData("game_context", "game_data"));
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.Equal(1, log.Count("[ABTest]"));
			Assert.Equal(("easy", "first_stages", "easy_start"), (GameServices.GetDB().GetString("difficulty"), GameServices.GetDB().GetString("abtestkey"), GameServices.GetDB().GetString("abtestvariantkey")));
			Assert.Equal(FirstWave("FixedStages-easy"), Enemies.Select(e => e.node.origin.x).OrderBy(x => x));
			Assert.All(Enemies, e => Assert.Equal(8, e.health.value));

			game.Close();
			main = game.Launch();
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			SceneBuilder.Run(10);
			Assert.Equal(1, log.Count("[ABTest]"));
			Assert.Equal("easy", GameServices.GetDB().GetString("difficulty"));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J25 rule: a failed A/B request still starts the game, from its callback, on the default
		/// stage and enemy files.
		/// </summary>
		[Fact]
		public void AFailedABRequestStartsTheGameOnTheDefaults()
		{
			using var game = new GameHarness();
			Main main = game.Launch();
			ConfigABTestProvider.testError = new Exception("no connection");
			Assert.Equal(MenuType.Entrance, ActiveMenu(main));
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.Equal("", GameServices.GetDB().GetString("difficulty", ""));
			Assert.Equal(FirstWave("FixedStages"), Enemies.Select(e => e.node.origin.x).OrderBy(x => x));
			Assert.All(Enemies, e => Assert.Equal(10, e.health.value));
			Assert.Empty(game.errors);
		}

		static TutorialPanel Panel(Main main) => main.menuManager.GetComponentInChildren<TutorialPanel>(true);

		/// <summary>
		/// A menu step waits through the result screen; its home button leads to the main menu,
		/// where the step shows with that text and a tap dismisses it.
		/// </summary>
		static void StepShowsOnTheMainMenuAfter(Main main, UnityEngine.UI.Button home, string text)
		{
			TutorialPanel panel = Panel(main);
			SceneBuilder.Run(60);
			Assert.False(panel.gameObject.activeSelf, "the step waits for the main menu");
			Tap(home, 0);
			ShowMain(main);
			Assert.True(MatchDriver.RunUntil(() => panel.gameObject.activeSelf, 60));
			Assert.Equal(text, panel.text.text);
			panel.otherButton.onClick.Invoke();
			SceneBuilder.Run(2);
			Assert.False(panel.gameObject.activeSelf);
		}

		static void Incomplete(PlayerSaveData player, params string[] ids) =>
			player.tutorials = player.tutorials.Select(t => new TutorialSaveData(t.id, t.isCompleted && !ids.Contains(t.id))).ToArray();

		static bool SavedTutorial(string id) => Saved().tutorials.Single(t => t.id == id).isCompleted;

	}
}
