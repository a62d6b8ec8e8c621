/*
 * Defines the game's top-level data and its hero units. GameFactory assembles a GameData from the
 * player and hero loaders. HeroUnitData derives damage and upgrade cost from its level through
 * CalcUtils.Calculate. HeroUnitFactory builds heroes from the Data/herounits resource and can
 * overlay saved levels on them.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public static class GameFactory
    {
        public static GameData Create()
        {
            // world is left null by this method.
            GameData game_data = new GameData();

            game_data.player = PlayerUtils.Load();
            game_data.heroUnits = HeroUnitUtils.Load();

            return game_data;
        }
    }

    public class GameData
    {
        public PlayerData player;
        public WorldData world;
        public HeroUnitData[] heroUnits;

    } //GameData


    public class HeroUnitData
    {
        public string id;
        public string name;
        public int initialDamage;
        public Modifier[] damageModifiers;
        public Dictionary<string, int> damageOverrides;
        public int initialUpgradeCost;
        public Modifier[] upgradeCostModifiers;
        /// <summary>
        /// Passed to the calculations as level + 1, so a hero at level 0 is evaluated at 1.
        /// </summary>
        public int level;
        public int unlockLevel;

        public string prefab;
        public string icon;
        public string info;
        public string infoImage;

        public HeroUnitType heroUnitType;
        public HeroType heroType;

        public int Damage
        {
            get
            {
                return CalcUtils.Calculate(initialDamage, damageModifiers, level + 1);
            }
        }

        public int DamageUpgrade
        {
            get
            {
                // Gives the gain from one more level: the value at level + 2 minus the value at
                // level + 1. If Calculate gives 12 and 15 for those, this returns 3.
                return CalcUtils.Calculate(initialDamage, damageModifiers, level + 2) - CalcUtils.Calculate(initialDamage, damageModifiers, level + 1);
            }
        }

        public int UpgradeCost
        {
            get
            {
                return CalcUtils.Calculate(initialUpgradeCost, upgradeCostModifiers, level + 1);
            }
        }
    }

    public static class HeroUnitFactory
    {
        public static HeroUnitData[] CreateDefault()
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/herounits");
            // Each call parses the resource again, so the returned heroes are new objects.
            HeroUnitData[] data = Newtonsoft.Json.JsonConvert.DeserializeObject<HeroUnitData[]>(textAsset.text);

            return data;
        }

        /// <summary>
        /// Static hero data comes from JSON, and only level is taken from the save. A hero missing
        /// from the save keeps its default level; one that appears more than once throws.
        /// </summary>
        public static HeroUnitData[] LoadFromSavedData(string json)
        {
            HeroUnitData[] defaultHeroUnits = HeroUnitFactory.CreateDefault();
            HeroUnitData[] savedHeroUnits = Newtonsoft.Json.JsonConvert.DeserializeObject<HeroUnitData[]>(json);

            for (int i = 0; i < defaultHeroUnits.Length; i++)
            {
                // Heroes are matched by id, and only default heroes are visited, so a saved hero
                // whose id is not among them is dropped.
                HeroUnitData savedHeroUnit = System.Linq.Enumerable.SingleOrDefault(savedHeroUnits, hu => hu.id == defaultHeroUnits[i].id);
                if (savedHeroUnit != null) defaultHeroUnits[i].level = savedHeroUnit.level;
            }

            return defaultHeroUnits;
        }
    }

    /// <summary>
    /// The value type of the heroUsage map that StageFactory creates empty for each stage. Only
    /// level is set by the constructor, and the counters start at 0.
    /// </summary>
    public class HeroUsageData
    {
        public int level;
        public int damage;
        public int hits;
        public int moves;

        public HeroUsageData(int level)
        {
            this.level = level;
        }
    }
}
