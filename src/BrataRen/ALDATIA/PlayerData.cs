/*
 * Builds the player's state, either new or from a save, and defines the save-file shapes. Both
 * PlayerFactory paths start from the Data/player and Data/commander resources and attach new
 * buildings and tutorials. CreateDefault then adds starting units and zeroed progress.
 * LoadFromSavedData instead parses a PlayerSaveData and copies currencies, levels, building tiers,
 * units, tutorial completion and chests onto that base. The save classes hold only values that
 * change in play; everything else comes from the resources on each load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;


namespace BrataRen.ALDATIA
{
    public static class PlayerFactory
    {
        public static PlayerData CreateDefault()
        {
            // Load the raw data in text format.
            TextAsset playerTextAsset = Resources.Load<TextAsset>("Data/player");
            TextAsset commanderTextAsset = Resources.Load<TextAsset>("Data/commander");

            // Deserialize the raw data into a friendlier format.
            PlayerData player = JsonConvert.DeserializeObject<PlayerData>(playerTextAsset.text);
            CommanderData commander = JsonConvert.DeserializeObject<CommanderData>(commanderTextAsset.text);

            // Initialise some defaults as well as the sub-data objects.
            player.stageLevel = 1;

            player.commander = commander;

            // Units and chests start empty and experience starts at zero, whatever the JSON holds;
            // the starting squad is added below.
            player.commander.units = new List<UnitData>();
            player.commander.experience = 0;

            player.chests=new List<ChestData>();

            Debug.Log("Player JSON: " + playerTextAsset);
            Debug.Log("Commander JSON: " + commanderTextAsset);

            for(int i=0;i<player.commander.experienceModifiers.Length;i++)
            {
                Debug.Log(player.commander.experienceModifiers[i]);
            }

            // All frontline units are added before the backside ones, each at power level 1. With
            // sizes 3 and 2, the list holds five units, frontline first.
            for (int i = 0; i < player.commander.initialFrontlineSize; i++)
            {
                player.commander.units.Add(UnitFactory.CreateBaseUnit(UnitType.Frontline));
            }
            for (int i = 0; i < player.commander.initialBacksideSize; i++)
            {
                player.commander.units.Add(UnitFactory.CreateBaseUnit(UnitType.Backside));
            }

            player.commander.position = new Vector3(0f, -10.5f, 0f);
            player.commander.barracks = BarracksFactory.CreateNew();
            player.commander.forge = ForgeFactory.CreateNew();
            player.commander.wall = WallFactory.CreateNew();
            player.commander.magicWell = MagicWellFactory.CreateNew();

            // Load tutorials
            player.tutorials = TutorialFactory.Create();
            player.didIAP = false;
            player.canSeeAds = false;

            return player;
        }


        public static PlayerData LoadFromSavedData(string json)
        {

            Debug.Log("Loading from save data: " + json);
            // Load the raw data in text format.
            TextAsset playerTextAsset = Resources.Load<TextAsset>("Data/player");
            TextAsset commanderTextAsset = Resources.Load<TextAsset>("Data/commander");

            // Deserialize the raw data into a friendlier format.
            PlayerData player = JsonConvert.DeserializeObject<PlayerData>(playerTextAsset.text);
            CommanderData commander = JsonConvert.DeserializeObject<CommanderData>(commanderTextAsset.text);
            // Static values come from the resources, and only the fields set below are taken from
            // the save.
            PlayerSaveData savedData = JsonConvert.DeserializeObject<PlayerSaveData>(json);

            player.commander = commander;
            player.stageLevel = savedData.stageLevel;
            player.softCurrency = savedData.softCurrency;
            player.hardCurrency = savedData.hardCurrency;
            player.previousStageIndex = savedData.previousStageIndex;
            player.didIAP = savedData.didIAP;
            player.canSeeAds = savedData.canSeeAds;

            player.commander.level = savedData.level;
            player.commander.experience = savedData.experience;
            player.commander.position = new Vector3(0f, -10.5f, 0f);
            // Buildings are created at their starting tier and price, and the saved tiers are
            // written over them below.
            player.commander.barracks = BarracksFactory.CreateNew();
            player.commander.forge = ForgeFactory.CreateNew();
            player.commander.wall = WallFactory.CreateNew();
            player.commander.magicWell = MagicWellFactory.CreateNew();
            player.tutorials = TutorialFactory.Create();

            // Restore save helper stuff.
            player.commander.barracks.currentTier = savedData.barracksTier;
            
            player.commander.forge.currentTier = savedData.forgeTier;
            player.commander.forge.unitPower = savedData.forgeUnitPower;
            // The price is rebuilt from the tier rather than saved. With a base price of 100, a
            // gain of 50 and saved tier 3, the price becomes 100 + 2 * 50 = 200.
            player.commander.forge.price += (savedData.forgeTier - 1) * player.commander.forge.priceGainPerLevel;


            player.commander.wall.currentTier = savedData.wallTier;
            player.commander.wall.health = savedData.wallHealth;
            // Follows the same price rule as the forge, and saved wall health replaces the file
            // value.
            player.commander.wall.price += (savedData.wallTier - 1) * player.commander.wall.priceGainPerLevel;
            

            player.commander.magicWell.currentTier = savedData.magicWellTier;
            // A locked well (tier 0) keeps the tier-1 price, as a new player's does.
            player.commander.magicWell.price += (Mathf.Max(savedData.magicWellTier, 1) - 1) * player.commander.magicWell.priceGainPerLevel;

            player.commander.units = new List<UnitData>();
            player.chests=new List<ChestData>();

            for (int i = 0; i < savedData.units.Length; i++)
            {
                // The saved id is passed as the power level, and CreateUnit sets a unit's id to
                // that power level as text. So a unit saved with id 4 returns at power 4 with id
                // "4", in its saved order.
                UnitData unitData = UnitFactory.CreateUnit(savedData.units[i].type, savedData.units[i].id);
                player.commander.units.Add(unitData);
            }


            for (int i = 0; i < player.tutorials.Length; i++)
            {
                // Completion carries over only when the saved entry at the same position has the
                // same id. A saved list shorter than the file, or a reordered file, leaves those
                // tutorials at their default.
                if (i < savedData.tutorials.Length && player.tutorials[i].id.Equals(savedData.tutorials[i].id))
                {
                    player.tutorials[i].isCompleted = savedData.tutorials[i].isCompleted;
                }
            }

            // A save with no chests array loads as having no chests.
            if (savedData.chests == null) savedData.chests = new ChestSaveData[] { };

            for(int i=0;i<savedData.chests.Length;i++) {
                ChestData toAdd= new ChestData();
                toAdd.softCurrency = savedData.chests[i].softCurrency;
                toAdd.hardCurrency = savedData.chests[i].hardCurrency;
                toAdd.earnedStage = savedData.chests[i].earnedStage;

                player.chests.Add(toAdd);

            }

            return player;
        }

    }

    /// <summary>
    /// The flat form of the player's changing state, as LoadFromSavedData parses it with Json.NET.
    /// </summary>
    public class PlayerSaveData
    {
        public int stageLevel;
        public int softCurrency;
        public int hardCurrency;

        public int previousStageIndex;
        public bool didIAP;
        public bool canSeeAds;
        public DateTime installDate;

        public int level;
        public int experience;

        public int barracksTier;
        public int barracksArmySize;

        public int forgeTier;
        public int forgeUnitPower;

        public int wallTier;
        public int wallHealth;

        public int magicWellTier;

        public UnitSaveData[] units;
        public TutorialSaveData[] tutorials;
        public ChestSaveData[] chests;
    }

    public class TutorialSaveData
    {
        public string id;
        public bool isCompleted;

        public TutorialSaveData(string id, bool isCompleted)
        {
            this.id = id;
            this.isCompleted = isCompleted;
        }
    }

    public class UnitSaveData
    {
        public int id;
        public UnitType type;

        /// <summary>
        /// The public parameterless constructor lets Json.NET create instances before filling their
        /// fields.
        /// </summary>
        public UnitSaveData() { }

        /// <summary>
        /// Arguments come type first, then id, the reverse of the field order.
        /// </summary>
        public UnitSaveData(UnitType type, int id)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ChestSaveData
    {
        public int softCurrency;
        public int hardCurrency;
        public int earnedStage;

        public ChestSaveData() { }

        public ChestSaveData(int softCurrency, int hardCurrency, int earnedStage)
        {
            this.softCurrency = softCurrency;
            this.hardCurrency = hardCurrency;
            this.earnedStage = earnedStage;
        }
    }
}
