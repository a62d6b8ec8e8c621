/*
 * Builds a new magic well record from the Data/magicwell JSON resource at tier 0, while the other
 * buildings start at tier 1.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public static class MagicWellFactory
    {
        public static MagicWellData CreateNew()
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/magicwell");
            MagicWellData data = JsonConvert.DeserializeObject<MagicWellData>(textAsset.text);
            data.currentTier = 0;

            return data;
        }
    }
}
