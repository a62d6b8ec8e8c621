using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// The player's profile: stage progress, purse, commander and chests. Only softCurrency and
    /// hardCurrency come from Data/player; the rest is set by PlayerFactory.
    /// </summary>
    public class PlayerData
    {
        public int stageLevel;
        public int softCurrency;
        public int hardCurrency;
        public int previousStageIndex;
        public bool didIAP;
        public bool canSeeAds;

        public CommanderData commander;
        public List<ChestData> chests;
        public TutorialData[] tutorials;
    }

    /// <summary>
    /// The commander: level and experience, the army and the buildings. Read from Data/commander.
    /// </summary>
    public class CommanderData
    {
        public int level;
        public int experience;
        public int experienceBase;
        public Modifier[] experienceModifiers;
        public int initialFrontlineSize;
        public int initialBacksideSize;

        public List<UnitData> units;
        public Vector3 position;

        public BarracksData barracks;
        public ForgeData forge;
        public WallData wall;
        public MagicWellData magicWell;
    }
}
