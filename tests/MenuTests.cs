using System;
using System.IO;
using System.Linq;
using BrataRen.ALDATIA;
using BrataRen.Framework.Services.StoreSystem.AndroidStore;
using Example;
using MenuSystem;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.MatchDriver;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>
	/// The menus around the matches (J13-J19), tapped as a player would from the example's scene.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// J13: each upgrade raises every unit of its kind one level for its cost in gold and
		/// saves; at the level cap nothing changes; short of gold the Store opens; close returns.
		/// </summary>
		[Fact]
		public void J13_BarracksRaisesAKindOfUnitsForGoldAndOpensTheStoreWhenShort()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p => p.softCurrency = 130);
			BarracksMenu barracks = Menu<BarracksMenu>(main);
			Tap(Menu<MainMenu>(main).BarracksButton);
			Assert.Equal(MenuType.Barracks, ActiveMenu(main));

			// Two level-1 units at 50 gold each; damage goes from 5 to 7.
			Tap(barracks.UpgradeFrontlineButton);
			Assert.Equal(30, PlayerUtils.GetCurrency(Currency.Soft));
			Assert.All(UnitUtils.GetUnits(UnitType.Frontline), u => Assert.Equal((2, 7), (u.powerLevel, u.damage)));
			Assert.All(UnitUtils.GetUnits(UnitType.Backside), u => Assert.Equal(1, u.powerLevel));
			Assert.Equal(new[] { 2, 2, 1, 1 }, Saved().units.OrderBy(u => u.type).Select(u => u.id));
			Assert.Equal(30, Saved().softCurrency);

			// Commander level 1 caps units at level 2.
			Tap(barracks.UpgradeFrontlineButton);
			Assert.Equal(30, PlayerUtils.GetCurrency(Currency.Soft));
			Assert.All(UnitUtils.GetUnits(UnitType.Frontline), u => Assert.Equal(2, u.powerLevel));
			Assert.Equal(MenuType.Barracks, ActiveMenu(main));

			Tap(barracks.UpgradeBacksideButton);
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.All(UnitUtils.GetUnits(UnitType.Backside), u => Assert.Equal(1, u.powerLevel));
			Tap(Menu<StoreMenu>(main).StoreCloseButton);
			Assert.Equal(MenuType.Barracks, ActiveMenu(main));
			Tap(barracks.BarracksCloseButton);
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J14: the Wall menu shows the wall's values; its upgrade adds health for the price and
		/// saves; short of gold it opens the Store; close returns.
		/// </summary>
		[Fact]
		public void J14_WallUpgradeAddsHealthForItsPriceAndOpensTheStoreWhenShort()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p => { p.level = 3; p.softCurrency = 200; });
			WallMenu wall = Menu<WallMenu>(main);
			Tap(Menu<MainMenu>(main).WallButton);
			Assert.Equal(MenuType.Wall, ActiveMenu(main));
			Assert.Equal(("30", "40", "100"), (WallText(wall, "currentHealth"), WallText(wall, "nextHealth"), WallText(wall, "price")));

			Tap(wall.upgradeButton);
			Assert.Equal((2, 40, 150, 100), (PlayerUtils.GetWallLevel(), PlayerUtils.GetWallMaxHealth(), PlayerUtils.GetGame().player.commander.wall.price, PlayerUtils.GetCurrency(Currency.Soft)));
			Assert.Equal((2, 40, 100), (Saved().wallTier, Saved().wallHealth, Saved().softCurrency));
			Assert.Equal(("40", "150"), (WallText(wall, "currentHealth"), WallText(wall, "price")));

			Tap(wall.upgradeButton);
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Equal(2, PlayerUtils.GetWallLevel());
			Tap(Menu<StoreMenu>(main).StoreCloseButton);
			Tap(wall.closeButton);
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J15: a commander at the well's level finds it unlocked on the main menu; hero info, a
		/// hero upgrade, the low-level popup, and the well's upgrade showing the new hero.
		/// </summary>
		[Fact]
		public void J15_MagicWellUnlocksUpgradesAndUpgradesItsHeroes()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p => { p.level = 4; p.softCurrency = 420; });
			MainMenu menu = Menu<MainMenu>(main);
			Assert.Equal(1, PlayerUtils.GetMagicWellLevel());
			Assert.True(menu.MagicWellButton.gameObject.activeSelf);
			Assert.True(menu.MagicWellBadge.gameObject.activeSelf, "a hero can be upgraded");

			Tap(menu.MagicWellButton);
			Assert.Equal(MenuType.MagicWell, ActiveMenu(main));
			Transform juggernaut = Menu<MagicWellMenu>(main).transform.Find("frontline.0");
			Tap(juggernaut.Find("InfoButton").GetComponent<Button>());
			Assert.Equal(MenuType.HeroInfo, ActiveMenu(main));
			Assert.Equal("Juggernaut", Child<Text>(Menu<HeroInfoPopup>(main), "heroName").text);
			Tap(Child<Button>(Menu<HeroInfoPopup>(main), "closeButton"));
			Assert.Equal(MenuType.MagicWell, ActiveMenu(main));

			Button upgrade = juggernaut.Find("UpgradeButton").GetComponent<Button>();
			Tap(upgrade);
			Assert.Equal(1, HeroUnitUtils.GetHeroUnitOfType(HeroType.Juggernaut).level);
			Assert.Equal(320, PlayerUtils.GetCurrency(Currency.Soft));
			Assert.Equal(1, JsonConvert.DeserializeObject<HeroUnitData[]>(PlayerPrefs.GetString("heroUnits", "")).Single(h => h.heroType == HeroType.Juggernaut).level);

			// Well tier 1 caps the juggernaut at level 1.
			Tap(upgrade);
			Assert.Equal(MenuType.Generic, ActiveMenu(main));
			Assert.Equal("Low Level!", Child<Text>(Menu<GenericPopup>(main), "title").text);
			Assert.Equal(1, HeroUnitUtils.GetHeroUnitOfType(HeroType.Juggernaut).level);
			Tap(Child<Button>(Menu<GenericPopup>(main), "ConfirmButton"));
			Assert.Equal(MenuType.MagicWell, ActiveMenu(main));

			// Tier 2 needs commander level 4; it unlocks the kamikaze, whose info shows.
			Tap(Menu<MagicWellMenu>(main).upgradeButton);
			Assert.Equal((2, 20), (PlayerUtils.GetMagicWellLevel(), PlayerUtils.GetCurrency(Currency.Soft)));
			Assert.Equal(2, Saved().magicWellTier);
			Assert.Equal(MenuType.HeroInfo, ActiveMenu(main));
			Assert.Equal("Kamikaze", Child<Text>(Menu<HeroInfoPopup>(main), "heroName").text);
			Tap(Child<Button>(Menu<HeroInfoPopup>(main), "okButton"));
			Tap(Menu<MagicWellMenu>(main).closeButton);
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J16: the Store pauses, fetches the products and lays out the packs; gold packs cost
		/// diamonds; diamond packs go through billing; close unpauses.
		/// </summary>
		[Fact]
		public void J16_StoreSellsGoldForDiamondsAndDiamondsThroughBilling()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game);
			StoreMenu store = Menu<StoreMenu>(main);
			Tap(Menu<MainMenu>(main).StoreButton);
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(2, store.goldPackParent.childCount);
			Assert.Equal(3, store.diamondPackParent.childCount);
			StoreItemButtonController gold = store.goldPackParent.GetChild(0).GetComponent<StoreItemButtonController>();
			StoreItemButtonController diamonds = store.diamondPackParent.GetChild(1).GetComponent<StoreItemButtonController>();
			Assert.Equal(("200", "10", "120", "9.99"), (gold.amountText.text, gold.priceText.text, diamonds.amountText.text, diamonds.priceText.text));

			Tap(Pack(store.goldPackParent, 0));
			Assert.Equal((300, 10), (PlayerUtils.GetCurrency(Currency.Soft), PlayerUtils.GetCurrency(Currency.Hard)));
			Assert.Equal((300, 10), (Saved().softCurrency, Saved().hardCurrency));

			AndroidStoreAdapter.AllowNextPurchase();
			Tap(Pack(store.diamondPackParent, 1));
			Assert.Equal(130, PlayerUtils.GetCurrency(Currency.Hard));
			Assert.Equal(130, Saved().hardCurrency);
			Assert.True(Saved().didIAP);
			Assert.True(store.logo.activeSelf);
			Tap(store.StoreCloseButton);
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			Assert.Equal(1, Time.timeScale);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J17: a chest starts a saved 3-hour timer; a rewarded video opens it at once, crediting
		/// its gold, diamonds and a new unit and starting the next chest's timer; a tap ends its
		/// opening.
		/// </summary>
		[Fact]
		public void J17_TreasuryTimesChestsAndOpensThemByVideoOrWhenReady()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p =>
			{
				p.experience = 40;
				p.chests = new[] { new ChestSaveData(200, 5, 2), new ChestSaveData(100, 3, 2) };
			});
			Assert.Equal(ChestStatus.UNLOCKING, GameServices.GetChestService().GetChestStatus());
			ChestState started = SavedChestState();
			Assert.InRange((DateTime.UtcNow - started.activationTime).TotalSeconds, 0, 60);
			Assert.Equal(10800, started.remainingTime);

			Tap(Menu<MainMenu>(main).TreasuryButton);
			Assert.Equal(MenuType.ChestPopUp, ActiveMenu(main));
			Assert.True(Menu<ChestPopUp>(main).WatchRewardedButton.interactable);
			Tap(Menu<ChestPopUp>(main).WatchRewardedButton);
			Assert.Equal(MenuType.ChestOpenPopUp, ActiveMenu(main));
			Assert.Equal((300, 25), (PlayerUtils.GetCurrency(Currency.Soft), PlayerUtils.GetCurrency(Currency.Hard)));
			Assert.Equal(new[] { UnitType.Frontline, UnitType.Frontline, UnitType.Backside, UnitType.Backside, UnitType.Frontline }, PlayerUtils.GetGame().player.commander.units.Select(u => u.type));
			Assert.Equal(100, Saved().chests.Single().softCurrency);
			Assert.Equal(5, Saved().units.Length);
			Assert.True(SavedChestState().activationTime > started.activationTime, "the next chest's timer starts");
			var ok = Menu<ChestOpenPopUp>(main).OkButton;
			UnityHost.PressMouseButton(0);
			Assert.True(RunUntil(() => ok.gameObject.activeInHierarchy && ok.interactable, 5), "a tap ends the opening");
			Assert.Equal((300, 25), (PlayerUtils.GetCurrency(Currency.Soft), PlayerUtils.GetCurrency(Currency.Hard)));
			CloseOpenedChest(main);
			Assert.Equal(MenuType.ChestPopUp, ActiveMenu(main));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J18: the settings panel opens and closes; music and sound toggles are kept across a
		/// restart; About shows the credits and its back button returns.
		/// </summary>
		[Fact]
		public void J18_MainMenuSettingsTogglesAndCredits()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game);
			MainMenu menu = Menu<MainMenu>(main);
			Tap(menu.SettingsButton, 20);
			Assert.Equal(635, menu.settingsContainer.sizeDelta.y);
			Tap(menu.MusicButton);
			Tap(menu.SoundButton);
			Assert.True(GameServices.GetAudioService().IsMusicMuted());
			Assert.True(GameServices.GetAudioService().IsMuted());
			Assert.Equal(menu.MusicSprites.offSprite, menu.MusicButton.transform.GetChild(0).GetComponent<Image>().sprite);
			Tap(menu.SettingsButton, 20);
			Assert.Equal(165, menu.settingsContainer.sizeDelta.y);

			main = Restart(game);
			menu = Menu<MainMenu>(main);
			Assert.True(GameServices.GetAudioService().IsMusicMuted());
			Assert.True(GameServices.GetAudioService().IsMuted());
			Tap(menu.SettingsButton, 20);
			Tap(menu.MusicButton);
			Assert.False(GameServices.GetAudioService().IsMusicMuted());

			Tap(menu.AboutButton);
			Assert.Equal(MenuType.Credits, ActiveMenu(main));
			CreditsMenu credits = Menu<CreditsMenu>(main);
			Assert.Equal(File.ReadAllText(Path.Combine(UnityHost.resourcesPath, "Data/credits.txt")), Child<Text>(credits, "Credits").text);
			Tap(Child<Button>(credits, "BackButton"));
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J19: Escape pops a screen, returns home from the opened chest and from a lost stage,
		/// pauses a match and quits on the main menu.
		/// </summary>
		[Fact]
		public void J19_BackKeyPopsScreensPausesMatchesAndQuitsOnTheMainMenu()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p => p.chests = new[] { new ChestSaveData(10, 1, 2) });
			MainMenu menu = Menu<MainMenu>(main);
			Tap(menu.StoreButton);
			Back();
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			Assert.Equal(1, Time.timeScale);

			Tap(menu.TreasuryButton);
			Tap(Menu<ChestPopUp>(main).WatchRewardedButton);
			Assert.Equal(MenuType.ChestOpenPopUp, ActiveMenu(main));
			Back();
			Assert.Equal(MenuType.Main, ActiveMenu(main));

			Tap(menu.PlayButton, 0);
			Assert.True(RunUntil(GameStatus.WAITING_INPUT, 600));
			Assert.Equal(MenuType.InGame, ActiveMenu(main));
			Back();
			Assert.Equal(MenuType.Pause, ActiveMenu(main));
			Tap(Menu<PauseMenu>(main).ResumeButton);

			// Each attack ended at once, the enemies reach the wall until the stage is lost.
			while (status == GameStatus.WAITING_INPUT) Assert.True(SkipTurn(main));
			Assert.True(RunUntilMenu(main, MenuType.StageFailed, 60));
			Back();
			Assert.Equal(MenuType.Main, ActiveMenu(main));
			Assert.False(UnityHost.quitRequested);
			Back();
			Assert.True(UnityHost.quitRequested);
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J13/J14 rule: the badges show what can be upgraded now and go out once it cannot.
		/// </summary>
		[Fact]
		public void MainMenuBadgesFollowWhatCanBeUpgraded()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p => p.level = 2);
			MainMenu menu = Menu<MainMenu>(main);
			Assert.Equal((true, true, false), (menu.BarracksBadge.gameObject.activeSelf, menu.WallBadge.gameObject.activeSelf, menu.MagicWellBadge.gameObject.activeSelf));
			Tap(menu.WallButton);
			Tap(Menu<WallMenu>(main).upgradeButton);
			Tap(Menu<WallMenu>(main).closeButton);
			Assert.Equal((false, false), (menu.BarracksBadge.gameObject.activeSelf, menu.WallBadge.gameObject.activeSelf));
		}

		/// <summary>
		/// J14 rule: a wall at the commander's level or at its max neither upgrades nor sends to
		/// the Store, even short of gold.
		/// </summary>
		[Fact]
		public void WallAtTheCommandersLevelOrItsMaxNeitherUpgradesNorOpensTheStore()
		{
			using var game = new GameHarness();
			foreach ((int level, int tier) in new[] { (1, 1), (60, 59) })
			{
				global::Main main = Launch(game, p => { p.level = level; p.wallTier = tier; p.softCurrency = 0; });
				Tap(Menu<MainMenu>(main).WallButton);
				Tap(Menu<WallMenu>(main).upgradeButton);
				Assert.Equal(MenuType.Wall, ActiveMenu(main));
				Assert.Equal(tier, PlayerUtils.GetWallLevel());
			}
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J15 rule: below commander level 3 the well is locked and its popup closes on cancel; the
		/// well's upgrade does nothing below its commander level or at its max tier, and short of
		/// gold it, or a hero's upgrade, opens the Store.
		/// </summary>
		[Fact]
		public void MagicWellLockAndUpgradesWaitForTheCommanderAndOpenTheStoreWhenShort()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p => p.level = 2);
			MainMenu menu = Menu<MainMenu>(main);
			Assert.True(menu.magicWellLock.gameObject.activeSelf);
			Assert.Equal(0, PlayerUtils.GetMagicWellLevel());
			Tap(menu.MagicWellLockButton);
			Assert.Equal(MenuType.MagicWellLock, ActiveMenu(main));
			Tap(Menu<MagicWellLockPopUp>(main).CancelButtonStage);
			Assert.Equal(MenuType.Main, ActiveMenu(main));

			foreach ((int level, MenuType shown) in new[] { (3, MenuType.MagicWell), (4, MenuType.Store) })
			{
				main = Launch(game, p => { p.level = level; p.magicWellTier = 1; p.softCurrency = 99; });
				Tap(Menu<MainMenu>(main).MagicWellButton);
				Tap(Menu<MagicWellMenu>(main).upgradeButton);
				Assert.Equal(shown, ActiveMenu(main));
				Assert.Equal((1, 99), (PlayerUtils.GetMagicWellLevel(), PlayerUtils.GetCurrency(Currency.Soft)));
			}
			Tap(Menu<StoreMenu>(main).StoreCloseButton);
			Tap(Menu<MagicWellMenu>(main).transform.Find("frontline.0/UpgradeButton").GetComponent<Button>());
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Equal(0, HeroUnitUtils.GetHeroUnitOfType(HeroType.Juggernaut).level);

			main = Launch(game, p => { p.level = 20; p.magicWellTier = 6; p.softCurrency = 5000; });
			Tap(Menu<MainMenu>(main).MagicWellButton);
			Tap(Menu<MagicWellMenu>(main).upgradeButton);
			Assert.Equal((6, 5000), (PlayerUtils.GetMagicWellLevel(), PlayerUtils.GetCurrency(Currency.Soft)));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J17 rule: opening a timed chest costs diamonds in proportion to the time left on its saved
		/// timer; short of them the Store opens, and once they are bought it returns to the chest,
		/// which opens. A chest whose time is up opens for free.
		/// </summary>
		[Fact]
		public void ChestCostFallsWithTimeLeftAndTheStoreOpensWhenShort()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game, p =>
			{
				p.hardCurrency = 19;
				p.chests = new[] { new ChestSaveData(10, 1, 2), new ChestSaveData(100, 3, 2) };
			}, () => SeedChestTimer(1.5));
			ChestPopUp chest = Menu<ChestPopUp>(main);
			Tap(Menu<MainMenu>(main).TreasuryButton);
			Assert.Equal(20, GameServices.GetChestService().ChestUnlockCost);
			Tap(chest.OpenWithHardCurrencyButton);
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Equal(2, PlayerUtils.GetChests().Count);

			AndroidStoreAdapter.AllowNextPurchase();
			Tap(Pack(Menu<StoreMenu>(main).diamondPackParent, 0));
			Tap(Menu<StoreMenu>(main).StoreCloseButton);
			Assert.Equal(MenuType.ChestPopUp, ActiveMenu(main));
			Tap(chest.OpenWithHardCurrencyButton);
			Assert.Equal(MenuType.ChestOpenPopUp, ActiveMenu(main));
			Assert.Equal(19 + 50 - 20 + 1, PlayerUtils.GetCurrency(Currency.Hard));
			Assert.Single(PlayerUtils.GetChests());
			CloseOpenedChest(main);

			// Once the next chest's three hours are up, after a restart, it opens for free.
			main = Restart(game, () => SeedChestTimer(3));
			Assert.Equal(ChestStatus.READY_TO_UNLOCK, GameServices.GetChestService().GetChestStatus());
			Tap(Menu<MainMenu>(main).TreasuryButton);
			Tap(Menu<ChestPopUp>(main).OpenButtonStage);
			Assert.Equal(MenuType.ChestOpenPopUp, ActiveMenu(main));
			Assert.Equal((100 + 10 + 100, 50 + 3), (PlayerUtils.GetCurrency(Currency.Soft), PlayerUtils.GetCurrency(Currency.Hard)));
			Assert.Empty(Saved().chests);
			Assert.False(PlayerPrefs.HasKey("cheststate"));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J16 rule: a Store opened in a match pauses it; the back key leaves it and the match
		/// resumes. Once the match is over, the Store's popups still show: not enough diamonds, and
		/// the connection error of an unpaid purchase.
		/// </summary>
		[Fact]
		public void StoreOpenedInAMatchPausesItUntilLeftAndShowsPopupsAfterIt()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game);
			Tap(Menu<MainMenu>(main).PlayButton, 60);
			Entitas.Pool pool = Entitas.Pools.sharedInstance.game;
			GameStatus playing = pool.gameStatus.value;
			Tap(Menu<InGameMenu>(main).DiamondButton);
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Equal((0f, GameStatus.PAUSED), (Time.timeScale, pool.gameStatus.value));
			Back();
			Assert.Equal(MenuType.InGame, ActiveMenu(main));
			Assert.Equal((1f, playing), (Time.timeScale, pool.gameStatus.value));

			Back();
			Tap(Menu<PauseMenu>(main).HomeButton, 60);
			Assert.Null(Object.FindObjectOfType<GameController>());
			StoreMenu store = Menu<StoreMenu>(main);
			Tap(Menu<MainMenu>(main).StoreButton);
			Tap(Pack(store.goldPackParent, 1));
			Assert.Equal(MenuType.Generic, ActiveMenu(main));
			Assert.Equal("Not enough diamonds", Child<Text>(Menu<GenericPopup>(main), "title").text);
			Assert.Equal(0, Time.timeScale);
			Tap(Child<Button>(Menu<GenericPopup>(main), "ConfirmButton"));
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.Equal((100, 20), (PlayerUtils.GetCurrency(Currency.Soft), PlayerUtils.GetCurrency(Currency.Hard)));

			// An unpaid purchase shows the connection-error popup and gives nothing: the back key
			// leaving the Store hides it with it; its OK leaves the Store.
			Tap(Pack(store.diamondPackParent, 0));
			Assert.True(store.ConnectionErrorPopUp.activeSelf);
			Back();
			Tap(Menu<MainMenu>(main).StoreButton);
			Assert.Equal(MenuType.Store, ActiveMenu(main));
			Assert.False(store.ConnectionErrorPopUp.activeSelf);
			Tap(Pack(store.diamondPackParent, 0));
			Assert.Equal(20, PlayerUtils.GetCurrency(Currency.Hard));
			Tap(store.ConnectionErrorOkButton);
			Assert.Equal((MenuType.Main, 1f), (ActiveMenu(main), Time.timeScale));
			Assert.Empty(game.errors);
		}

		/// <summary>
		/// J18 rule: the credits close themselves once scrolled.
		/// </summary>
		[Fact]
		public void TheCreditsCloseThemselvesOnceScrolled()
		{
			using var game = new GameHarness();
			global::Main main = Launch(game);
			Tap(Menu<MainMenu>(main).AboutButton);
			Assert.Equal(MenuType.Credits, ActiveMenu(main));
			Assert.True(MatchDriver.RunUntil(() => ActiveMenu(main) == MenuType.Main, (int)(31 / SceneBuilder.FrameTime)), "the credits close after their scroll");
			Assert.Empty(game.errors);
		}

		// Helpers

		/// <summary>
		/// A player past the first two stages (so no match starts by itself), every tutorial done,
		/// on the main menu; edit and seed change the saved data before the game starts.
		/// </summary>
		static global::Main Launch(GameHarness game, Action<PlayerSaveData> edit = null, Action seed = null)
		{
			global::Main main = LaunchAt(game, 3, edit, seed);
			ShowMain(main);
			return main;
		}

		/// <summary>
		/// The app closes and starts again on the same data, which seed may change in between.
		/// </summary>
		static global::Main Restart(GameHarness game, Action seed = null)
		{
			global::Main main = game.Launch(seed);
			ShowMain(main);
			return main;
		}

		static void Back()
		{
			UnityHost.PressKey(KeyCode.Escape);
			SceneBuilder.Run(3);
		}

		static string WallText(WallMenu wall, string value) => wall.transform.Find(value).GetComponent<TMPro.TextMeshProUGUI>().text;

		static ChestState SavedChestState() => JsonConvert.DeserializeObject<ChestState>(PlayerPrefs.GetString("cheststate", ""));
	}
}
