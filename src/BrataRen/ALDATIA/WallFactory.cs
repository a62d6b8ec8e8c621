/*
 * Builds a new wall record from the Data/wall JSON resource at tier 1, parsing the file again on
 * each call.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public static class WallFactory
    {
        public static WallData CreateNew()
        { 
            TextAsset textAsset = Resources.Load<TextAsset>("Data/wall");
            WallData data = JsonConvert.DeserializeObject<WallData>(textAsset.text);
            data.currentTier = 1;

            return data;
        }
    }
}
