/*
 * Builds a new forge record from the Data/forge JSON resource at tier 1, parsing the file again on
 * every call.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public static class ForgeFactory
    {
        public static ForgeData CreateNew()
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/forge");
            ForgeData data = JsonConvert.DeserializeObject<ForgeData>(textAsset.text);
            data.currentTier = 1;

            return data;
        }
    }
}
