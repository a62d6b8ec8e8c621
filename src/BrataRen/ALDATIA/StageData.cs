/*
 * Builds the stage record for a level from the Data/stage template list. Levels up to
 * Constants.NUMBER_OF_FIXED_STAGES take a template and replace its waves with a fixed wave table
 * chosen by the stored difficulty. Later levels cycle through the templates. Both paths then set
 * the enemy start levels and reset the per-run tracking fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public static class StageFactory
    {
        public static StageData CreateStage(int level)
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/stage");

            StageData stage;
            if (level <= Constants.NUMBER_OF_FIXED_STAGES)
            {
                StageData[] stages = JsonConvert.DeserializeObject<StageData[]>(textAsset.text);
                // Fixed levels index the templates from the first: with three templates, level 4
                // uses (4 - 1) % 3 = 0. Level must be 1 or more, since (0 - 1) % 3 is -1 in C#.
                stage = JsonConvert.DeserializeObject<StageData[]>(textAsset.text)[(level - 1) % stages.Length];

                TextAsset staticStage= null;
                string difficulty = GameServices.GetDB().GetString("difficulty", string.Empty);
                Debug.Log("[StageFactory] Difficulty is: " + difficulty);
                // Difficulty is read on every call. "control" and unlisted values load from
                // Data/FixedStages, while under "easy", level 3 loads
                // Data/FixedStages-easy/stage3.
                switch (difficulty)
                {
                    case "control":
                        staticStage = Resources.Load<TextAsset>("Data/FixedStages/stage" + level);
                        Debug.Log("[EnemyFactory] Loading control group");
                        break;
                    case "easy":
                        staticStage = Resources.Load<TextAsset>("Data/FixedStages-easy/stage" + level);
                        Debug.Log("[EnemyFactory] Loading easy group");
                        break;
                    case "hard":
                        staticStage = Resources.Load<TextAsset>("Data/FixedStages-hard/stage" + level);
                        Debug.Log("[EnemyFactory] Loading hard group");
                        break;
                    default:
                        staticStage = Resources.Load<TextAsset>("Data/FixedStages/stage" + level);
                        Debug.Log("[EnemyFactory] Loading default group");
                        break;
                }

                // The fixed file is a two-dimensional integer array that replaces the template's
                // waves.
                int[,] fixedWaveEnemies = JsonConvert.DeserializeObject<int[,]>(staticStage.text);
                stage.waves = fixedWaveEnemies;
                stage.chestWave = 11;
            }//if
            else
            {
                StageData[] stages = JsonConvert.DeserializeObject<StageData[]>(textAsset.text);
                // Counting restarts after the fixed stages. With N of them and four templates,
                // level N + 5 uses index 4 % 4 = 0, the first template.
                stage = stages[(level - 1 - Constants.NUMBER_OF_FIXED_STAGES) % stages.Length];

            }
            stage.shieldedEnemyStartLevel = Constants.SHIELD_ENEMY_START_LEVEL;
            stage.rangedEnemyStartLevel = Constants.RANGED_ENEMY_START_LEVEL;

            // The file is parsed on each call, so these new collections and the null chest belong
            // to this stage only.
            stage.level = level;
            stage.attackDurations = new List<float>();
            stage.powerUpCounts = new Dictionary<string, int>();
            stage.heroUsage = new Dictionary<string, HeroUsageData>();
            stage.chest = null;

            return stage;
        }//CreateStage

    }//StageFactory_CLASS

    public class FixedStage
    {
        public int[,] fixedStageWaves;
    }
}
