/*
 * Keeps the single player record inside the shared game data and is the one place that changes it:
 * currency, experience and commander level, stage progress, chests, and building and unit
 * upgrades. Most mutators follow the same order. They change the model, push the matching values
 * into the "ui" data-binding context through an Update...Context method, raise any event, and then
 * write the whole player to the local database through Save. Load reads that same database key
 * back and runs one-time format migrations, each guarded by its own flag, before passing the JSON
 * to the player factory. Both the game data and the UI context are looked up afresh on every
 * access, so the game data must be registered before any member here runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.DataBinding.Core;
using BrataRen.Framework.Context;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public static class PlayerUtils
    {
        /// <summary>
        /// The game data is fetched from the framework context on every use and is not cached, so
        /// whatever object is registered under game_context/game_data at call time is the one read
        /// and changed.
        /// </summary>
        static GameData game { get { return (GameData)BrataRen.Framework.Context.Context.GetInstance().GetData("game_context", "game_data"); } }

        /// <summary>
        /// This is the binding context named "ui". Every Update...Context method writes string keys
        /// into it for the screens to read.
        /// </summary>
        static BrataRen.DataBinding.Core.Context uiContext { get { return ContextManager.Inst["ui"]; } }

        public static GameData GetGame()
        {
            return game;
        }

        /// <summary>
        /// Builds a fresh world for the current stage level, numbers its stage one past
        /// previousStageIndex, then advances that counter. Example: after SetCurrentStage or
        /// AdvanceStage the counter is 0, so the first world gets stage index 1 and the counter
        /// becomes 1; the next world gets 2. The commander goes back to the origin at the fixed
        /// height. Nothing is saved here, so the counter change is stored only by a later Save.
        /// </summary>
        public static void CreateWorld()
        {
            game.world = WorldFactory.CreateNew(game.player.stageLevel);
            game.world.stage.index = game.player.previousStageIndex + 1;
            game.player.previousStageIndex++;
            game.player.commander.position = new Vector3(0f, Constants.COMMANDER_Y, 0f);
        }

        /// <summary>
        /// Raised by AdvanceLevel and SetCommanderLevel after the UI context is refreshed and
        /// before the player is saved.
        /// </summary>
        public static event Action OnPlayerLevelUp;
        /// <summary>
        /// Raised by AdvanceStage after the save, so handlers already see the stored stage level.
        /// </summary>
        public static event Action OnStageLevelUp;
        /// <summary>
        /// Carries the currency and its new balance, not the change. SpendCurency and EarnCurrency
        /// raise it before they refresh the currency UI keys.
        /// </summary>
        public static event Action<Currency, int> OnCurrencyChanged;

        #region Setting Methods

        public static bool CanSeeAds()
        {
            return game.player.canSeeAds;
        }

        public static bool DidIAP()
        {
            return game.player.didIAP;
        }

        /// <summary>
        /// Changes the flag in memory only. With save left false, the value is written with the
        /// next Save of the player.
        /// </summary>
        public static void SetCanSeeAds(bool value, bool save = false)
        {
            game.player.canSeeAds = value;
            if (save)
            {
                Save(game.player);
            }
        }

        /// <summary>
        /// Follows the same pattern as SetCanSeeAds: the flag is stored at once only when save is
        /// true.
        /// </summary>
        public static void SetDidIAP(bool value, bool save = false)
        {
            game.player.didIAP = value;
            if (save)
            {
                Save(game.player);
            }
        }
        #endregion

        #region Stats Calculation Methods

        /// <summary>
        /// Returns the wall's health field as the maximum. The running value during a fight is
        /// passed to UpdateHealthContext, which divides by this.
        /// </summary>
        public static int GetWallMaxHealth()
        {
            return game.player.commander.wall.health;
        }

        /// <summary>
        /// Sums damage over whatever UnitUtils.GetUnits returns for the type, so an empty group
        /// gives 0.
        /// </summary>
        public static int GetUnitsDamage(UnitType unitType)
        {
            return UnitUtils.GetUnits(unitType).Sum(u => u.damage);
        }

        public static int GetTotalArmyDamage()
        {
            // Sums every unit the commander owns, whatever its type.
            return game.player.commander.units.Sum(u => u.damage);
        }

        /// <summary>
        /// Builds a throwaway enemy of that type for the current stage level only to read its
        /// health.
        /// </summary>
        public static int GetEnemyTypeHealth(string enemType)
        {
            return EnemyFactory.CreateForStage(game.player.stageLevel, enemType).health;
        }
        #endregion

        #region Save Data Methods

        /// <summary>
        /// Reads the "player" string. When it is absent or empty, a default player is created.
        /// Otherwise the older JSON is brought forward step by step before PlayerFactory builds the
        /// model from it.
        /// </summary>
        public static PlayerData Load()
        {
            String savedValue = GameServices.GetDB().GetString("player", null);

            // No data has been written to the local storage previously -> new player, create default player
            if (string.IsNullOrEmpty(savedValue))
            {
                Debug.Log("Creating default player");

                // All flags are set before the default player is returned, so a player created
                // here is never migrated later, even before its first Save.
                GameServices.GetDB().SetBool("didMigrateToV2", true, true);
                GameServices.GetDB().SetBool("didMigrateToV3", true, true);
                GameServices.GetDB().SetBool("didMigrateToV4", true, true);
                GameServices.GetDB().SetBool("didMigrateToV5", true, true);

                return PlayerFactory.CreateDefault();
            }

            Debug.Log("Loaded player json: " + savedValue);

            // Each step's need is captured here, before any step writes flags. This matters
            // because Save inside the V2–V4 pass sets all four flags, including V5, yet the V5
            // step below still runs in this call.
            bool needsMigrationToV2 = !GameServices.GetDB().GetBool("didMigrateToV2", false);
            bool needsMigrationToV3 = !GameServices.GetDB().GetBool("didMigrateToV3", false);
            bool needsMigrationToV4 = !GameServices.GetDB().GetBool("didMigrateToV4", false);
            bool needsMigrationToV5 = !GameServices.GetDB().GetBool("didMigrateToV5", false);
			// Steps V2 to V4 share one pass. The JSON is read as the runtime model, patched, and
			// rewritten through Save, which converts it to the current save layout. V4 has no
			// change of its own beyond that rewrite.
			if ( needsMigrationToV2 || needsMigrationToV3 || needsMigrationToV4 )
			{
                JObject jobject = JObject.Parse (savedValue);
                PlayerData data = jobject.ToObject<PlayerData>();

                if (needsMigrationToV2)
                {
                    Debug.Log("Migrating player json to v2");

                    jobject.Remove("tutorials");

                    // Tutorials become an empty array, so tutorial progress saved before V2 is
                    // dropped.
                    data.tutorials = new TutorialData[0];

                    GameServices.GetDB().SetBool("didMigrateToV2", true, true);
                }

                if (needsMigrationToV3)
                {
                    Debug.Log("Migrating player json to v3");

                    // The wall and forge caps set here are what CanUpgradeWall and CanUpgradeForge
                    // later compare the current tier against.
                    data.commander.barracks.maxLevel = 59;
                    data.commander.wall.maxLevel = 59;
                    data.commander.forge.maxLevel = 59;

                    GameServices.GetDB().SetBool("didMigrateToV3", true, true);
                }

                // Save writes the patched model under "player" and sets every migration flag.
                Save(data); // Migrate to new json
                Debug.Log("Migrating player json to v4");
                GameServices.GetDB().SetBool("didMigrateToV4", true, true);

                // The string is re-read so that the V5 step and the factory both work on the
                // rewritten JSON rather than the original one.
                savedValue = GameServices.GetDB().GetString("player", null);

			}

            // This step works on the save layout directly. Units are rebuilt by
            // MigrationUtils.From160To170 from a second, separate parse of the same JSON, and
            // chests are cleared. The result is written back without going through Save.
            if (needsMigrationToV5)
            {
                JObject jobject = JObject.Parse(savedValue);
                PlayerSaveData data = jobject.ToObject<PlayerSaveData>();

                data.units = MigrationUtils.From160To170(JObject.Parse(savedValue).ToObject<PlayerSaveData>());
            
                data.chests = new ChestSaveData[0];

                GameServices.GetDB().SetBool("didMigrateToV5", true, true);

                // The V5 result is stored under the "player" key, as the V4 step's Save does.
                savedValue = JsonConvert.SerializeObject(data); 
                GameServices.GetDB().SetString("player", savedValue, true);
            }

            // Whichever path was taken, the factory receives the latest JSON string.
            return PlayerFactory.LoadFromSavedData(savedValue);
        }

        /// <summary>
        /// Flattens the runtime player into PlayerSaveData, serialises it with Json.NET and stores
        /// it under "player". Units keep only type and powerLevel, tutorials keep only id and
        /// completion, and chests keep only their two currency amounts and earnedStage. Everything
        /// else is rebuilt by PlayerFactory on load.
        /// </summary>
        public static void Save(PlayerData player)
        {   
            PlayerSaveData data = new PlayerSaveData();

            data.stageLevel = player.stageLevel;
            data.stageLevel = player.stageLevel;
            data.softCurrency = player.softCurrency;
            data.hardCurrency = player.hardCurrency;
            data.previousStageIndex = player.previousStageIndex;
            data.didIAP = player.didIAP;
            data.canSeeAds = player.canSeeAds;
            //commander
            data.level = player.commander.level;

            data.experience = player.commander.experience;
            //barracks
            data.barracksTier = player.commander.barracks.currentTier;
            //forge
            data.forgeTier = player.commander.forge.currentTier;
            data.forgeUnitPower = player.commander.forge.unitPower;

            //wall
            data.wallTier = player.commander.wall.currentTier;
            data.wallHealth = player.commander.wall.health;

            //magicWell
            data.magicWellTier = player.commander.magicWell.currentTier;

            // units
            UnitSaveData[] units = new UnitSaveData[player.commander.units.Count];

            //tutorial
            TutorialSaveData[] tutorialData = new TutorialSaveData[player.tutorials.Length];

            //chests
            ChestSaveData[] chests = new ChestSaveData[player.chests.Count];

            // The arrays are sized to their source collections, so an empty list or array is saved
            // as an empty JSON array, not as null.
            for (int i = 0; i < player.commander.units.Count; i++)
            {
                units[i] = new UnitSaveData(player.commander.units[i].type, player.commander.units[i].powerLevel);
            }

            for (int i = 0; i < player.tutorials.Length; i++)
            {
                tutorialData[i] = new TutorialSaveData(player.tutorials[i].id, player.tutorials[i].isCompleted);
            }

            for(int i = 0; i < player.chests.Count; i++)
            {
                chests[i] = new ChestSaveData(player.chests[i].softCurrency, player.chests[i].hardCurrency, player.chests[i].earnedStage);
            }

            data.units = units;
            data.tutorials = tutorialData;
            data.chests = chests;


            string playerPersistence = JsonConvert.SerializeObject(data);
            Debug.Log("Saving player json: " + playerPersistence);

            // The data is written in the current layout, which is why all four migration flags are
            // set afterwards: anything saved here is never migrated again.
            GameServices.GetDB().SetString("player", playerPersistence, true);
            GameServices.GetDB().SetBool("didMigrateToV2", true, true);
            GameServices.GetDB().SetBool("didMigrateToV3", true, true);
            GameServices.GetDB().SetBool("didMigrateToV4", true, true);
            GameServices.GetDB().SetBool("didMigrateToV5", true, true);
        }
        #endregion

        #region Tutorial Methods

        /// <summary>
        /// Returns the player's live array, not a copy.
        /// </summary>
        public static TutorialData[] GetTutorials()
        {
            return game.player.tutorials;
        }
        #endregion

        #region Player Level Methods

        /// <summary>
        /// Gives the experience needed to leave the current level, from the commander's base and
        /// modifiers through CalcUtils.Calculate with the level as input.
        /// </summary>
        public static int GetXpRequiredForNextLevel()
        {
            return CalcUtils.Calculate(game.player.commander.experienceBase, game.player.commander.experienceModifiers, game.player.commander.level);
        }

        /// <summary>
        /// Gives total experience ever earned: the requirement of each finished level plus the
        /// experience in the current one. Example: at level 3 it adds Calculate(...,1) and
        /// Calculate(...,2) to the current experience; at level 1 the loop does not run and only
        /// the current experience is returned. Surplus experience dropped by AdvanceLevel is not
        /// counted.
        /// </summary>
        public static int GetTotalXP()
        {
            int xp = game.player.commander.experience;
            for(int i = 1; i <= (game.player.commander.level - 1); i++)
            {
                xp += CalcUtils.Calculate(game.player.commander.experienceBase, game.player.commander.experienceModifiers, i);
            }

            return xp;
        }

        /// <summary>
        /// Adds experience and refreshes the level bar but never levels up. Levelling happens only
        /// through AdvanceLevel or SetCommanderLevel.
        /// </summary>
        public static void GainExperience(int amount, bool save = true)
        {
            game.player.commander.experience += (amount);
            UpdateLevelContext();

            if (save)
            {
                Save(game.player);
            }
        }

        /// <summary>
        /// Overwrites the experience instead of adding to it. Like GainExperience, it does not
        /// level up.
        /// </summary>
        public static void SetXPTo(int xp, bool save = true)
        {
            game.player.commander.experience = xp;
            UpdateLevelContext();

            if (save)
            {
                Save(game.player);
            }
        }

        /// <summary>
        /// True once current experience reaches the requirement for the current level; an exact
        /// match counts.
        /// </summary>
        public static bool CanAdvanceLevel()
        {
            return game.player.commander.experience >= GetXpRequiredForNextLevel();
        }

        /// <summary>
        /// Raises the level by one only when CanAdvanceLevel holds, so one call moves at most one
        /// level even if experience covers several. Experience resets to 0, dropping any surplus.
        /// Every context that depends on the commander level is then refreshed, because the wall,
        /// forge, barracks and magic well gates compare against it. After that the event fires and
        /// the player is saved.
        /// </summary>
        public static bool AdvanceLevel()
        {
            if (CanAdvanceLevel())
            {
                game.player.commander.level++;
                game.player.commander.experience = 0;
                UpdateLevelContext();
                UpdateBarracksContext();
                UpdateMagicWellContext();
                UpdateForgeContext();
                UpdateWallContext();
                UpdateUnitsContext();

                if (OnPlayerLevelUp != null)
                {
                    OnPlayerLevelUp();
                }

                Save(game.player);
                return true;
            }

            return false;
        }

        public static int GetCommanderLevel()
        {
            return game.player.commander.level;
        }

        /// <summary>
        /// Sets any level directly without checking experience. It applies the same reset,
        /// refreshes, event and save as AdvanceLevel.
        /// </summary>
        public static void SetCommanderLevel(int level)
        {
            game.player.commander.level = level;
            game.player.commander.experience = 0;
            UpdateLevelContext();
            UpdateBarracksContext();
            UpdateMagicWellContext();
            UpdateForgeContext();
            UpdateWallContext();
            UpdateUnitsContext();

            if (OnPlayerLevelUp != null)
            {
                OnPlayerLevelUp();
            }

            Save(game.player);
        }
        #endregion

        #region Stage  Level Methods

        public static int GetCurrentStage()
        {
            return game.player.stageLevel;
        }

        /// <summary>
        /// Jumps to a stage level and resets previousStageIndex, so the next CreateWorld numbers
        /// its stage 1. The current world object is left untouched.
        /// </summary>
        public static void SetCurrentStage(int level)
        {
            game.player.stageLevel = level;
			game.player.previousStageIndex = 0;
            UpdateStageContext();
            Save(game.player);
        }

        /// <summary>
        /// Moves both the saved stage level and the live world's stage level forward, so game.world
        /// must exist. The event fires after the save.
        /// </summary>
        public static void AdvanceStage()
        {
            game.player.stageLevel++;
            game.player.previousStageIndex = 0;
            game.world.stage.level++;
            UpdateStageContext();
            Save(game.player);

            if (OnStageLevelUp != null)
            {
                OnStageLevelUp();
            }
        }

        /// <summary>
        /// Changes memory only, because the wave index is not part of the save data.
        /// </summary>
        public static void AdvanceWave()
        {
            game.world.stage.currentWaveIndex++;
            UpdateStageContext();
        }
        #endregion

        #region Currency Methods

        /// <summary>
        /// Any currency other than Soft or Hard reads the soft balance.
        /// </summary>
        public static int GetCurrency(Currency currency)
        {
            switch (currency)
            {
                case Currency.Soft:
                    return game.player.softCurrency;
                case Currency.Hard:
                    return game.player.hardCurrency;
                default:
                    return game.player.softCurrency;
            }
        }

        /// <summary>
        /// Uses the same mapping as GetCurrency. The compare is &gt;=, so an exact balance is
        /// enough.
        /// </summary>
        public static bool HasEnoughCurrency(int amount, Currency currency)
        {
            switch (currency)
            {
                case Currency.Soft:
                    return game.player.softCurrency >= amount;
                case Currency.Hard:
                    return game.player.hardCurrency >= amount;
                default:
                    return game.player.softCurrency >= amount;
            }
        }

        /// <summary>
        /// Spends only when the balance suffices and reports the outcome through the return value;
        /// on false nothing changes and nothing is saved. On success the event gets the remaining
        /// balance, the currency keys are refreshed and the player is saved. Example: with 100
        /// soft, spending 40 raises (Soft, 60) and returns true, while spending 120 returns false.
        /// </summary>
        public static bool SpendCurency(int amount, Currency currency)
        {
            if (HasEnoughCurrency(amount, currency))
            {
                switch (currency)
                {
                    case Currency.Soft:
                        game.player.softCurrency -= amount;
                        if (OnCurrencyChanged != null)
                        {
                            OnCurrencyChanged(currency, game.player.softCurrency);
                        }
                        break;
                    case Currency.Hard:
                        game.player.hardCurrency -= amount;
                        if (OnCurrencyChanged != null)
                        {
                            OnCurrencyChanged(currency, game.player.hardCurrency);
                        }
                        break;
                    default:
                        game.player.softCurrency -= amount;
                        if (OnCurrencyChanged != null)
                        {
                            OnCurrencyChanged(currency, game.player.softCurrency);
                        }
                        break;
                }

                UpdateCurrencyContext();
                Save(game.player);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds with no upper bound and raises the event with the new balance. It then refreshes
        /// every UI group through UpdateContext. When save is false the gain stays in memory only.
        /// </summary>
        public static void EarnCurrency(int amount, Currency currency, bool save = true)
        {
            switch (currency)
            {
                case Currency.Soft:
                    game.player.softCurrency += amount;
                    if (OnCurrencyChanged != null)
                    {
                        OnCurrencyChanged(currency, game.player.softCurrency);
                    }
                    break;
                case Currency.Hard:
                    game.player.hardCurrency += amount;
                    if (OnCurrencyChanged != null)
                    {
                        OnCurrencyChanged(currency, game.player.hardCurrency);
                    }
                    break;
                default:
                    game.player.softCurrency += amount;
                    if (OnCurrencyChanged != null)
                    {
                        OnCurrencyChanged(currency, game.player.softCurrency);
                    }
                    break;
            }

            UpdateCurrencyContext();
            UpdateContext();

            if (save)
            {
                Save(game.player);
            }
        }
        #endregion

        #region StageChest Oper Methods

        /// <summary>
        /// Appends to the end of the list, so GetLastChest returns the chest given most recently.
        /// </summary>
        public static void GiveStageChest(ChestData chest, bool save = true)
        {
            game.player.chests.Add(chest);

            if (save)
            {
                Save(game.player);
            }

        }

        /// <summary>
        /// Returns the live list, so a caller's changes alter the player directly and are stored
        /// only by the next Save.
        /// </summary>
        public static List<ChestData> GetChests()
        {
            return game.player.chests;
        }

        /// <summary>
        /// Returns null when there are no chests. The nullable return means ChestData is a value
        /// type, so the caller receives a copy.
        /// </summary>
        public static ChestData? GetLastChest()
        {   if (game.player.chests.Count == 0)
					return null;

            return game.player.chests[game.player.chests.Count - 1];
        }

        /// <summary>
        /// Returns the oldest chest, or null when the list is empty.
        /// </summary>
        public static ChestData? GetFirstChest()
        {
         if (game.player.chests.Count == 0)
                return null;
        
            return game.player.chests[0];
        }

        /// <summary>
        /// A chest that is not in the list leaves the list unchanged, but the player is still saved
        /// when save is true. Because ChestData is a value type, IndexOf and Remove match by
        /// Equals, so the first equal chest is the one removed.
        /// </summary>
        public static void OpenChest(ChestData c, bool save = true)
        {
            if(game.player.chests.IndexOf(c) != -1)
               game.player.chests.Remove(c);

            if(save)
               Save(game.player);
        }

        /// <summary>
        /// Removes the chest without saving, and logs the count before and after.
        /// </summary>
        public static void RemoveLastChest()
        {
            Debug.Log("Chest count: "+ game.player.chests.Count);
            ChestData? chest = GetLastChest();

            if(chest != null)
               game.player.chests.Remove((ChestData)chest);

            Debug.Log("Chest count: "+ game.player.chests.Count);

        }

        #endregion

        #region Item Levels

        /// <summary>
        /// Each level reported here is the building's currentTier.
        /// </summary>
        public static int GetWallLevel()
        {
            return game.player.commander.wall.currentTier;
        }

        public static int GetForgeLevel()
        {
            return game.player.commander.forge.currentTier;
        }

        public static int GetBarracksLevel()
        {
            return game.player.commander.barracks.currentTier;
        }

        public static int GetMagicWellLevel()
        {
            return game.player.commander.magicWell.currentTier;
        }
        #endregion

        #region Upgrade Processes

        /// <summary>
        /// The checks run in a fixed order and the first one that hits is returned: at the cap,
        /// then tier not below the commander level, then a soft balance below the price. The tier
        /// therefore cannot pass the commander level. Example: tier 5 at level 5 gives
        /// INSUFFICENT_LEVEL, while at level 6 the result depends on the price.
        /// </summary>
        public static UpgradeInfo CanUpgradeWall()
        {
			if (game.player.commander.wall.currentTier == game.player.commander.wall.maxLevel)
				return UpgradeInfo.MAX_LEVEL;

            if (game.player.commander.wall.currentTier >= game.player.commander.level)
				return UpgradeInfo.INSUFFICENT_LEVEL;
			
			if(!HasEnoughCurrency(game.player.commander.wall.price, Currency.Soft))
				return UpgradeInfo.INSUFFICENT_CURRENCY;
			
			return UpgradeInfo.AVAILABLE;
        }

		/// <summary>
		/// Spends first, then reports the purchase before changing the wall, so the event carries
		/// the tier being bought and the price actually paid. Health and the next price then grow
		/// by their per-level amounts.
		/// </summary>
		public static bool UpgradeWall()
		{
			if (CanUpgradeWall () == UpgradeInfo.AVAILABLE) 
			{
                SpendCurency(game.player.commander.wall.price, Currency.Soft);
                AnalyticsUtils.SendEconSpendEvent("upgrade", "wall", game.player.commander.wall.currentTier + 1, Currency.Soft, game.player.commander.wall.price);

                game.player.commander.wall.currentTier += 1;
                game.player.commander.wall.health += game.player.commander.wall.healthPerLevel;
                game.player.commander.wall.price += game.player.commander.wall.priceGainPerLevel;

                UpdateWallContext();
                Save(game.player);
                return true;
			}
			
			return false;
		}

        /// <summary>
        /// Uses the same gate order and rules as CanUpgradeWall, applied to the forge's tier, cap
        /// and price.
        /// </summary>
        public static UpgradeInfo CanUpgradeForge()
        {
            if (game.player.commander.forge.currentTier == game.player.commander.forge.maxLevel)
                return UpgradeInfo.MAX_LEVEL;
            
            if (game.player.commander.forge.currentTier >= game.player.commander.level)
                return UpgradeInfo.INSUFFICENT_LEVEL;
            
            if(!HasEnoughCurrency(game.player.commander.forge.price, Currency.Soft))
                return UpgradeInfo.INSUFFICENT_CURRENCY;
            
            return UpgradeInfo.AVAILABLE;
        }

        /// <summary>
        /// Raises unit power and the price, then refreshes both the forge and unit keys before
        /// saving.
        /// </summary>
        public static bool UpgradeForge()
        {
            if (CanUpgradeForge () == UpgradeInfo.AVAILABLE) 
            {
                SpendCurency(game.player.commander.forge.price, Currency.Soft);
                AnalyticsUtils.SendEconSpendEvent("upgrade", "forge", game.player.commander.forge.currentTier + 1, Currency.Soft, game.player.commander.forge.price);

                game.player.commander.forge.currentTier += 1;
                game.player.commander.forge.unitPower += game.player.commander.forge.unitPowerGainPerLevel;
                game.player.commander.forge.price += game.player.commander.forge.priceGainPerLevel;

                UpdateForgeContext();
                UpdateUnitsContext();
                Save(game.player);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// True when either unit group could be upgraded now.
        /// </summary>
        public static bool CanUpgradeBarracks()
        {
            return CanUpgradeUnits(UnitType.Frontline) == UpgradeInfo.AVAILABLE || CanUpgradeUnits(UnitType.Backside) == UpgradeInfo.AVAILABLE;
        }

        /// <summary>
        /// Compares the group's first unit with commander level plus the barracks levelDiff, so a
        /// group may run levelDiff power levels ahead of the commander. Example: at level 10 with
        /// levelDiff 2, power 12 is blocked and power 11 goes on to the price check. The cost is
        /// the per-unit price at that power level times the group size. Each group must hold at
        /// least one unit.
        /// </summary>
        public static UpgradeInfo CanUpgradeUnits(UnitType unitType)
        {
            List<UnitData> units = null;

            switch(unitType)
            {
                case UnitType.Frontline:
                    units = game.player.commander.units.Where(u => u.type == UnitType.Frontline).ToList();
                    break;
                case UnitType.Backside:
                    units = game.player.commander.units.Where(u => u.type == UnitType.Backside).ToList();
                    break;
            }

            if (units[0].powerLevel >= game.player.commander.barracks.levelDiff + game.player.commander.level )
                return UpgradeInfo.INSUFFICENT_LEVEL;

            if (!HasEnoughCurrency(CalcUtils.Calculate(game.player.commander.barracks.upgradeCostBase, game.player.commander.barracks.upgradeCostModifiers, units[0].powerLevel) * units.Count, Currency.Soft))
                return UpgradeInfo.INSUFFICENT_CURRENCY;

            return UpgradeInfo.AVAILABLE;
        }

        /// <summary>
        /// Prices the group from its current first power level and reports the purchase. It then
        /// replaces every unit of the type with a new one a power level higher. After the
        /// replacement it spends the money, saves the player, refreshes the barracks keys, and
        /// hands the new icons to the staggered animation.
        /// </summary>
        public static void UpgradeUnits(UnitType unitType)
        {
            int price = 0;
            List<UnitData> newUnits = new List<UnitData>();

            switch(unitType)
            {
                case UnitType.Frontline:
                    List<UnitData> frontlineUnits = UnitUtils.GetUnits(UnitType.Frontline);

                    price = CalcUtils.Calculate(game.player.commander.barracks.upgradeCostBase, game.player.commander.barracks.upgradeCostModifiers, frontlineUnits[0].powerLevel) * frontlineUnits.Count;
                    AnalyticsUtils.SendEconSpendEvent("upgrade", "front_units", frontlineUnits[0].powerLevel + 1, Currency.Soft, price);

                    for (int i = 0; i < frontlineUnits.Count; i++)
                    {
                        newUnits.Add(UnitFactory.CreateUnit(UnitType.Frontline, frontlineUnits[i].powerLevel + 1));
                    }

                    UnitUtils.ReplaceUnits(UnitType.Frontline, newUnits);
                    break;
                case UnitType.Backside:
                    List<UnitData> backsideUnits = UnitUtils.GetUnits(UnitType.Backside);

                    price = CalcUtils.Calculate(game.player.commander.barracks.upgradeCostBase, game.player.commander.barracks.upgradeCostModifiers, backsideUnits[0].powerLevel) * backsideUnits.Count;
                    AnalyticsUtils.SendEconSpendEvent("upgrade", "back_units", backsideUnits[0].powerLevel + 1, Currency.Soft, price);

                    for (int i = 0; i < backsideUnits.Count; i++)
                    {
                        newUnits.Add(UnitFactory.CreateUnit(UnitType.Backside, backsideUnits[i].powerLevel + 1));
                    }

                    UnitUtils.ReplaceUnits(UnitType.Backside, newUnits);
                    break;
            }

            SpendCurency(price, Currency.Soft);
            Save(game.player);
            UpdateBarracksContext();
            AnimateUnitBonusText(unitType);
        }

        /// <summary>
        /// The tier gate is shifted by the unlock level: upgrading from tier t needs a commander
        /// level above t + unlockOnCommanderLevel - 1. Example: with unlock 10 and tier 2, the
        /// value 11 blocks every level up to 11, so 12 is the first allowed level. This matches the
        /// nextUnlockCommanderLevel shown in the context.
        /// </summary>
        public static UpgradeInfo CanUpgradeMagicWell()
        {
            if (game.player.commander.magicWell.currentTier == game.player.commander.magicWell.maxLevel)
                return UpgradeInfo.MAX_LEVEL;

            if (game.player.commander.magicWell.currentTier + game.player.commander.magicWell.unlockOnCommanderLevel - 1 >= game.player.commander.level)
                return UpgradeInfo.INSUFFICENT_LEVEL;

            if (!HasEnoughCurrency(game.player.commander.magicWell.price, Currency.Soft))
                return UpgradeInfo.INSUFFICENT_CURRENCY;

            return UpgradeInfo.AVAILABLE;
        }

        /// <summary>
        /// Follows the wall's spend, report, raise and save order, but only the tier and price
        /// change.
        /// </summary>
        public static bool UpgradeMagicWell()
        {
            if (CanUpgradeMagicWell() == UpgradeInfo.AVAILABLE)
            {
                SpendCurency(game.player.commander.magicWell.price, Currency.Soft);
                AnalyticsUtils.SendEconSpendEvent("upgrade", "magic_well", game.player.commander.magicWell.currentTier + 1, Currency.Soft, game.player.commander.magicWell.price);

                game.player.commander.magicWell.currentTier += 1;
                game.player.commander.magicWell.price += game.player.commander.magicWell.priceGainPerLevel;

                UpdateMagicWellContext();
                Save(game.player);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlocking is allowed once the commander reaches the unlock level and only while the well
        /// is still at tier 0.
        /// </summary>
        public static bool CanUnlockMagicWell()
        {
            return game.player.commander.level >= game.player.commander.magicWell.unlockOnCommanderLevel && game.player.commander.magicWell.currentTier == 0;
        }

        /// <summary>
        /// Sets tier 1 with no check and no cost. The rule itself lives in CanUnlockMagicWell.
        /// </summary>
        public static void UnlockMagicWell()
        {
            game.player.commander.magicWell.currentTier = 1;

            UpdateMagicWellContext();
            Save(game.player);
        }

        /// <summary>
        /// For players already at or past the unlock level, grants a tier equal to the level
        /// surplus minus onboardLevelDiff, clamped between 1 and maxLevel. Example: level 20,
        /// unlock 10 and diff 3 give tier 7, while level 11 gives -2, which is clamped to 1. Below
        /// the unlock level nothing changes and nothing is saved.
        /// </summary>
        public static void OnboardMagicWell()
        {
            // Check if player deserved to have the magic well
            if(game.player.commander.level >= game.player.commander.magicWell.unlockOnCommanderLevel)
            {
                game.player.commander.magicWell.currentTier = Mathf.Clamp(game.player.commander.level - game.player.commander.magicWell.unlockOnCommanderLevel - game.player.commander.magicWell.onboardLevelDiff, 1, game.player.commander.magicWell.maxLevel);

                UpdateMagicWellContext();
                Save(game.player);
            }
        }
        #endregion

        #region Context Methods

        /// <summary>
        /// Refreshes every group of UI keys. EarnCurrency calls it after each gain.
        /// </summary>
        public static void UpdateContext()
        {
            UpdateUnitsContext();
            UpdateWallContext();
            UpdateForgeContext();
            UpdateStageContext();
            UpdateLevelContext();
            UpdateBarracksContext();
            UpdateMagicWellContext();
            UpdateCurrencyContext();
        }

        /// <summary>
        /// The current health comes from the caller. The percentage divides by the wall's maximum
        /// as floats, so 150 of 200 gives 0.75 rather than an integer 0.
        /// </summary>
        public static void UpdateHealthContext(int currentHealth)
        {
            uiContext.SetValue("commander.health", currentHealth);
            uiContext.SetValue("commander.healthPercentage", (float)currentHealth / game.player.commander.wall.health);
        }

        /// <summary>
        /// The xp value is the fill fraction of the current level's requirement. It can exceed 1
        /// after GainExperience, until AdvanceLevel runs.
        /// </summary>
        private static void UpdateLevelContext()
        {
            uiContext.SetValue("commander.level", game.player.commander.level);
            uiContext.SetValue("commander.xp", (float)game.player.commander.experience / GetXpRequiredForNextLevel());
        }

        /// <summary>
        /// The level keys are always written; the world keys only when a world exists. Example:
        /// wave 7 gives waveFill 7/21, about 0.333, and a chest wave of 3 gives a position of
        /// -199.93 + 2 × 20.55 = -158.83.
        /// </summary>
        private static void UpdateStageContext()
        {
            uiContext.SetValue("stage.completedLevel", game.player.stageLevel - 1);
            uiContext.SetValue("stage.level", game.player.stageLevel);
            if (game.world != null)
            {
                uiContext.SetValue("stage.goldEarned", game.world.stage.goldEarned);
                uiContext.SetValue("stage.diamondEarned", game.world.stage.diamondEarned);
                uiContext.SetValue("stage.wave", game.world.stage.currentWaveIndex);
                uiContext.SetValue("stage.waveFill", game.world.stage.currentWaveIndex / 21f);
                uiContext.SetValue("stage.chestWavePosition", -199.93f + (((StageUtils.GetChestWave() - 1) * 20.55f)));
            }
        }

        /// <summary>
        /// Publishes both balances, whichever currency just changed.
        /// </summary>
        private static void UpdateCurrencyContext()
        {
            uiContext.SetValue("player.softCurrency", game.player.softCurrency);
            uiContext.SetValue("player.hardCurrency", game.player.hardCurrency);
        }

        /// <summary>
        /// The next* keys preview one more upgrade. The three flags come from separate
        /// CanUpgradeWall calls on the same state, so at most one of the low-level, max-level and
        /// grey-sprite states holds at a time. upgradeButtonStatus is the inverse of the low-level
        /// flag.
        /// </summary>
        private static void UpdateWallContext()
        {
            uiContext.SetValue("wall.currentTier", game.player.commander.wall.currentTier);
            uiContext.SetValue("wall.nextTier", game.player.commander.wall.currentTier + 1);
            uiContext.SetValue("wall.currentHealth", game.player.commander.wall.health);
            uiContext.SetValue("wall.nextHealth", game.player.commander.wall.health + game.player.commander.wall.healthPerLevel);
            uiContext.SetValue("wall.price", game.player.commander.wall.price);
            uiContext.SetValue("wall.reward", "+" + game.player.commander.wall.healthPerLevel);
            uiContext.SetValue("wall.nextUnlockCommanderLevel", game.player.commander.wall.currentTier + 1);

            bool unreachable = CanUpgradeWall() == UpgradeInfo.INSUFFICENT_LEVEL;
            uiContext.SetValue("wall.upgradeButtonStatus", !unreachable);
            uiContext.SetValue("wall.lowLevelButtonStatus", unreachable);

            bool maxLevel = CanUpgradeWall() == UpgradeInfo.MAX_LEVEL;
            uiContext.SetValue("wall.maxLevelButtonStatus", maxLevel);

            bool insufficent = CanUpgradeWall() == UpgradeInfo.INSUFFICENT_CURRENCY;
            uiContext.SetValue("wall.buyButton.image", insufficent ? Resources.Load<Sprite>("Sprites/UI-Button-Grey-L") : Resources.Load<Sprite>("Sprites/UI-Button-Purple-L"));
        }

        /// <summary>
        /// The sprite choice checks only the tier against the commander level. It ignores the cap
        /// and the balance, unlike the wall.
        /// </summary>
        private static void UpdateForgeContext()
        {
            uiContext.SetValue("forge.currentTier", game.player.commander.forge.currentTier);
            uiContext.SetValue("forge.nextTier", game.player.commander.forge.currentTier + 1);
            uiContext.SetValue("forge.currentUnit", game.player.commander.forge.unitPower);
            uiContext.SetValue("forge.nextUnit", game.player.commander.forge.unitPower + game.player.commander.forge.unitPowerGainPerLevel);
            uiContext.SetValue("forge.price", game.player.commander.forge.price);
            uiContext.SetValue("forge.reward", "+" + game.player.commander.forge.unitPowerGainPerLevel);

            bool available = game.player.commander.forge.currentTier < game.player.commander.level;
            uiContext.SetValue("forge.buyButton.image", available ? Resources.Load<Sprite>("Sprites/UI-Button-Purple-L") : Resources.Load<Sprite>("Sprites/UI-Button-Grey-L"));
        }

        /// <summary>
        /// Reads the first unit of each group for price and damage gain, so both groups must be
        /// non-empty. Prices use the same formula as CanUpgradeUnits and UpgradeUnits. The gain is
        /// the first unit's damageGainPerLevel times the group size; for example, 3 per unit over 8
        /// units shows "+24".
        /// </summary>
        private static void UpdateBarracksContext()
        {
            List<UnitData> frontlineUnits = UnitUtils.GetUnits(UnitType.Frontline);
            List<UnitData> backsideUnits = UnitUtils.GetUnits(UnitType.Backside);

        	uiContext.SetValue("barracks.totalDamage", GetTotalArmyDamage().ToString());
            uiContext.SetValue("barracks.frontline.damage", GetUnitsDamage(UnitType.Frontline));
            uiContext.SetValue("barracks.backside.damage", GetUnitsDamage(UnitType.Backside));

            bool unreachable = CanUpgradeUnits(UnitType.Frontline) == UpgradeInfo.INSUFFICENT_LEVEL;
            uiContext.SetValue("barracks.frontline.upgradeButtonStatus", !unreachable);
            uiContext.SetValue("barracks.frontline.lowLevelButtonStatus", unreachable);

            bool insufficent = CanUpgradeUnits(UnitType.Frontline) == UpgradeInfo.INSUFFICENT_CURRENCY;
            uiContext.SetValue("barracks.frontline.buyButton.image", insufficent ? Resources.Load<Sprite>("Sprites/UI-Button-Grey-M") : Resources.Load<Sprite>("Sprites/UI-Button-Green-M"));

            uiContext.SetValue("barracks.frontline.nextUnlockCommanderLevel", game.player.commander.level + 1);


            unreachable = CanUpgradeUnits(UnitType.Backside) == UpgradeInfo.INSUFFICENT_LEVEL;
            uiContext.SetValue("barracks.backside.upgradeButtonStatus", !unreachable);
            uiContext.SetValue("barracks.backside.lowLevelButtonStatus", unreachable);

            insufficent = CanUpgradeUnits(UnitType.Backside) == UpgradeInfo.INSUFFICENT_CURRENCY;
            uiContext.SetValue("barracks.backside.buyButton.image", insufficent ? Resources.Load<Sprite>("Sprites/UI-Button-Grey-M") : Resources.Load<Sprite>("Sprites/UI-Button-Green-M"));

            uiContext.SetValue("barracks.backside.nextUnlockCommanderLevel", game.player.commander.level + 1);


            int frontlineUnitsPrice = CalcUtils.Calculate(game.player.commander.barracks.upgradeCostBase, game.player.commander.barracks.upgradeCostModifiers, frontlineUnits[0].powerLevel) * frontlineUnits.Count ;
            int backsideUnitsPrice = CalcUtils.Calculate(game.player.commander.barracks.upgradeCostBase, game.player.commander.barracks.upgradeCostModifiers, backsideUnits[0].powerLevel) * backsideUnits.Count;
            uiContext.SetValue("barracks.frontline.upgradeCost", frontlineUnitsPrice.ToString());
            uiContext.SetValue("barracks.backside.upgradeCost", backsideUnitsPrice.ToString());

            int frontlineUpgradeReward = frontlineUnits[0].damageGainPerLevel * frontlineUnits.Count;
            int backsideUpgradeReward = backsideUnits[0].damageGainPerLevel * backsideUnits.Count;
            uiContext.SetValue("barracks.frontline.upgradeGain", "+" + frontlineUpgradeReward.ToString());
            uiContext.SetValue("barracks.backside.upgradeGain", "+" + backsideUpgradeReward.ToString());
        }

        private static void UpdateMagicWellContext()
        {
            // The sprites are loaded once per refresh and shared by all the hero rows below.
            Sprite green = Resources.Load<Sprite>("Sprites/UI-Button-Green-M");
            Sprite grey = Resources.Load<Sprite>("Sprites/UI-Button-Grey-M");
            Sprite purple = Resources.Load<Sprite>("Sprites/UI-Button-Purple-L");
            Sprite greyL = Resources.Load<Sprite>("Sprites/UI-Button-Grey-L");

            uiContext.SetValue("magicWell.currentTier", game.player.commander.magicWell.currentTier);
            uiContext.SetValue("magicWell.nextTier", game.player.commander.magicWell.currentTier + 1);
            // unlockedLevel counts levels since the unlock, starting at 1 on the unlock level
            // itself. nextUnlockCommanderLevel is the level the next tier needs, following
            // CanUpgradeMagicWell.
            uiContext.SetValue("magicWell.unlockedLevel", game.player.commander.level - game.player.commander.magicWell.unlockOnCommanderLevel + 1);
            uiContext.SetValue("magicWell.nextUnlockCommanderLevel", game.player.commander.magicWell.currentTier + game.player.commander.magicWell.unlockOnCommanderLevel);
            uiContext.SetValue("magicWell.levelUpInfo", game.player.commander.magicWell.currentTier >= 1);
            uiContext.SetValue("magicWell.price", game.player.commander.magicWell.price);

            bool unreachable = CanUpgradeMagicWell() == UpgradeInfo.INSUFFICENT_LEVEL;
            uiContext.SetValue("magicWell.upgradeButtonStatus", !unreachable);
            uiContext.SetValue("magicWell.lowLevelButtonStatus", unreachable);

            bool insufficent = CanUpgradeMagicWell() == UpgradeInfo.INSUFFICENT_CURRENCY;
            uiContext.SetValue("magicWell.buyButton.image", insufficent ? greyL : purple);

            // Each hero gets a block of keys under its type and 0-based index, and the list of
            // those prefixes is published at the end.
            HeroUnitData[] frontlines = HeroUnitUtils.GetHeroUnitsOfType(HeroUnitType.Frontline);
            HeroUnitData[] backsides = HeroUnitUtils.GetHeroUnitsOfType(HeroUnitType.Backside);
            string[] frontlineCount = new string[frontlines.Length];
            string[] backsideCount = new string[backsides.Length];

            for (int i = 0; i < frontlineCount.Length; i++)
            {
                frontlineCount[i] = "frontline." + i;
                UpgradeInfo upgradable = HeroUnitUtils.CanUpgradeHeroUnit(frontlines[i]);

                uiContext.SetValue("frontline." + i + ".name", frontlines[i].name);
                uiContext.SetValue("frontline." + i + ".level", frontlines[i].level);
                uiContext.SetValue("frontline." + i + ".damage", frontlines[i].Damage);
                uiContext.SetValue("frontline." + i + ".damageupgrade", "+" + frontlines[i].DamageUpgrade);
                uiContext.SetValue("frontline." + i + ".icon", Resources.Load<Sprite>(frontlines[i].icon));
                uiContext.SetValue("frontline." + i + ".price", frontlines[i].UpgradeCost);
                uiContext.SetValue("frontline." + i + ".upgradeimage", upgradable == UpgradeInfo.AVAILABLE ? green : grey);

                // content and lock are opposites driven by NOT_YET_UNLOCKED, while levellock and
                // pricecontainer are opposites driven by INSUFFICENT_LEVEL.
                uiContext.SetValue("frontline." + i + ".content", upgradable != UpgradeInfo.NOT_YET_UNLOCKED);
                uiContext.SetValue("frontline." + i + ".lock", upgradable == UpgradeInfo.NOT_YET_UNLOCKED);
                uiContext.SetValue("frontline." + i + ".levellock", upgradable == UpgradeInfo.INSUFFICENT_LEVEL);
                uiContext.SetValue("frontline." + i + ".unlocklevel", game.player.commander.magicWell.currentTier + 1);
                uiContext.SetValue("frontline." + i + ".pricecontainer", upgradable != UpgradeInfo.INSUFFICENT_LEVEL);
                uiContext.SetValue("frontline." + i + ".unlockinfo", frontlines[i].unlockLevel);

                // The hero object itself is stored as the value of both button keys.
                uiContext.SetValue("frontline." + i + ".infobutton", frontlines[i]);
                uiContext.SetValue("frontline." + i + ".upgradebutton", frontlines[i]);
            }

            // Mirrors the frontline loop for the backside heroes.
            for (int i = 0; i < backsideCount.Length; i++)
            {
                backsideCount[i] = "backside." + i;
                UpgradeInfo upgradable = HeroUnitUtils.CanUpgradeHeroUnit(backsides[i]);

                uiContext.SetValue("backside." + i + ".name", backsides[i].name);
                uiContext.SetValue("backside." + i + ".level", backsides[i].level);
                uiContext.SetValue("backside." + i + ".damage", backsides[i].Damage);
                uiContext.SetValue("backside." + i + ".damageupgrade", "+" + backsides[i].DamageUpgrade);
                uiContext.SetValue("backside." + i + ".icon", Resources.Load<Sprite>(backsides[i].icon));
                uiContext.SetValue("backside." + i + ".price", backsides[i].UpgradeCost);
                uiContext.SetValue("backside." + i + ".upgradeimage", upgradable == UpgradeInfo.AVAILABLE ? green : grey);

                uiContext.SetValue("backside." + i + ".content", upgradable != UpgradeInfo.NOT_YET_UNLOCKED);
                uiContext.SetValue("backside." + i + ".lock", upgradable == UpgradeInfo.NOT_YET_UNLOCKED);
                uiContext.SetValue("backside." + i + ".levellock", upgradable == UpgradeInfo.INSUFFICENT_LEVEL);
                uiContext.SetValue("backside." + i + ".unlocklevel", game.player.commander.magicWell.currentTier + 1);
                uiContext.SetValue("backside." + i + ".pricecontainer", upgradable != UpgradeInfo.INSUFFICENT_LEVEL);
                uiContext.SetValue("backside." + i + ".unlockinfo", backsides[i].unlockLevel);

                uiContext.SetValue("backside." + i + ".infobutton", backsides[i]);
                uiContext.SetValue("backside." + i + ".upgradebutton", backsides[i]);
            }

            // Publishes the row prefixes as one comma-separated string; for example, three heroes
            // give "frontline.0,frontline.1,frontline.2".
            uiContext.SetValue("frontline", string.Join(",", frontlineCount));
            uiContext.SetValue("backside", string.Join(",", backsideCount));
        }

        /// <summary>
        /// Unit slots are 1-based and capped at 20 per group. Only slots up to the group size are
        /// written, each with a visual chosen by the unit's power level, and units beyond 20 get no
        /// slot.
        /// </summary>
        private static void UpdateUnitsContext()
        {
            List<UnitData> frontlineUnits = UnitUtils.GetUnits(UnitType.Frontline);
            List<UnitData> backsideUnits = UnitUtils.GetUnits(UnitType.Backside);

            for (int i = 0; i < 20; i++)
            {
                if (i < frontlineUnits.Count)
                {
                    uiContext.SetValue("frontline.unit." + (i + 1), true);
                    uiContext.SetValue("frontline.unit.icon." + (i + 1), UnitVisualFactory.Instance.GetUnitVisual(frontlineUnits[i].powerLevel).visual);
                }
            }

            for (int i = 0; i < 20; i++)
            {
                if (i < backsideUnits.Count)
                {
                    uiContext.SetValue("backside.unit." + (i + 1), true);
                    uiContext.SetValue("backside.unit.icon." + (i + 1), UnitVisualFactory.Instance.GetUnitVisual(backsideUnits[i].powerLevel).visual);
                }
            }
        }

        /// <summary>
        /// Starts one staggered animation for each unit of the upgraded group, using the visual for
        /// its new power level.
        /// </summary>
        private static void AnimateUnitBonusText(UnitType unitType)
        {
            List<UnitData> units = UnitUtils.GetUnits(unitType);

            var unitName = unitType == UnitType.Frontline ? "frontline" : "backside";

            for (var i = 0; i < units.Count; i++)
            {
                StartUnitBonusAnimation(unitName, i, UnitVisualFactory.Instance.GetUnitVisual(units[i].powerLevel).visual);
            }
        }

        /// <summary>
        /// Unit i runs after 5×i frames, so unit 0 updates without waiting and unit 3 waits 15
        /// frames. Each run sets the animation key to start and then end within the same frame,
        /// writes the slot flag and icon, and plays the upgrade sound once for that unit.
        /// </summary>
        private static void StartUnitBonusAnimation(string unitName, int index, Sprite visual)
        {
            SceneAttachment.AttachCoroutine(PerformAfter(5 * index, () =>
            {
                uiContext.SetValue(unitName + ".unit.icon.animation." + (index + 1), "start");
                uiContext.SetValue(unitName + ".unit.icon.animation." + (index + 1), "end");
                uiContext.SetValue(unitName + ".unit." + (index + 1), true);
                uiContext.SetValue(unitName + ".unit.icon." + (index + 1), visual);
                GameServices.GetAudioService().PlayEffect("spellupgrade", 1f, 1f, false);
            }));
        }

        /// <summary>
        /// Yields null once per frame for the given count and then runs the work. With 0 frames
        /// there is no yield before the work.
        /// </summary>
        private static System.Collections.IEnumerator PerformAfter(int frames, System.Action work)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }

            work();
        }

        #endregion
    }
}
