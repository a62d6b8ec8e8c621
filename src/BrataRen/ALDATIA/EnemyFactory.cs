/*
 * Turns enemy definitions from a JSON text resource into stats for a given stage. LoadAll chooses
 * the resource by the stored "difficulty" setting and parses it once into a cached array.
 * GetEnemiesByTypeMap indexes that array by type. CreateForStage looks up a type and sets its
 * health, currency reward and experience reward for the stage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{

    public static class EnemyFactory
    { 
        /// <summary>
        /// Filled on the first LoadAll call only, so a later change to the difficulty setting does
        /// not reload it.
        /// </summary>
        private static EnemyData[] enemies;
        private static Dictionary<string,EnemyData> enemiesByType;

        public static EnemyData CreateForStage(int stageLevel, string type)
        {
            EnemyData toReturn=GetEnemiesByTypeMap()[type];

            // Overrides are keyed by the stage as decimal text, so stage 7 looks up "7". A match
            // sets health directly instead of through the modifiers.
            if(toReturn.healthOverrides.ContainsKey(""+stageLevel))
            {
                toReturn.health = toReturn.healthOverrides[""+stageLevel];
            }
            else {
                toReturn.health = CalcUtils.Calculate(toReturn.health, toReturn.healthModifiers, stageLevel);
            }

            toReturn.currencyReward = CalcUtils.Calculate(toReturn.currencyReward, toReturn.currencyModifiers, stageLevel);
            // The result is xpReward times xpMultiplier to the power stageLevel - 1, rounded: 10
            // and 1.2 at stage 3 give 14.4, so 14.
            toReturn.xpReward = Mathf.RoundToInt(toReturn.xpReward * Mathf.Pow(toReturn.xpMultiplier, stageLevel - 1));

            return toReturn;
        }

        public static EnemyData[] LoadAll()
        {
            if (enemies == null )
            {
                TextAsset textAsset =null;
                string difficulty=GameServices.GetDB().GetString("difficulty", string.Empty);
                Debug.Log("[EnemyFactory] Difficulty is: " + difficulty);
                // "control" and any other unlisted or empty value both load Data/enemies.
                switch (difficulty)
                {
                    case "control":
                        textAsset = Resources.Load<TextAsset>("Data/enemies");
                        Debug.Log("[EnemyFactory] Loading control group");
                        break;
                    case "easy":
                        textAsset = Resources.Load<TextAsset>("Data/enemies-easy");
                        Debug.Log("[EnemyFactory] Loading easy group");
                        break;
                    case "hard":
                        textAsset = Resources.Load<TextAsset>("Data/enemies-hard");
                        Debug.Log("[EnemyFactory] Loading hard group");
                        break;
                    default:
                        textAsset = Resources.Load<TextAsset>("Data/enemies");
                        Debug.Log("[EnemyFactory] Loading default group");
                        break;
                }
                enemies = JsonConvert.DeserializeObject<EnemyData[]>(textAsset.text);
                foreach (EnemyData ed in enemies)
                {
                    // Health modifiers are sorted by ascending fromLevel once, at load. Currency
                    // modifiers keep their file order.
                    Array.Sort(ed.healthModifiers, delegate (Modifier x, Modifier y) {
                        return x.fromLevel.CompareTo(y.fromLevel);
                    });
                }
            }
            return enemies;

        }

        public static Dictionary<string, EnemyData> GetEnemiesByTypeMap()
        {
            if (enemiesByType == null)
                enemiesByType = LoadAll().ToDictionary(e => e.type, e => e);
            return enemiesByType;
        }
    }
}
