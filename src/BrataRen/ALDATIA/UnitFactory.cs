/*
 * Creates unit records from the Data/unit JSON resource, parsed anew on every call. The id is
 * always the power level as text.
 */
using UnityEngine;
using Newtonsoft.Json;


namespace BrataRen.ALDATIA
{
    public static class UnitFactory
    {
        public static UnitData CreateBaseUnit(UnitType unitType)
        {
            TextAsset unitTextAsset = Resources.Load<TextAsset>("Data/unit");

            UnitData unitData= JsonConvert.DeserializeObject<UnitData>(unitTextAsset.text);
            unitData.powerLevel = 1;
            unitData.type = unitType;
            unitData.id = unitData.powerLevel.ToString();

            return unitData;
        }

        public static UnitData CreateUnit(UnitType unitType, int powerLevel)
        {
            UnitData unitData = CreateBaseUnit(unitType);
            unitData.powerLevel = powerLevel;
            unitData.id = unitData.powerLevel.ToString();
            // Damage grows linearly: with base 10, a gain of 3 and power level 4, damage is 10 + 3
            // * 3 = 19, and power level 1 keeps the base.
            unitData.damage += unitData.damageGainPerLevel * (powerLevel - 1);

            return unitData;
        }


    }
}
