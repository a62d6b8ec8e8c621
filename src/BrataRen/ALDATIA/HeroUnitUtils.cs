/*
 * Loads and saves hero unit data as JSON under the heroUnits database key and decides from the
 * commander's magic well tier which heroes are unlocked and how far each may be upgraded. The
 * queries read the hero array held in the shared game context. Upgrades and onboarding change that
 * array in place, then save it and refresh the context.
 */
using System;
using System.Linq;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.Database;
using UnityEngine;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public static class HeroUnitUtils 
    {
        private static GameData game 
        {
            get { return (GameData) Context.GetInstance().GetData("game_context", "game_data"); }
        }

        public static HeroUnitData[] Load()
        {
            string heroUnitsJson = GameServices.GetDB().GetString("heroUnits");
            
            // A missing or empty saved string means nothing has been saved yet, so factory
            // defaults are returned without being stored.
            if (string.IsNullOrEmpty (heroUnitsJson)) 
            {
                Debug.Log("Creating default hero units");
                return HeroUnitFactory.CreateDefault();
            } 
            
            return HeroUnitFactory.LoadFromSavedData(heroUnitsJson);
        }

        public static void Save(HeroUnitData[] heroUnits)
        {
            var json = JsonConvert.SerializeObject(heroUnits);
            ((IWDataStore) GameServices.GetDB()).SetString("heroUnits", json, true);
        }

        /// <summary>
        /// The checks run in order, so the first one that fails decides the result. A hero unlocks
        /// at unlockLevel and may reach level currentTier - unlockLevel + 1. For example,
        /// unlockLevel 3 at tier 5 caps the level at 3, and a level-3 hero reports MAX_LEVEL only
        /// when the well is at maxLevel, otherwise INSUFFICENT_LEVEL.
        /// </summary>
        public static UpgradeInfo CanUpgradeHeroUnit(HeroUnitData heroUnitData)
        {
            bool isUnlocked = game.player.commander.magicWell.currentTier >= heroUnitData.unlockLevel;
            
            if(!isUnlocked) return UpgradeInfo.NOT_YET_UNLOCKED;
            if (game.player.commander.magicWell.currentTier == heroUnitData.level + heroUnitData.unlockLevel - 1 &&
                game.player.commander.magicWell.maxLevel == game.player.commander.magicWell.currentTier) return UpgradeInfo.MAX_LEVEL;
            if (heroUnitData.level >= game.player.commander.magicWell.currentTier - heroUnitData.unlockLevel + 1)
                return UpgradeInfo.INSUFFICENT_LEVEL;

            bool hasEnoughCurrency = PlayerUtils.HasEnoughCurrency(heroUnitData.UpgradeCost, Currency.Soft);
            
            if(!hasEnoughCurrency) return UpgradeInfo.INSUFFICENT_CURRENCY;
           
            return UpgradeInfo.AVAILABLE;
        }

        /// <summary>
        /// Does not run CanUpgradeHeroUnit itself. It looks the hero up in the game's array by
        /// heroType, so the stored instance is the one changed and saved. The analytics event
        /// reports the level being reached.
        /// </summary>
        public static void UpgradeHeroUnit(HeroUnitData heroUnitData)
        {
            var heroUnit = GetHeroUnitOfType(heroUnitData.heroType);
            PlayerUtils.SpendCurency(heroUnit.UpgradeCost, Currency.Soft);
            AnalyticsUtils.SendEconSpendEvent("upgrade", heroUnit.id, heroUnit.level + 1, Currency.Soft, heroUnit.UpgradeCost);
            heroUnit.level += 1;
            Save(game.heroUnits);
            PlayerUtils.UpdateContext();
        }

        /// <summary>
        /// Sets each unlocked hero to currentTier - unlockLevel, one below the cap that
        /// CanUpgradeHeroUnit allows; at tier 5, a hero unlocking at 3 gets level 2. Heroes not yet
        /// unlocked keep their level.
        /// </summary>
        public static void OnboardHeroUnits()
        {
            foreach (var heroUnitData in game.heroUnits)
            {
                var level = game.player.commander.magicWell.currentTier - heroUnitData.unlockLevel;
                if (level >= 0)
                    heroUnitData.level = level;
            }
            
            PlayerUtils.UpdateContext();
            Save(game.heroUnits);
        }

        /// <summary>
        /// Returns the first hero whose unlockLevel equals the current tier exactly, meaning one
        /// unlocked at this tier, or null if there is none.
        /// </summary>
        public static HeroUnitData GetUnlockedHero()
        {
            for(int i = 0; i < game.heroUnits.Length; i++)
            {
                if (game.heroUnits[i].unlockLevel == game.player.commander.magicWell.currentTier)
                    return game.heroUnits[i];
            }

            return null;
        }

        public static HeroUnitData[] GetHeroUnits()
        {
            return game.heroUnits;
        }

        public static HeroUnitData[] GetHeroUnitsOfType(HeroUnitType heroUnitType)
        {
            return GetHeroUnits().Where(h => h.heroUnitType == heroUnitType).ToArray();
        }

        public static HeroUnitData[] GetUnlockedHeroUnits()
        {
            return game.heroUnits.Where(h => h.unlockLevel <= game.player.commander.magicWell.currentTier).ToArray();
        }
        
        public static HeroUnitData[] GetUnlockedHeroUnitsOfType(HeroUnitType heroUnitType)
        {
            return GetUnlockedHeroUnits().Where(h => h.heroUnitType == heroUnitType).ToArray();
        }

        /// <summary>
        /// Single throws if no hero, or more than one hero, has this type.
        /// </summary>
        public static HeroUnitData GetHeroUnitOfType(HeroType heroType)
        {
            return game.heroUnits.Single(h => h.heroType == heroType);
        }
    }
}
