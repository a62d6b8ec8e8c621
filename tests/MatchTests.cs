using System;
using System.Linq;
using BrataRen.ALDATIA;
using Entitas;
using Example;
using MenuSystem;
using UnityEngine;
using Xunit;
using static Tests.MatchDriver;

namespace Tests
{
	/// <summary>
	/// A match from the first shot to its end (J3-J9), each through the scene builder on input
	/// made as Lean Touch, the physics engine and taps would give it.
	/// </summary>
	public class MatchTests
	{
		/// <summary>
		/// J3: a finger dragged and lifted inside the game area aims the shot; the frontline
		/// hero, the frontline units, the backside units and the backside hero leave from slots
		/// 2.3 apart along the aim, and the attack is on.
		/// </summary>
		[Fact]
		public void J03_AFingerInTheGameAreaLaunchesHeroesAndUnitsAlongTheAim()
		{
			using var game = new GameHarness();
			StartMatch(game, 3, p => p.magicWellTier = 3);
			Vector2 ball = Ball.position;
			Swipe(ball + new Vector2(-2, 5), ball + new Vector2(3, 6));

			Assert.Equal(GameStatus.PLAYER_ATTACKING, status);
			Vector3 aim = new Vector3(3, 6, 0).normalized;
			Assert.True(Distance(aim, pool.gameData.attackDirection) < 1e-3f, "the aim is the finger's direction from the ball");
			Vector3 commander = PlayerUtils.GetGame().player.commander.position;
			var launched = Units
				.Select(u => (kind: u.hasUnit ? u.unit.data.type.ToString() : u.heroUnit.data.heroUnitType + " hero", slot: Mathf.RoundToInt(Distance(commander, u.position.value) / 2.3f), u))
				.OrderBy(l => l.slot).ToArray();
			Assert.Equal(new[] { ("Frontline hero", 0), ("Frontline", 2), ("Frontline", 3), ("Backside", 4), ("Backside", 5), ("Backside hero", 7) }, launched.Select(l => (l.kind, l.slot)));
			Assert.All(launched, l => Assert.True(Distance(commander - aim * 2.3f * l.slot, l.u.position.value) < 1e-3f, l.kind + " starts on the aim line"));
			Assert.All(launched, l => Assert.True(Distance(aim, View(l.u).GetComponent<Rigidbody2D>().velocity.normalized) < 1e-3f, l.kind + " flies along the aim"));
			Assert.True(launched.Last().u.isLastUnit);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J3 rule: the aim turns at most 85 degrees from straight up; a finger lifted outside the
		/// game area, or one that went down over the GUI, launches nothing and the match still
		/// waits for input.
		/// </summary>
		[Fact]
		public void AFingerLiftedOutsideTheGameAreaOrOverTheGuiLaunchesNothing()
		{
			using var game = new GameHarness();
			StartMatch(game, 3);
			Vector2 ball = Ball.position;
			Swipe(ball + new Vector2(10, 0.1f), ball + new Vector2(12, 0.1f));
			Assert.True(Distance(new Vector3((float)Math.Sin(85 * Math.PI / 180), (float)Math.Cos(85 * Math.PI / 180), 0), Ball.up) < 1e-3f, "the aim stops at 85 degrees");
			Swipe(ball + new Vector2(0, 5), new Vector2(0, 14));
			Swipe(ball + new Vector2(0, 5), ball + new Vector2(1, 6), overGui: true);
			Assert.Equal(GameStatus.WAITING_INPUT, status);
			Assert.Empty(Units);

			Shoot(new Vector2(0, 1));
			Assert.Equal(GameStatus.PLAYER_ATTACKING, status);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J4: a unit in the field hitting an enemy deals its damage; at 0 health the enemy dies,
		/// its view goes back to the pool and its XP and gold go to the stage's figures; units
		/// leaving the field die, and with none left the attack is over.
		/// </summary>
		[Fact]
		public void J04_UnitsHitAndKillEnemiesAndTheAttackIsOverWhenTheyHaveLeft()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 3);
			Entity enemy = Enemies[0];
			int health = enemy.health.value;
			EnemyData data = enemy.enemy.data;
			GameObject view = View(enemy);
			Transform bar = view.GetComponent<EnemyViewController>().healthBarFill.transform;
			float width = bar.localScale.x;

			Shoot(new Vector2(1, 0.6f));
			Assert.True(MatchDriver.RunUntil(() => Units.Any(InField), 60), "a unit enters the field");
			Entity unit = Units.First(InField);
			Hit(unit, enemy);
			SceneBuilder.Run(1);
			Assert.Equal(health - unit.damage.value, enemy.health.value);
			Assert.Equal(width * enemy.health.value / health, bar.localScale.x, 3);

			Kill(enemy);
			SceneBuilder.Run(1);
			Assert.False(enemy.hasHealth, "the dead enemy's entity is gone");
			Assert.False(view.activeSelf);
			Assert.Same(main.transform, view.transform.parent);
			Assert.Equal((data.xpReward, data.currencyReward), (StageUtils.GetXpEarned(), StageUtils.GetGoldEarned()));
			Assert.Equal(data.xpReward, PlayerUtils.GetGame().player.commander.experience);

			// Off the left wall moving right and a little down, the nudge from flat keeps the
			// speed and the way down.
			Assert.True(Bounce(unit, 8, -0.5f) == new Vector2(Mathf.Sqrt(62), -1.5f));

			Assert.True(MatchDriver.RunUntil(() => status != GameStatus.PLAYER_ATTACKING, 120), "the units leave the field");
			Assert.Empty(Units);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 120));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J4 rule: a shielded enemy (from stage 15, by chance; here made so) takes no damage from
		/// a hit from below, but does from the side or from above.
		/// </summary>
		[Fact]
		public void AShieldBlocksHitsFromBelowOnly()
		{
			using var game = new GameHarness();
			StartMatch(game, 15);
			Entity enemy = Enemies[0];
			enemy.isShield = true;
			int health = enemy.health.value;
			ShootUp();
			Entity unit = Units.First(InField);
			int damage = unit.damage.value;

			Hit(unit, enemy, ContactDirection.Down);
			SceneBuilder.Run(1);
			Assert.Equal(health, enemy.health.value);
			Hit(unit, enemy, ContactDirection.Left);
			Hit(unit, enemy, ContactDirection.Top);
			SceneBuilder.Run(1);
			Assert.Equal(Math.Max(0, health - 2 * damage), enemy.health.value);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J5: after an attack the next wave spawns from the fixed stage table, every enemy
		/// moves down a row (the enemies then attack once), those reaching the wall hurt the
		/// commander by their damage and go, and the match waits for input again.
		/// </summary>
		[Fact]
		public void J05_EnemiesAdvanceAfterEachAttackAndThoseReachingTheWallHurtTheCommander()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 3);
			int[,] table = PlayerUtils.GetGame().world.stage.waves;
			int[] Row(int wave) => Enumerable.Range(0, 6).Where(x => table[wave, x] != 0).ToArray();
			Assert.Equal(Row(0), Enemies.Select(e => e.node.origin.x).OrderBy(x => x));

