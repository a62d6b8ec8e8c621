/*
 * Converts a player's saved army to the newer unit format while keeping its strength relative to
 * enemies. The old units' total damage is scaled by the ratio of enemy health on the player's
 * stage under the newer and the older enemy data. An army sized from the player's experience then
 * gets front and back power levels until its damage reaches that target. The older enemy data
 * comes from a bundled resource and the newer from EnemyFactory.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public static class MigrationUtils 
    {
        public static UnitSaveData[] From160To170(PlayerSaveData playerData160)
        {
            var stage = StageFactory.CreateStage(playerData160.stageLevel);
            var enemyDataFor160 = Load160Enemies();
            var enemyData = EnemyFactory.LoadAll();
            var epFor160 = 0;
            var epFor170 = 0;
            var alp = 0;

            for(int i = 0; i < playerData160.units.Length; i++)
            {
                alp += UnitFactory.CreateUnit(playerData160.units[i].type, playerData160.units[i].id).damage;
            }

            // Stages above the fixed count are generated, so enemy health is summed per wave using
            // the midpoint of each type's count range. RoundToInt rounds halves to even, so min 3
            // and max 6 count as 4.
            if (stage.level > Constants.NUMBER_OF_FIXED_STAGES)
            {
                for (int i = 1; i <= stage.waveCount; i++)
                {
                    var type = GetEnemyTypeForStage(stage, i);

                    if (type != null)
                    {
                        var count = stage.enemyCounts[type];

                        epFor160 += GetHealthForEnemy(enemyDataFor160, type, playerData160.stageLevel) * Mathf.RoundToInt((count.min + count.max) * 0.5f);
                        epFor170 += GetHealthForEnemy(enemyData, type, playerData160.stageLevel) * Mathf.RoundToInt((count.min + count.max) * 0.5f);
                    }
                }
            }
            else
            {
                // Fixed stages list enemies in a grid where codes 1, 2 and 3 stand for standard,
                // strong and superstrong; any other code adds no health.
                for (int i = 0; i < stage.waves.GetLength(0); i++)
                {
                    for (int j = 0; j < stage.waves.GetLength(1); j++)
                    {
                        switch (stage.waves[i, j])
                        {
                            case 1: 
                                epFor160 += GetHealthForEnemy(enemyDataFor160, "standard", playerData160.stageLevel);
                                epFor170 += GetHealthForEnemy(enemyData, "standard", playerData160.stageLevel);
                                break;
                            case 2:
                                epFor160 += GetHealthForEnemy(enemyDataFor160, "strong", playerData160.stageLevel);
                                epFor170 += GetHealthForEnemy(enemyData, "strong", playerData160.stageLevel);
                                break;
                            case 3:
                                epFor160 += GetHealthForEnemy(enemyDataFor160, "superstrong", playerData160.stageLevel);
                                epFor170 += GetHealthForEnemy(enemyData, "superstrong", playerData160.stageLevel);
                                break;
                        }
                    }
                }
            }

            // Scales the old damage by the health ratio: damage 200 with enemy health 1000 before
            // and 1500 after gives a target of 300.
            var alp170 = ((float)alp / epFor160) * epFor170;
            var armySizeFor160 = GetMaxArmySize(playerData160.experience);
            // An odd-sized army puts the extra unit in front: size 5 gives 3 frontline and 2
            // backside.
            var frontlineSize = Mathf.CeilToInt(armySizeFor160 * 0.5f);
            var backsideSize = armySizeFor160 - frontlineSize;
            var baseUnit = UnitFactory.CreateBaseUnit(UnitType.Frontline);

            var startFrontPower = 1;
            var startBackPower = 1;
            var shouldLoop = true;
            int numLoops = 0;

            // Raises front and back power in turn until the army's damage reaches the target,
            // counting each unit as the frontline base damage plus its power minus one. With base
            // 10, 3 front, 2 back and a target of 52, the start total is 50, and raising front
            // power to 2 gives 53, so back power stays at 1. The loop stops after 10000 rounds
            // regardless.
            while (shouldLoop)
            {
                if (((startFrontPower - 1) + baseUnit.damage) * frontlineSize +
                    ((startBackPower - 1) + baseUnit.damage) * backsideSize >= alp170) break;
                startFrontPower++;
                if (((startFrontPower - 1) + baseUnit.damage) * frontlineSize +
                    ((startBackPower - 1) + baseUnit.damage) * backsideSize >= alp170) break;
                startBackPower++;
                numLoops++;
                if (numLoops > 10000) shouldLoop = false;
            }
            
            var units170 = new List<UnitData>();

            for (int i = 0; i < frontlineSize; i++)
            {
                units170.Add(UnitFactory.CreateUnit(UnitType.Frontline, startFrontPower));
            }

            for (int i = 0; i < backsideSize; i++)
            {
                units170.Add(UnitFactory.CreateUnit(UnitType.Backside, startBackPower));
            }
            
            Debug.Log("ALP 160: " + alp + "\nALP 170: " + alp170 + "\nEP 160: " + epFor160 + "\nEP 170: " + epFor170);
            Debug.Log("Frontline: " + frontlineSize + "\nBackside: " + backsideSize);

            var units = new List<UnitSaveData>();

            for (int i = 0; i < units170.Count; i++)
            {
                units.Add(new UnitSaveData(units170[i].type, units170[i].powerLevel));
            }

            return units.ToArray();
        }

        /// <summary>
        /// Sorts each enemy's health modifiers by fromLevel because Calculate measures level gaps
        /// between consecutive modifiers.
        /// </summary>
        private static EnemyData[] Load160Enemies() 
        {
            var enemies = Resources.Load<TextAsset> ("Data/Migration/enemies");
            var enemyData = JsonConvert.DeserializeObject<EnemyData[]>(enemies.text);

            foreach (EnemyData data in enemyData) 
            {
                Array.Sort(data.healthModifiers, (x, y) => x.fromLevel.CompareTo(y.fromLevel));
            }

            return enemyData;
        }

        /// <summary>
        /// A wave just before a superstrong wave returns null and the caller skips it. Otherwise
        /// superstrong takes precedence over strong, and every other wave is standard.
        /// </summary>
        private static string GetEnemyTypeForStage(StageData stage, int wave) 
        {
            bool isBoss = stage.superStrongEnemySpawnWaves
                .Select(i => i - 1)
                .Contains(wave);

            if (isBoss)
                return null;
            else if (stage.superStrongEnemySpawnWaves.Contains(wave))
                return "superstrong";
            else if (stage.strongEnemySpawnWaves.Contains(wave))
                return "strong";
            else
                return "standard";
        }

        /// <summary>
        /// A health override keyed by the stage level as a string takes precedence over the
        /// modifier formula. ToDictionary throws if two enemies share a type.
        /// </summary>
        private static int GetHealthForEnemy(EnemyData[] enemies, string type, int stageLevel) 
        {
            EnemyData enemy = GetEnemiesByTypeMap(enemies) [type];

            if (enemy.healthOverrides.ContainsKey(stageLevel.ToString()))
                enemy.health = enemy.healthOverrides[stageLevel.ToString()];
            else
                enemy.health = CalcUtils.Calculate(enemy.health, enemy.healthModifiers, stageLevel);

            return enemy.health;
        }

        private static Dictionary<string, EnemyData> GetEnemiesByTypeMap(EnemyData[] enemyData) 
        {
            return enemyData.ToDictionary (e => e.type, e => e);
        }

        /// <summary>
        /// Adds up the per-slot costs for slots 1 through upperLimit, giving the cumulative
        /// experience needed to unlock that many slots.
        /// </summary>
        private static int GetUnlockXP(int upperLimit, int baseValue, Modifier[] modifiers) 
        {
            int xp = 0;

            for (int i = 1; i <= upperLimit; i++) 
            {
                xp += CalcUtils.Calculate(baseValue, modifiers, i);
            }

            return xp;
        }

        private static int GetMaxArmySize(int xp)
        {
            int i = 0;
            var barracks = BarracksFactory.CreateNew();
            var commanderData = PlayerFactory.CreateDefault().commander;

            while (i < barracks.maxUnits && GetUnlockXP(i + 1, barracks.unlockXPBase, barracks.unlockXPModifiers) < xp) i++;

            // i counts the barracks slots whose cumulative unlock cost is below xp, capped at
            // maxUnits. If slot costs were 100 and 150, xp 200 stops at one slot because two slots
            // total 250. The default commander's starting front and back sizes are added on top.
            return i + commanderData.initialFrontlineSize + commanderData.initialBacksideSize;
        }
    }
}
