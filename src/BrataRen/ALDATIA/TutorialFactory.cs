/*
 * Parses tutorial definitions from a JSON text resource. Create reads Data/tutorial, and
 * ReCreateForAbTest reads any Resources path the caller passes, written without a file extension
 * as Resources.Load expects.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public static class TutorialFactory
    {
        public static TutorialData[] Create()
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/tutorial");
            TutorialData[] data = JsonConvert.DeserializeObject<TutorialData[]>(textAsset.text);

            return data;
        }

        public static TutorialData[] ReCreateForAbTest(string path)
        {
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            TutorialData[] data = JsonConvert.DeserializeObject<TutorialData[]>(textAsset.text);

            return data;
        }
    }
}//BrataRen.ALDATIA
