using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrataRen.ALDATIA;
using Entitas;
using Example;
using Lean;
using MenuSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Drives the game as a player and the physics engine would: starts it from saved data,
	/// aims and shoots with a Lean Touch finger, delivers contacts, taps, runs frames until a
	/// game status or a menu, and reads the menus and the saved data.
	/// </summary>
	public static class MatchDriver
	{
		/// <summary>
		/// The match's game pool.
		/// </summary>
		public static Pool pool => Pools.sharedInstance.game;

		/// <summary>
		/// The match's status, or null when no match runs.
		/// </summary>
		public static GameStatus? status => pool != null && pool.hasGameStatus ? pool.gameStatus.value : (GameStatus?)null;

		/// <summary>
		/// Saved data of a player at the given stage, as PlayerUtils.Save writes it: the starting
		/// army (2 frontline + 2 backside units at power 1), wall tier 1 with 30 HP, commander
		/// level 1, the starting currencies, every tutorial completed, no chest.
		/// </summary>
		public static PlayerSaveData Player(int stage)
		{
			JArray tutorials = JArray.Parse(File.ReadAllText(Path.Combine(UnityHost.resourcesPath, "Data/tutorial.json")));
			return new PlayerSaveData
			{
				stageLevel = stage, softCurrency = 100, hardCurrency = 20, canSeeAds = stage > 2,
				level = 1, barracksTier = 1, forgeTier = 1, wallTier = 1, wallHealth = 30,
				units = new[] { new UnitSaveData(UnitType.Frontline, 1), new UnitSaveData(UnitType.Frontline, 1), new UnitSaveData(UnitType.Backside, 1), new UnitSaveData(UnitType.Backside, 1) },
				tutorials = tutorials.Select(t => new TutorialSaveData((string)t["id"], true)).ToArray(),
				chests = new ChestSaveData[0],
			};
		}

		/// <summary>
		/// Writes the player as saved data of an app that has run a match before (no A/B fetch).
		/// Use inside GameHarness.Launch's seed.
		/// </summary>
		public static void Seed(PlayerSaveData player)
		{
			PlayerPrefs.SetString("player", JsonConvert.SerializeObject(player));
			for (int v = 2; v <= 5; v++) PlayerPrefs.SetInt("didMigrateToV" + v, 1);
			PlayerPrefs.SetInt("game_index", 1);
		}

		/// <summary>
		/// Launches the app on a player at the given stage; edit may change the saved player and
		/// seed write more saved data first.
		/// </summary>
		public static Main LaunchAt(GameHarness game, int stage, Action<PlayerSaveData> edit = null, Action seed = null)
		{
			PlayerSaveData player = Player(stage);
			edit?.Invoke(player);
			return game.Launch(() =>
			{
				Seed(player);
				seed?.Invoke();
			});
		}

		/// <summary>
		/// Writes the saved timer of the chest in the treasury: started that many hours ago, 3
		/// hours long.
		/// </summary>
		public static void SeedChestTimer(double hoursAgo) =>
			PlayerPrefs.SetString("cheststate", JsonConvert.SerializeObject(new ChestState(DateTime.UtcNow.AddHours(-hoursAgo), TimeSpan.FromHours(3))));

		/// <summary>
		/// The player as last saved.
		/// </summary>
		public static PlayerSaveData Saved() => JsonConvert.DeserializeObject<PlayerSaveData>(PlayerPrefs.GetString("player", ""));

		/// <summary>
		/// Launches the app on a player at the given stage (edit may change the saved data first),
		/// starts the stage as a player would (stages 1-2 start by themselves, later ones from the
		/// main menu's Play button) and runs until the match waits for input.
		/// </summary>
		public static Main StartMatch(GameHarness game, int stage, Action<PlayerSaveData> edit = null)
		{
			Main main = LaunchAt(game, stage, edit);
			if (stage > 2) Tap(ShowMain(main).PlayButton, 0);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600), "the match waits for input");
			return main;
		}

		/// <summary>
		/// Runs frames until done holds (checked after each frame), the game quits, or maxFrames
		/// have run; returns whether done held.
		/// </summary>
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !UnityHost.quitRequested; i++)
			{
				SceneBuilder.Run(1);
				if (done()) return true;
			}
			return done();
		}

		/// <summary>
		/// Runs frames until the match has the status (checked after each frame); false if it did
		/// not within maxFrames.
		/// </summary>
		public static bool RunUntil(GameStatus wanted, int maxFrames) =>
			RunUntil(() => status == wanted, maxFrames);

		/// <summary>
		/// The aiming ball the shots start from.
		/// </summary>
		public static Transform Ball => UnityEngine.Object.FindObjectOfType<InputController>().ballSprite.transform;

		/// <summary>
		/// A finger as Lean Touch hands it: down at from, dragged to to, lifted there (screen
		/// maps to world 1:1); a frame runs after the down and the drag, two after the lift, so
		/// units it launched are out with their views (at their launch slots, not yet moved).
		/// </summary>
		public static void Swipe(Vector2 from, Vector2 to, bool overGui = false)
		{
			LeanFinger finger = new LeanFinger { ScreenPosition = from, IsOverGui = overGui };
			LeanTouch.OnFingerDown(finger);
			SceneBuilder.Run(1);
			finger.ScreenPosition = to;
			LeanTouch.OnFingerDrag(finger);
			SceneBuilder.Run(1);
			LeanTouch.OnFingerUp(finger);
			SceneBuilder.Run(2);
		}

		/// <summary>
		/// Aims along direction from the ball with a finger put down and lifted 6 units along it
		/// (inside the game area for directions within 60 degrees of straight up) and lets go.
		/// </summary>
		public static void Shoot(Vector2 direction)
		{
			Vector2 at = (Vector2)Ball.position + direction.normalized * 6f;
			Swipe(at - direction.normalized, at);
		}

		/// <summary>
		/// Shoots straight up and runs until a launched unit is in the field.
		/// </summary>
		public static void ShootUp()
		{
			Shoot(new Vector2(0, 1));
			Assert.True(RunUntil(() => Units.Any(u => u.hasUnit && InField(u)), 120), "a unit enters the field");
		}

		/// <summary>
		/// Taps the end-attack button and runs until the match waits for input again with the
		/// commander alive, or has ended; false if neither came within maxFrames.
		/// </summary>
		public static bool EndAttack(Main main, int maxFrames = 600)
		{
			Menu<InGameMenu>(main).EndAttackButton.onClick.Invoke();
			return RunUntil(() => status == null || status == GameStatus.WAITING_INPUT && !Commander.isDead, maxFrames);
		}

		/// <summary>
		/// A turn that hits nothing: shoots straight up and ends the attack at once.
		/// </summary>
		public static bool SkipTurn(Main main, int maxFrames = 600)
		{
			Shoot(new Vector2(0, 1));
			return EndAttack(main, maxFrames);
		}

		/// <summary>
		/// A turn that clears the field: shoots straight up, kills every enemy with the launched
		/// units and runs until the next wave waits for input or the match has ended; false if
		/// neither came within maxFrames.
		/// </summary>
		public static bool ClearWave(int maxFrames = 600)
		{
			ShootUp();
			foreach (Entity enemy in Enemies) Kill(enemy);
			return RunUntil(() => status == null || status == GameStatus.WAITING_INPUT, maxFrames);
		}

		/// <summary>
		/// Clears every wave until the match ends: whenever it waits for input with enemies on the
		/// field, shoots straight up and kills them all.
		/// </summary>
		public static void ClearStage()
		{
			while (RunUntil(() => status == null || status == GameStatus.WAITING_INPUT && Enemies.Length > 0, 600) && status != null)
			{
				ShootUp();
				foreach (Entity enemy in Enemies) Kill(enemy);
			}
			Assert.Null(status);
		}

		/// <summary>
		/// Whether a launched unit has entered the field, where its collider turns solid and it
		/// can hit.
		/// </summary>
		public static bool InField(Entity unit) => unit.hasView && !View(unit).GetComponent<Collider2D>().isTrigger;

		/// <summary>
		/// Delivers a contact between two objects as the physics engine would: OnTriggerEnter2D to
		/// both when either collider is a trigger, else OnCollisionEnter2D to both, each told of
		/// the other's collider and the contact point.
		/// </summary>
		public static void Touch(GameObject a, GameObject b, Vector2 point)
		{
			Collider2D ca = a.GetComponent<Collider2D>();
			Collider2D cb = b.GetComponent<Collider2D>();
			if (ca.isTrigger || cb.isTrigger)
			{
				UnityHost.SendMessage(a, "OnTriggerEnter2D", cb);
				UnityHost.SendMessage(b, "OnTriggerEnter2D", ca);
			}
			else
			{
				ContactPoint2D[] contacts = { new ContactPoint2D { point = point } };
				UnityHost.SendMessage(a, "OnCollisionEnter2D", new Collision2D(cb, contacts));
				UnityHost.SendMessage(b, "OnCollisionEnter2D", new Collision2D(ca, contacts));
			}
		}

		/// <summary>
		/// A launched unit or hero hits an enemy on the given face of the enemy's collider (Down:
		/// from below).
		/// </summary>
		public static void Hit(Entity unit, Entity enemy, ContactDirection face = ContactDirection.Down)
		{
			GameObject enemyObject = View(enemy);
			Bounds b = enemyObject.GetComponent<Collider2D>().bounds;
			Vector2 point = face switch
			{
				ContactDirection.Top => new Vector2(b.center.x, b.max.y),
				ContactDirection.Left => new Vector2(b.min.x, b.center.y),
				ContactDirection.Right => new Vector2(b.max.x, b.center.y),
				_ => new Vector2(b.center.x, b.min.y),
			};
			Touch(View(unit), enemyObject, point);
		}

		public static GameObject View(Entity entity) => entity.view.controller.gameObject;

		/// <summary>
		/// A launched unit or hero at the given velocity touches the left wall; its velocity after.
		/// </summary>
		public static Vector2 Bounce(Entity unit, float x, float y)
		{
			Rigidbody2D body = View(unit).GetComponent<Rigidbody2D>();
			body.velocity = new Vector2(x, y);
			Touch(View(unit), GameObject.Find("LeftWall"), View(unit).transform.position);
			return body.velocity;
		}

		public static Entity[] Enemies => pool.GetGroup(GameMatcher.Enemy).GetEntities();

		public static Entity[] Units => pool.GetGroup(Matcher.AnyOf(GameMatcher.Unit, GameMatcher.HeroUnit)).GetEntities();

		public static Entity Commander => pool.commanderEntity;

		/// <summary>
		/// Kills an enemy as units would: hits from the side until its health is gone, each from
		/// the first launched unit already in the field, a frame after each.
		/// </summary>
		public static void Kill(Entity enemy)
		{
			while (enemy.hasHealth && enemy.health.value > 0 && !enemy.isDead)
			{
				Hit(Units.First(u => u.hasUnit && InField(u)), enemy, ContactDirection.Left);
				SceneBuilder.Run(1);
			}
		}

		/// <summary>
		/// The columns of stage 1's first wave in that folder of Data (FixedStages, FixedStages-
		/// easy).
		/// </summary>
		public static int[] FirstWave(string folder)
		{
			int[,] waves = JsonConvert.DeserializeObject<int[,]>(File.ReadAllText(Path.Combine(UnityHost.resourcesPath, "Data", folder, "stage1.json")));
			return Enumerable.Range(0, waves.GetLength(1)).Where(x => waves[0, x] != 0).ToArray();
		}

		/// <summary>
		/// The menu the menu manager shows on top.
		/// </summary>
		public static MenuType ActiveMenu(Main main) => main.menuManager.activeMenu.type;

		/// <summary>
		/// Runs frames until the menu of that type is on top and shown, then one more, so the
		/// buttons it wires in Start answer taps.
		/// </summary>
		public static bool RunUntilMenu(Main main, MenuType type, int maxFrames)
		{
			bool shown = RunUntil(() => ActiveMenu(main) == type && main.menuManager.activeMenu.gameObject.activeSelf, maxFrames);
			SceneBuilder.Run(1);
			return shown;
		}

		/// <summary>
		/// Runs until the main menu shows and answers taps.
		/// </summary>
		public static MainMenu ShowMain(Main main)
		{
			Assert.True(RunUntilMenu(main, MenuType.Main, 60), "the main menu shows");
			return Menu<MainMenu>(main);
		}

		public static T Menu<T>(Main main) where T : MenuSystem.Menu => main.menuManager.GetComponentInChildren<T>(true);

		/// <summary>
		/// A player's tap, only on a button that is shown and enabled, then the frames a menu needs
		/// to present and start.
		/// </summary>
		public static void Tap(Button button, int frames = 3)
		{
			Assert.True(button.gameObject.activeInHierarchy && button.interactable, button.name + " can be tapped");
			button.onClick.Invoke();
			SceneBuilder.Run(frames);
		}

		/// <summary>
		/// Opens Pause from a match.
		/// </summary>
		public static PauseMenu Pause(Main main)
		{
			Tap(Menu<InGameMenu>(main).PauseButton, 0);
			Assert.True(RunUntilMenu(main, MenuType.Pause, 10), "Pause shows");
			return Menu<PauseMenu>(main);
		}

		/// <summary>
		/// Pause, then Home: runs until the main menu shows.
		/// </summary>
		public static void PauseHome(Main main)
		{
			Tap(Pause(main).HomeButton, 0);
			ShowMain(main);
		}

		/// <summary>
		/// Pause, then Restart: runs until the rebuilt match waits for input.
		/// </summary>
		public static void PauseRestart(Main main)
		{
			Tap(Pause(main).RestartButton, 0);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600), "the match is rebuilt");
		}

		/// <summary>
		/// Waits for the opened chest's OK, shown once its contents have flown, and taps it.
		/// </summary>
		public static void CloseOpenedChest(Main main)
		{
			Button ok = Menu<ChestOpenPopUp>(main).OkButton;
			Assert.True(RunUntil(() => ok.gameObject.activeInHierarchy && ok.interactable, 300), "the opened chest's OK shows");
			Tap(ok);
		}

		/// <summary>
		/// A serialized field the scene left to the editor's wiring: its own child, named after it.
		/// </summary>
		public static T Child<T>(Component owner, string field) where T : Component => owner.transform.Find(field).GetComponent<T>();

		/// <summary>
		/// A pack button the Store laid out under parent.
		/// </summary>
		public static Button Pack(Transform parent, int index) => parent.GetChild(index).GetComponent<Button>();

		/// <summary>
		/// A power-up row of the in-game HUD: 0 the meteor, 1 the lightning.
		/// </summary>
		public static OptimizedPowerUpRow Row(Main main, int id) =>
			Menu<InGameMenu>(main).powerUpManager.GetComponentsInChildren<OptimizedPowerUpRow>(true).Single(r => r.powerUpIdInt == id);
	}

	/// <summary>
	/// The log lines of a test (the ads, notifications, A/B and analytics stand-ins log what they
	/// do).
	/// </summary>
	public sealed class GameLog : IDisposable
	{
		public readonly List<string> lines = new List<string>();

		public GameLog() => Application.logMessageReceived += Add;

		void Add(string condition, string stackTrace, LogType type) => lines.Add(condition);

		public int Count(string prefix) => lines.Count(l => l.StartsWith(prefix));

		/// <summary>
		/// The parameters of each analytics event of that name, in order.
		/// </summary>
		public List<Dictionary<string, string>> Events(string name) => lines
			.Where(l => l.StartsWith("[Analytics] EVENT " + name + " ") || l == "[Analytics] EVENT " + name)
			.Select(l => l.Split(' ').Skip(3).Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]))
			.ToList();

		/// <summary>
		/// The ids of the notifications cancelled, in order.
		/// </summary>
		public int[] Cancelled() =>
			lines.Where(l => l.StartsWith("Notification cancelled: id ")).Select(l => int.Parse(l.Split(' ')[3])).OrderBy(id => id).ToArray();

		public void Dispose() => Application.logMessageReceived -= Add;
	}
}
