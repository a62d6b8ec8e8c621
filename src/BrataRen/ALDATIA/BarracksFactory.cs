/*
 * Builds a new barracks record by parsing the Data/barracks JSON resource and setting its tier to
 * 1. The file is parsed again on every call.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public static class BarracksFactory
    {
        public static BarracksData CreateNew()
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/barracks");
            BarracksData data = JsonConvert.DeserializeObject<BarracksData>(textAsset.text);
            data.currentTier = 1;

            return data;
        }
    }
}
