using System.Linq;
using BrataRen.ALDATIA;
using Entitas;
using Example;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.MatchDriver;

namespace Tests
{
	/// <summary>
	/// J10-J12: the heroes' abilities, the meteor and lightning power-ups, hero info in a match.
	/// Stage 8's first wave stands on row 1 in columns 0, 1, 4 and 5, standard enemies of 19 HP.
	/// </summary>
	public class HeroPowerUpTests
	{
		/// <summary>
		/// J10: with the well at tier 3, the frontline hero is one of the two it unlocks and the
		/// backside one Poison Ivy; the HUD shows both with their power, and both go with the
		/// units.
		/// </summary>
		[Fact]
		public void J10_HeroesTheWellUnlocksGoWithTheUnitsAndShowInTheHud()
		{
			using var game = new GameHarness();
			global::Main main = StartMatch(game, 8, p => p.magicWellTier = 3);
			HeroUnitData front = pool.frontlineHeroUnit.value, back = pool.backsideHeroUnit.value;
			Assert.Contains(front.heroType, new[] { HeroType.Juggernaut, HeroType.Kamikaze });
			Assert.Equal(HeroType.PoisonIvy, back.heroType);

			HeroManager hud = Hud(main);
			SceneBuilder.Run(30);
			Assert.True(hud.frontlineButton.gameObject.activeInHierarchy && hud.backsideButton.gameObject.activeInHierarchy);
			Assert.Equal((front.Damage.ToString(), back.Damage.ToString()), (hud.frontlinePower.text, hud.backsidePower.text));
			Assert.Equal((Resources.Load<Sprite>(front.icon), Resources.Load<Sprite>(back.icon)), (hud.frontlineImage.sprite, hud.backsideImage.sprite));
			Assert.True(hud.powerFrontline.activeSelf && hud.powerBackside.activeSelf);
			Assert.True(hud.frontlineAnim.gameObject.activeSelf, "two frontline heroes to switch between");
			Assert.False(hud.backsideAnim.gameObject.activeSelf);

			Send();
			Entity[] heroes = { Hero(front.heroType), Hero(back.heroType) };
			Assert.Equal(new[] { front.Damage, back.Damage }, heroes.Select(h => h.damage.value));
			Assert.True(heroes[1].isLastUnit, "the backside hero goes last");
			Assert.Equal(4, Units.Count(u => u.hasUnit));
			// Launched one after another along the shot: the frontline hero ahead of the units.
			static float Y(Entity e) => View(e).transform.position.y;
			Assert.All(Units.Where(u => u.hasUnit), u => Assert.InRange(Y(u), Y(heroes[1]), Y(heroes[0])));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J10 rule: Juggernaut passes through enemies, each taking what is left of its damage up
		/// to its health, and is gone when that is spent; Hotshot deals its damage and fires a side
		/// shot away from the face it hit, which deals half its damage to the next enemy.
		/// </summary>
		[Fact]
		public void JuggernautSpendsItsDamageAcrossEnemiesAndHotshotsSideShotDealsHalf()
		{
			using var game = new GameHarness();
			StartMatch(game, 8, p => p.magicWellTier = 6);
			Send(HeroType.Juggernaut, HeroType.Hotshot);
			Entity juggernaut = Hero(HeroType.Juggernaut), hotshot = Hero(HeroType.Hotshot);
			Entity a = At(0, 1), b = At(1, 1), c = At(4, 1);
			Assert.True(View(juggernaut).GetComponent<Collider2D>().isTrigger, "the juggernaut passes through");

			// Hit on its left face, the shot flies right, to b.
			Hit(hotshot, a, ContactDirection.Left);
			SceneBuilder.Run(2);
			Assert.Equal(19 - 10, a.health.value);
			GameObject shot = UnityEngine.Object.FindObjectsOfType<HotshotUnitViewController>().Single(s => s.gameObject.activeInHierarchy).gameObject;
			Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x > 0);
			Touch(shot, View(b), View(b).transform.position);
			SceneBuilder.Run(2);
			Assert.Equal(19 - 5, b.health.value);

			// 15 damage: a's last 9, then 6 into b; then it is gone and c keeps its health.
			Hit(juggernaut, a);
			SceneBuilder.Run(2);
			Assert.True(a.isDead);
			Hit(juggernaut, b);
			SceneBuilder.Run(2);
			Assert.Equal(14 - 6, b.health.value);
			Assert.DoesNotContain(juggernaut, pool.GetGroup(GameMatcher.HeroUnit).GetEntities());
			Assert.Equal(19, c.health.value);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J10 rule: turn 1, Kamikaze's hit blasts every enemy in the 3x3 around its target and it
		/// is gone; Poison Ivy's poison lands at the next advance, once. Turn 2: Ninja passes
		/// through for five hits; Stormcaller's hit chains on to two neighbours for half and a
		/// quarter of its damage. Off the left wall moving right and a little down (Ninja, a
		/// trigger, turns itself there), each one's nudge from flat keeps its speed and its way
		/// down, and a slow one's gives no NaN.
		/// </summary>
		[Fact]
		public void KamikazeBlastsPoisonLandsLaterNinjaHitsFiveTimesStormcallerChains()
		{
			using var game = new GameHarness();
			global::Main main = StartMatch(game, 8, p => p.magicWellTier = 6);
			Send(HeroType.Kamikaze, HeroType.PoisonIvy);
			Entity kamikaze = Hero(HeroType.Kamikaze);
			Entity a = At(0, 1), b = At(1, 1), c = At(4, 1), d = At(5, 1);
			Assert.True(Bounce(kamikaze, 8, -0.5f) == new Vector2(Mathf.Sqrt(62), -1.5f));
			Assert.True(Bounce(kamikaze, 0.5f, -0.01f) == new Vector2(0, -1.01f));
			Hit(kamikaze, a);
			Hit(Hero(HeroType.PoisonIvy), c, ContactDirection.Left);
			SceneBuilder.Run(2);
			Assert.Equal(new[] { 19 - 12, 19 - 12, 19 - 6, 19 }, new[] { a, b, c, d }.Select(e => e.health.value));
			Assert.DoesNotContain(kamikaze, pool.GetGroup(GameMatcher.HeroUnit).GetEntities());

			Assert.True(EndAttack(main), "the next turn starts");
			// Wave 2 stands on row 1 (strong enemies in columns 1 and 3), wave 1 on row 2.
			Assert.Same(c, At(4, 2));
			Assert.Equal(13 - 6, c.health.value);
			Assert.False(c.hasPoisonHero);

			Send(HeroType.Ninja, HeroType.Stormcaller);
			Entity ninja = Hero(HeroType.Ninja), s1 = At(1, 1), s2 = At(3, 1);
			int strong = s1.health.value;
			Assert.True(Bounce(ninja, -8, -0.5f) == new Vector2(Mathf.Sqrt(62), -1.5f));
			Assert.True(Bounce(ninja, -0.5f, -0.01f) == new Vector2(0, -1.01f));
			foreach (Entity e in new[] { d, s2, d, s2, c })
			{
				Hit(ninja, e);
				SceneBuilder.Run(2);
			}
			Assert.Equal((19 - 16, strong - 16), (d.health.value, s2.health.value));
			Assert.True(c.isDead, "the fifth hit killed c");
			Assert.DoesNotContain(ninja, pool.GetGroup(GameMatcher.HeroUnit).GetEntities());

			// From a the chain can only run to b and s1, in either order: 5 then 3 (10 x 0.25 up);
			// d, hit in the same frame, starts a chain of its own.
			Hit(Hero(HeroType.Stormcaller), a, ContactDirection.Left);
			Hit(Hero(HeroType.Stormcaller), d, ContactDirection.Left);
			SceneBuilder.Run(3);
			Assert.Equal(new[] { 3, 5 }, new[] { 7 - b.health.value, strong - s1.health.value }.OrderBy(x => x));
			Assert.True(Bounce(Hero(HeroType.Stormcaller), 8, -0.5f) == new Vector2(Mathf.Sqrt(62), -1.5f));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J11: on a stage past both unlocks, the lightning row's tooltip opens and closes; bought
		/// with diamonds, lightning strikes every enemy for a third of a standard enemy's health;
		/// the meteor, earned by a rewarded video for no diamonds, strikes the lowest enemy of each
		/// column, and its impacts are cleared when play resumes.
		/// </summary>
		[Fact]
		public void J11_PowerUpsBoughtWithDiamondsOrAVideoStrikeTheEnemies()
		{
			using var game = new GameHarness();
			global::Main main = StartMatch(game, 8, p => p.hardCurrency = 50);
			OptimizedPowerUpRow meteor = Row(main, 0), lightning = Row(main, 1);
			Assert.Equal(("10", "15"), (meteor.cost.text, lightning.cost.text));

			Tap(lightning.openToolTip);
			SceneBuilder.Run(15);
			Assert.True(lightning.isToolTipOn);
			Assert.Equal(-230, lightning.toolTipContainer.offsetMin.x);
			Tap(lightning.openToolTip);
			SceneBuilder.Run(15);
			Assert.False(lightning.isToolTipOn);
			Assert.Equal(30, lightning.toolTipContainer.offsetMin.x);

			Tap(lightning.openToolTip);
			Tap(lightning.buy);
			Assert.Equal(35, PlayerUtils.GetGame().player.hardCurrency);
			SceneBuilder.Run(1);
			Assert.Equal(GameStatus.POWERUP, status);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 300));
			Assert.All(Enemies, e => Assert.Equal(19 - 7, e.health.value));

			// The strong enemy's 49 HP halved, rounded up, beats the standard 19.
			Tap(meteor.openToolTip);
			Tap(meteor.WatchRewardedButton);
			Assert.True(RunUntil(GameStatus.POWERUP, 5));
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 300));
			Assert.Equal(35, PlayerUtils.GetGame().player.hardCurrency);
			Assert.Empty(Enemies);
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Meteor4") && t.gameObject.activeInHierarchy);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J11 rule: the meteor picks the lowest enemy of each column, leaving those above it; in a
		/// restarted match too, the store button is off while it strikes.
		/// </summary>
		[Fact]
		public void MeteorStrikesOnlyTheLowestEnemyOfEachColumn()
		{
			using var game = new GameHarness();
			global::Main main = StartMatch(game, 8, p => p.hardCurrency = 50);
			PauseRestart(main);
			Assert.True(SkipTurn(main));
			Entity upper = At(1, 1), lowest = At(1, 2), alone = At(3, 1);
			int strong = upper.health.value;
			Tap(Row(main, 0).openToolTip);
			Tap(Row(main, 0).buy);
			Assert.True(RunUntil(GameStatus.POWERUP, 5));
			Assert.False(Menu<InGameMenu>(main).DiamondButton.enabled, "a second match's store button waits for the strike too");
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 300));
			Assert.Equal(40, PlayerUtils.GetGame().player.hardCurrency);
			Assert.Equal(strong, upper.health.value);
			Assert.Equal(strong - 25, alone.health.value);
			Assert.False(lowest.hasHealth && lowest.health.value > 0, "the lowest one is killed");
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J11 rule: before stage 3 and the well's first tier the HUD has no power-ups and no
		/// heroes, and only units go; on stage 4 the meteor is open and the lightning still locked,
		/// and short of diamonds the meteor spends nothing, strikes nothing and opens the Store.
		/// </summary>
		[Fact]
		public void PowerUpsAreLockedBeforeTheirStagesAndNeedTheirDiamonds()
		{
			using var game = new GameHarness();
			global::Main main = StartMatch(game, 2);
			HeroManager hud = Hud(main);
			Assert.False(Menu<InGameMenu>(main).PowerUpContainer.activeInHierarchy);
			Assert.False(hud.frontlineButton.gameObject.activeInHierarchy || hud.backsideButton.gameObject.activeInHierarchy);
			Shoot(new Vector2(0, 1));
			Assert.Equal(GameStatus.PLAYER_ATTACKING, status);
			Assert.Empty(pool.GetGroup(GameMatcher.HeroUnit).GetEntities());

			main = StartMatch(game, 4, p => p.hardCurrency = 9);
			OptimizedPowerUpRow meteor = Row(main, 0);
			Assert.False(Row(main, 1).openToolTip.gameObject.activeInHierarchy);
			int[] health = Enemies.Select(e => e.health.value).ToArray();
			Tap(meteor.openToolTip);
			Tap(meteor.buy);
			Assert.Equal(9, PlayerUtils.GetGame().player.hardCurrency);
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Equal(health, Enemies.Select(e => e.health.value));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J12: the HUD's hero buttons open the current hero's info, which freezes the match until
		/// it is closed.
		/// </summary>
		[Fact]
		public void J12_HeroInfoInAMatchShowsTheCurrentHeroAndFreezesTime()
		{
			using var game = new GameHarness();
			global::Main main = StartMatch(game, 8, p => p.magicWellTier = 3);
			HeroManager hud = Hud(main);
			HeroInfoPopup popup = Menu<HeroInfoPopup>(main);
			SceneBuilder.Run(30);
			foreach ((Button button, HeroUnitData hero, string close) in new[]
			{
				(hud.frontlineButton, pool.frontlineHeroUnit.value, "closeButton"),
				(hud.backsideButton, pool.backsideHeroUnit.value, "okButton"),
			})
			{
				Tap(button);
				Assert.True(RunUntilMenu(main, MenuType.HeroInfo, 5));
				Assert.Equal((hero.name, hero.info), (Child<Text>(popup, "heroName").text, Child<Text>(popup, "heroInfo").text));
				Assert.Same(Resources.Load<Sprite>(hero.infoImage), Child<Image>(popup, "heroInfoImage").sprite);
				Assert.Equal((0f, GameStatus.PAUSED), (Time.timeScale, status.Value));
				float time = Time.time;
				SceneBuilder.Run(30);
				Assert.Equal(time, Time.time);

				Tap(Child<Button>(popup, close));
				Assert.True(RunUntilMenu(main, MenuType.InGame, 5));
				Assert.Equal((1f, GameStatus.WAITING_INPUT), (Time.timeScale, status.Value));
			}
			Shoot(new Vector2(0, 1));
			Assert.Equal(GameStatus.PLAYER_ATTACKING, status);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J12 rule: a restarted match is a new one to the HUD too: it follows that match's picks,
		/// and its button opens the info of the hero picked.
		/// </summary>
		[Fact]
		public void AfterARestartTheHudFollowsTheNewMatchsHeroes()
		{
			using var game = new GameHarness();
			global::Main main = StartMatch(game, 8, p => p.magicWellTier = 6);
			HeroManager hud = Hud(main);
			PauseRestart(main);

			// Picks as HeroUnitSystem makes them at each advance.
			foreach (HeroType type in new[] { HeroType.Juggernaut, HeroType.Ninja })
			{
				pool.ReplaceFrontlineHeroUnit(HeroUnitUtils.GetHeroUnitOfType(type));
				Assert.Equal(HeroUnitUtils.GetHeroUnitOfType(type).Damage.ToString(), hud.frontlinePower.text);
			}
			Tap(hud.frontlineButton);
			Assert.True(RunUntilMenu(main, MenuType.HeroInfo, 5));
			Assert.Equal("Ninja", Child<Text>(Menu<HeroInfoPopup>(main), "heroName").text);
			Assert.Empty(game.errors);
		}

		static HeroManager Hud(global::Main main) => Menu<InGameMenu>(main).GetComponentInChildren<HeroManager>(true);

		static Entity At(int x, int y) => pool.grid.nodes[x, y];

		static Entity Hero(HeroType type) =>
			pool.GetGroup(GameMatcher.HeroUnit).GetEntities().Single(h => h.heroUnit.data.heroType == type);

		/// <summary>
		/// Shoots straight up and runs until the backside hero, launched last, is on the field. The
		/// heroes HeroUnitSystem picked are random among the unlocked ones, so a test of a given
		/// hero's ability takes that one instead.
		/// </summary>
		static void Send(HeroType? front = null, HeroType? back = null)
		{
			if (front != null) pool.ReplaceFrontlineHeroUnit(HeroUnitUtils.GetHeroUnitOfType(front.Value));
			if (back != null) pool.ReplaceBacksideHeroUnit(HeroUnitUtils.GetHeroUnitOfType(back.Value));
			Shoot(new Vector2(0, 1));
			Entity last = Units.Single(u => u.isLastUnit);
			Assert.True(MatchDriver.RunUntil(() => View(last).transform.position.y > -8, 120), "the last unit is on the field");
		}
	}
}
