using System.Linq;
using BrataRen.ALDATIA;
using Entitas;
using Example;
using Lean;
using MenuSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LaunchTests
	{
		/// <summary>
		/// J1: on empty saved data the game boots, shows the main menu and two frames later starts
		/// stage 1, whose first wave comes from the stage data; a player saved at stage 3 stays
		/// on the main menu.
		/// </summary>
		[Fact]
		public void J01_NewPlayerStartsStageOneAndPlayerAtStageThreeStaysOnMainMenu()
		{
			using var game = new GameHarness();
			global::Main main = game.Launch();
			GameObject mainMenu = MenuObject(main, MenuType.Main);
			GameObject inGame = MenuObject(main, MenuType.InGame);

			Assert.True(MatchDriver.RunUntil(() => mainMenu.activeSelf, 60), "the main menu shows");
			Assert.Equal(1, PlayerUtils.GetCurrentStage());
			int mainMenuFrame = UnityHost.frameCount;
			Assert.True(MatchDriver.RunUntil(() => inGame.activeSelf, 10), "stage 1 starts by itself");
			Assert.Equal(2, UnityHost.frameCount - mainMenuFrame);
			Assert.Equal(MenuType.InGame, main.menuManager.activeMenu.type);
			Assert.False(mainMenu.activeSelf);

			Pool pool = Pools.sharedInstance.game;
			Assert.True(MatchDriver.RunUntil(() => Object.FindObjectOfType<GameController>() != null && pool.GetGroup(GameMatcher.Enemy).count > 0, 120),
				"a GameController runs its systems and spawns wave 1");
			Assert.Equal(1, PlayerUtils.GetGame().world.stage.currentWaveIndex);
			Entity[] enemies = pool.GetGroup(GameMatcher.Enemy).GetEntities();
			Assert.Equal(MatchDriver.FirstWave("FixedStages"), enemies.Select(e => e.node.origin.x).OrderBy(x => x).ToArray());
			Assert.All(enemies, e => Assert.True(e.view.controller.gameObject.activeInHierarchy));
			Assert.Empty(game.errors);

			PlayerUtils.SetCurrentStage(3);
			game.Close();

			main = game.Launch();
			Assert.Empty(TutorialController.context.activeTriggers);
			mainMenu = MenuObject(main, MenuType.Main);
			inGame = MenuObject(main, MenuType.InGame);
			SceneBuilder.Run(180);
			Assert.Equal(3, PlayerUtils.GetCurrentStage());
			Assert.True(mainMenu.activeSelf, "the main menu shows");
			Assert.False(inGame.activeSelf);
			Assert.Null(Object.FindObjectOfType<GameController>());
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J2: the gold, stage, upgrades and tutorial steps one run saves are what the next run
		/// loads; a save from before the migration flags is migrated as MigrationUtils says.
		/// </summary>
		[Fact]
		public void J02_ProgressSurvivesARestartAndOldSavesAreMigrated()
		{
			using var game = new GameHarness();
			global::Main main = game.Launch();
			TutorialPanel panel = main.menuManager.GetComponentInChildren<TutorialPanel>(true);
			// Stage 1 starts by itself; its first step (aim and shoot) is dismissed by a finger.
			Assert.True(MatchDriver.RunUntil(() => panel.gameObject.activeSelf, 300), "the first tutorial step shows");
			LeanTouch.OnFingerDown(new LeanFinger { IsOverGui = true });
			SceneBuilder.Run(2);
			Assert.False(panel.gameObject.activeSelf);
			Assert.True(PlayerUtils.GetTutorials().First(t => t.id == "AimShootTut").isCompleted);

			int gold = PlayerUtils.GetCurrency(Currency.Soft) + 1000;
			PlayerUtils.EarnCurrency(1000, Currency.Soft);
			PlayerUtils.EarnCurrency(7, Currency.Hard);
			Assert.Equal(UpgradeInfo.AVAILABLE, PlayerUtils.CanUpgradeUnits(UnitType.Frontline));
			PlayerUtils.UpgradeUnits(UnitType.Frontline);
			PlayerUtils.AdvanceStage();
			PlayerData player = PlayerUtils.GetGame().player;
			Assert.True(player.softCurrency < gold, "the upgrade was paid in gold");
			Assert.Equal(2, player.stageLevel);
			Assert.All(player.commander.units.Where(u => u.type == UnitType.Frontline), u => Assert.Equal(2, u.powerLevel));
			string saved = Progress(player);
			game.Close();

			game.Launch();
			Assert.Equal(saved, Progress(PlayerUtils.GetGame().player));
			SceneBuilder.Run(10);
			Assert.Empty(game.errors);
			game.Close();

			// A save written before the migration flags: the old profile format, no flags.
			JObject old = JObject.FromObject(new
			{
				stageLevel = 8, softCurrency = 4321, hardCurrency = 77, previousStageIndex = 0, didIAP = false, canSeeAds = true,
				commander = new
				{
					level = 2, experience = 100,
					units = new[] { Unit("Frontline", 3), Unit("Frontline", 3), Unit("Backside", 2), Unit("Backside", 2) },
					barracks = new { currentTier = 1, maxLevel = 30 }, forge = new { currentTier = 1, maxLevel = 30, unitPower = 0 },
					wall = new { currentTier = 1, maxLevel = 30, health = 30 }, magicWell = new { currentTier = 0 },
				},
				chests = new[] { new { softCurrency = 50, hardCurrency = 5, earnedStage = 7 } },
				tutorials = new[] { new { id = "AimShootTut", isCompleted = true } },
			});
			game.Launch(() =>
			{
				PlayerPrefs.SetString("player", old.ToString(Formatting.None));
				for (int v = 2; v <= 5; v++) PlayerPrefs.DeleteKey("didMigrateToV" + v);
				// Saved before the stormcaller was added to the heroes.
				PlayerPrefs.SetString("heroUnits", JsonConvert.SerializeObject(HeroUnitFactory.CreateDefault().Where(h => h.heroType != HeroType.Stormcaller).Select(h => new { h.id, level = 1 })));
			});
			player = PlayerUtils.GetGame().player;
			Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, PlayerUtils.GetGame().heroUnits.Select(h => h.level));
			for (int v = 2; v <= 5; v++) Assert.Equal(1, PlayerPrefs.GetInt("didMigrateToV" + v, 0));
			// V2 dropped the tutorials, V4 re-saved in the current format, V5 rebuilt the army and
			// cleared the chests, and stored that.
			Assert.DoesNotContain(player.tutorials, t => t.isCompleted);
			JObject stored = JObject.Parse(PlayerPrefs.GetString("player", ""));
			Assert.Null(stored["commander"]);
			Assert.Empty(stored["chests"]);
			Assert.Empty(player.chests);
			PlayerSaveData before = new PlayerSaveData
			{
				stageLevel = 8, experience = 100,
				units = new[] { new UnitSaveData(UnitType.Frontline, 3), new UnitSaveData(UnitType.Frontline, 3), new UnitSaveData(UnitType.Backside, 2), new UnitSaveData(UnitType.Backside, 2) },
			};
			Assert.Equal(MigrationUtils.From160To170(before).Select(u => (u.type, u.id)), player.commander.units.Select(u => (u.type, u.powerLevel)));
			Assert.Equal((8, 4321, 77, 2, 100), (player.stageLevel, player.softCurrency, player.hardCurrency, player.commander.level, player.commander.experience));
			SceneBuilder.Run(10);
			Assert.Empty(game.errors);
		}

		static GameObject MenuObject(global::Main main, MenuType type) =>
			main.menuManager.GetComponentsInChildren<Menu>(true).Single(m => m.type == type).gameObject;

		static object Unit(string type, int powerLevel) => new { id = powerLevel.ToString(), type, powerLevel, damage = 1 };

		/// <summary>
		/// What a save keeps of the player, as text.
		/// </summary>
		static string Progress(PlayerData p) => JsonConvert.SerializeObject(new
		{
			p.stageLevel, p.softCurrency, p.hardCurrency, p.previousStageIndex, p.didIAP, p.canSeeAds,
			p.commander.level, p.commander.experience,
			barracks = p.commander.barracks.currentTier, forge = p.commander.forge.currentTier, p.commander.forge.unitPower,
			wall = p.commander.wall.currentTier, p.commander.wall.health, magicWell = p.commander.magicWell.currentTier,
			units = p.commander.units.Select(u => new { u.type, u.powerLevel, u.damage }),
			tutorials = p.tutorials.Select(t => new { t.id, t.isCompleted }),
			chests = p.chests.Select(c => new { c.softCurrency, c.hardCurrency, c.earnedStage }),
		});
	}
}