			int attackPhases = 0;
			pool.GetGroup(GameMatcher.GameStatus).OnEntityAdded += (g, e, i, c) => attackPhases += e.gameStatus.value == GameStatus.ENEMIES_ATTACKING ? 1 : 0;
			Assert.True(SkipTurn(main));
			Assert.Equal(1, attackPhases);
			Assert.Equal(2, PlayerUtils.GetGame().world.stage.currentWaveIndex);
			Assert.Equal(Row(0), Enemies.Where(e => e.node.origin.y == 2).Select(e => e.node.origin.x).OrderBy(x => x));
			Assert.Equal(Row(1), Enemies.Where(e => e.node.origin.y == 1).Select(e => e.node.origin.x).OrderBy(x => x));

			while (!Enemies.Any(e => e.node.origin.y == 8)) Assert.True(SkipTurn(main));
			Entity[] atTheWall = Enemies.Where(e => e.node.origin.y == 8).ToArray();
			int damage = atTheWall.Sum(e => e.enemy.data.damage);
			int enemiesBefore = Enemies.Length;
			Assert.True(SkipTurn(main));
			Assert.Equal(30 - damage, Commander.health.value);
			Assert.Equal(enemiesBefore - atTheWall.Length, Enemies.Length);
			Assert.Equal(GameStatus.WAITING_INPUT, status);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J5 rule: a generated stage's wave is one enemy type, as many as its stage data allows,
		/// in the first row.
		/// </summary>
		[Fact]
		public void AGeneratedStageSpawnsOneTypeInTheCountItsDataGives()
		{
			using var game = new GameHarness();
			StartMatch(game, 12);
			StageData stage = PlayerUtils.GetGame().world.stage;
			string type = Enemies[0].enemy.data.type;
			Assert.Equal("standard", type);
			Assert.All(Enemies, e => Assert.Equal((type, 1), (e.enemy.data.type, e.node.origin.y)));
			Assert.InRange(Enemies.Length, stage.enemyCounts[type].min, stage.enemyCounts[type].max);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J4 rule: the chest carrier, marked by its effect, reaching the wall hurts no one and gives
		/// the key instead.
		/// </summary>
		[Fact]
		public void TheChestCarrierReachingTheWallGivesTheKeyInsteadOfDamage()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 11);
			Transform chestFx = null;
			while (status == GameStatus.WAITING_INPUT && !StageUtils.IsKeyDropped())
			{
				chestFx ??= Enemies.Where(e => e.carriesChest).SelectMany(e => View(e).GetComponentsInChildren<Transform>(false)).FirstOrDefault(t => t.name.StartsWith("EnemyChestFX"));
				ShootUp();
				foreach (Entity enemy in Enemies.Where(e => !e.carriesChest)) Kill(enemy);
				Menu<InGameMenu>(main).EndAttackButton.onClick.Invoke();
				Assert.True(MatchDriver.RunUntil(() => status == null || status == GameStatus.WAITING_INPUT || StageUtils.IsKeyDropped(), 600));
			}
			Assert.True(StageUtils.IsKeyDropped());
			Assert.False(StageUtils.IsChestDropped());
			Assert.Equal(30, Commander.health.value);
			Assert.NotNull(chestFx);
			Assert.True(MatchDriver.RunUntil(() => !chestFx.gameObject.activeSelf, 60), "the carrier's fx goes back with it");
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J5 rule: from stage 31 some enemies are ranged (by chance; here the first one only):
		/// above the second row it fires at the wall on the enemies' turn, and the shot lands on
		/// the commander for its damage.
		/// </summary>
		[Fact]
		public void ARangedEnemyFiresAtTheWall()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 31);
			Entity ranged = Enemies[0];
			foreach (Entity enemy in Enemies) enemy.isRanged = enemy == ranged;
			Assert.True(SkipTurn(main));
			Assert.Equal(30, Commander.health.value);
			SceneBuilder.Run(120);
			Assert.Equal(30 - ranged.enemy.data.damage, Commander.health.value);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J6: the end-attack button brings every unit down; the attack is over, nothing was
		/// hit, and the enemies take their turn.
		/// </summary>
		[Fact]
		public void J06_TheEndAttackButtonBringsEveryUnitDown()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 3);
			int[] health = Enemies.Select(e => e.health.value).ToArray();
			Shoot(new Vector2(0, 1));
			SceneBuilder.Run(30);
			Assert.Equal(4, Units.Length);
			Menu<InGameMenu>(main).EndAttackButton.onClick.Invoke();
			SceneBuilder.Run(1);
			Assert.Empty(Units);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 120));
			Assert.Equal(1, StageUtils.GetCancelAttackUsed());
			Assert.Equal(health, Enemies.Where(e => e.node.origin.y == 2).Select(e => e.health.value));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J6 rule: an attack that lasts 300 ticks speeds its units up 1.7 times, once; when the
		/// last enemy dies every unit falls and the attack ends by itself.
		/// </summary>
		[Fact]
		public void TheAttackSpeedsUpWhenItLastsAndEndsByItselfWithTheLastEnemy()
		{
			using var game = new GameHarness();
			StartMatch(game, 3);
			Shoot(new Vector2(0, 1));
			Entity unit = Units.First(u => u.hasUnit);
			float speed = View(unit).GetComponent<Rigidbody2D>().velocity.magnitude;
			SceneBuilder.Run(290);
			Assert.Equal(speed, View(unit).GetComponent<Rigidbody2D>().velocity.magnitude, 3);
			SceneBuilder.Run(10);
			Assert.Equal(speed * 1.7f, View(unit).GetComponent<Rigidbody2D>().velocity.magnitude, 3);

			foreach (Entity enemy in Enemies) Kill(enemy);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 120), "the next wave waits for input");
			Assert.Equal(2, PlayerUtils.GetGame().world.stage.currentWaveIndex);
			Assert.Equal(0, StageUtils.GetCancelAttackUsed());
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J7: a stage whose chest carrier was killed ends, once every wave is cleared and the
		/// key has flown to the chest panel, in StageCompleted: the chest opens at once (its gold
		/// and 5 diamonds, and a new unit in the last free slot), a tap as the rewards come out
		/// fast-forwards its count, the rewarded video adds half its gold and returns to the main
		/// menu, and the next stage is saved. The next chest, with no slot left, counts its coins
		/// and diamonds to the icons; its screen gives each coin, diamond and orb back once.
		/// </summary>
		[Fact]
		public void J07_AStageWithAChestIsCompletedAndTheChestOpens()
		{
			using var game = new GameHarness();
			// Eight units at commander level 6: stage 11's kills open a ninth slot, stage 12's no tenth.
			Main main = StartMatch(game, 11, p => { p.level = 6; p.experience = 40; p.units = p.units.Concat(p.units).ToArray(); });
			PlayerData player = PlayerUtils.GetGame().player;
			int diamonds = player.hardCurrency;
			int units = player.commander.units.Count;
			bool carrierKilled = false;
			while (status == GameStatus.WAITING_INPUT)
			{
				carrierKilled |= Enemies.Any(e => e.carriesChest);
				Assert.True(ClearWave());
			}
			Assert.True(carrierKilled, "the chest wave came");
			Assert.True(RunUntilMenu(main, MenuType.StageCompleted, 120));
			Transform chestPanel = Menu<InGameMenu>(main).GetComponentInChildren<ChestMenu>(true).transform;
			Assert.DoesNotContain(chestPanel.Cast<Transform>(), t => t.name.StartsWith("BW_Key_InGame"));

			Assert.Empty(player.chests);
			int chestGold = player.softCurrency - 100;
			Assert.True(chestGold > 0, "the chest held the stage's gold");
			Assert.Equal(diamonds + 5, player.hardCurrency);
			Assert.Equal(units + 1, player.commander.units.Count);
			Assert.Equal(12, Saved().stageLevel);

			var home = Menu<StageCompletedMenu>(main).HomeButtonStageCompleted;
			Func<int> orbs = () => UnityEngine.Object.FindObjectsOfType<Animator>().Count(a => a.name.StartsWith("Orb"));
			Assert.True(RunUntil(() => orbs() == 1, 200), "the orb comes out");
			Assert.False(home.gameObject.activeInHierarchy);
			UnityHost.PressMouseButton(0);
			Assert.True(RunUntil(() => home.gameObject.activeInHierarchy && home.interactable, 5), "a tap fast-forwards the rewards");
			Assert.Equal(1, orbs());
			Menu<StageCompletedMenu>(main).WatchRewardedButton.onClick.Invoke();
			Assert.Equal(100 + chestGold + chestGold / 2, player.softCurrency);
			Assert.True(RunUntilMenu(main, MenuType.Main, 60));

			Tap(ShowMain(main).PlayButton, 0);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			ClearStage();
			Assert.True(RunUntilMenu(main, MenuType.StageCompleted, 120));
			Assert.Equal(units + 1, player.commander.units.Count);
			Assert.True(RunUntil(() => home.gameObject.activeInHierarchy, 300));
			SceneBuilder.Run(120);
			Tap(home);
			foreach (string key in new[] { "Coin", "Diamond", "Orb" })
				Assert.Equal(10, Enumerable.Range(0, 10).Select(_ => ObjectPool.GetInstance().GetObject(key)).Distinct().Count());
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J7 rule: a stage cleared without a chest is passed; the next stage is saved and Home
		/// returns to the main menu.
		/// </summary>
		[Fact]
		public void AStageWithoutAChestIsPassedAndHomeReturnsToTheMainMenu()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 3);
			ClearStage();
			Assert.True(RunUntilMenu(main, MenuType.StagePassed, 60));
			Assert.Equal(4, Saved().stageLevel);
			Assert.Equal(100, PlayerUtils.GetCurrency(Currency.Soft));

			Menu<StagePassedMenu>(main).HomeButton.onClick.Invoke();
			Assert.True(RunUntilMenu(main, MenuType.Main, 60));
			Assert.Null(UnityEngine.Object.FindObjectOfType<GameController>());
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J8: from stage 3 on, the commander's health reaching 0 fails the stage; the stage is
		/// not advanced and Home returns to the main menu.
		/// </summary>
		[Fact]
		public void J08_TheCommanderFallingFailsTheStageAndHomeReturnsToTheMainMenu()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 3);
			while (status == GameStatus.WAITING_INPUT) Assert.True(SkipTurn(main));
			Assert.True(RunUntilMenu(main, MenuType.StageFailed, 60));
			Assert.Equal(3, PlayerUtils.GetCurrentStage());
			Assert.Null(UnityEngine.Object.FindObjectOfType<GameController>());

			Menu<StageFailedMenu>(main).HomeButtonStageFailed.onClick.Invoke();
			Assert.True(RunUntilMenu(main, MenuType.Main, 60));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J8 rule: on stages 1-2 a loss offers TryAgain, whose button or the back key replays the same stage from
		/// its first wave at full health.
		/// </summary>
		[Fact]
		public void ALossOnStageOneOffersTryAgainWhichReplaysTheStage()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 1);
			// Its OK, then the back key, replay the stage.
			foreach (Action again in new Action[] { Menu<TryAgainPopUp>(main).OkButtonStage.onClick.Invoke, () => UnityHost.PressKey(KeyCode.Escape) })
			{
				while (status == GameStatus.WAITING_INPUT) Assert.True(SkipTurn(main));
				Assert.True(RunUntilMenu(main, MenuType.TryAgain, 60));
				Assert.Equal(0, PlayerUtils.GetGame().player.commander.experience);

				again();
				Assert.True(RunUntil(GameStatus.WAITING_INPUT, 300), "the stage starts again");
				Assert.Equal(MenuType.InGame, ActiveMenu(main));
				Assert.Equal((1, 1, 30), (StageUtils.GetStage(), StageUtils.GetLastWavePlayed(), Commander.health.value));
			}
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J8 rule: a loss after the chest dropped shows StageFailedChestGained; the chest, with
		/// the stage's gold, waits in the treasury with its timer running.
		/// </summary>
		[Fact]
		public void ALossAfterTheChestDroppedKeepsTheChestInTheTreasury()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 11);
			while (status == GameStatus.WAITING_INPUT)
			{
				ShootUp();
				foreach (Entity carrier in Enemies.Where(e => e.carriesChest)) Kill(carrier);
				Assert.True(EndAttack(main));
			}
			Assert.True(RunUntilMenu(main, MenuType.StageFailedChestGained, 60));
			ChestData chest = Assert.Single(PlayerUtils.GetChests());
			Assert.Equal((5, 11), (chest.hardCurrency, chest.earnedStage));
			Assert.True(chest.softCurrency > 0);
			Assert.Equal(ChestStatus.UNLOCKING, GameServices.GetChestService().GetChestStatus());

			Menu<StageFailedChestGainedMenu>(main).HomeButtonStageFailed.onClick.Invoke();
			Assert.True(RunUntilMenu(main, MenuType.Main, 60));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J9: the pause button opens Pause, which saves the player and stops the attack; the
		/// sound and music buttons toggle; resume brings the attack back as it was.
		/// </summary>
		[Fact]
		public void J09_PauseStopsTheMatchTogglesSoundAndMusicAndResumes()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 3);
			PauseMenu pause = Menu<PauseMenu>(main);
			PlayerUtils.EarnCurrency(5, Currency.Soft, false);
			Shoot(new Vector2(0, 1));
			Entity unit = Units[0];
			Menu<InGameMenu>(main).PauseButton.onClick.Invoke();
			Assert.True(RunUntilMenu(main, MenuType.Pause, 10));
			Assert.Equal((GameStatus.PAUSED, 0f), (status, Time.timeScale));
			Assert.Equal(105, Saved().softCurrency);
			Vector3 position = View(unit).transform.position;
			SceneBuilder.Run(30);
			Assert.Equal(position, View(unit).transform.position);

			pause.SoundButton.onClick.Invoke();
			pause.MusicButton.onClick.Invoke();
			Assert.True(GameServices.GetAudioService().IsMuted());
			Assert.True(GameServices.GetAudioService().IsMusicMuted());
			pause.ResumeButton.onClick.Invoke();
			Assert.True(RunUntilMenu(main, MenuType.InGame, 10));
			Assert.Equal((GameStatus.PLAYER_ATTACKING, 1f), (status, Time.timeScale));
			Assert.True(View(unit).transform.position.y > position.y, "the units fly on");
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J9 rule: Restart rebuilds the match on the same stage from its first wave, leaving the old
		/// match's input behind; Home is not offered before stage 3.
		/// </summary>
		[Fact]
		public void PauseRestartRebuildsTheMatchOnTheSameStage()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 2);
			Shoot(new Vector2(1, 1));
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.Equal(2, StageUtils.GetLastWavePlayed());
			PauseMenu pause = Pause(main);
			Assert.False(pause.HomeButton.gameObject.activeSelf);

			pause.RestartButton.onClick.Invoke();
			Assert.True(MatchDriver.RunUntil(() => status == null, 10), "the old match is gone");
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 120), "the match is rebuilt");
			Assert.Equal((MenuType.InGame, 2, 1, 30, 1f), (ActiveMenu(main), StageUtils.GetStage(), StageUtils.GetLastWavePlayed(), Commander.health.value, Time.timeScale));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<GameController>());
			Shoot(new Vector2(0, 1));
			Assert.Equal(GameStatus.PLAYER_ATTACKING, status);
			// The new match counts its own units' returns, from 0: a fourth is not the fifth.
			Assert.True(EndAttack(main));
			for (int turn = 1; turn <= 4; turn++)
			{
				Shoot(new Vector2(turn % 2 == 1 ? -1 : 1, 1));
				Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			}
			Assert.False(TutorialController.context.HasTrigger("first_ever_unit_returned"));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J9 rule: from stage 3 Home leaves the match for the main menu; a chest dropped in it
		/// goes to the treasury with the stage's gold, and the stage is not advanced.
		/// </summary>
		[Fact]
		public void PauseHomeLeavesTheMatchAndKeepsTheDroppedChest()
		{
			using var game = new GameHarness();
			Main main = StartMatch(game, 11);
			while (!StageUtils.IsChestDropped()) Assert.True(ClearWave());
			PauseMenu pause = Pause(main);
			Assert.True(pause.HomeButton.gameObject.activeSelf);

			pause.HomeButton.onClick.Invoke();
			Assert.True(RunUntilMenu(main, MenuType.Main, 60));
			Assert.Null(UnityEngine.Object.FindObjectOfType<GameController>());
			Assert.Equal(11, PlayerUtils.GetCurrentStage());
			ChestData chest = Assert.Single(PlayerUtils.GetChests());
			Assert.True(chest.softCurrency > 0);
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(game.errors);
		}

		static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	}
}
