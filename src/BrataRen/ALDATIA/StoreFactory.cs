/*
 * Reads the store catalog from the Resources text asset "Data/store" and deserializes its JSON
 * into a StoreItem array. If the asset is missing, jsonData is null and reading .text throws.
 */
using UnityEngine;
using Newtonsoft.Json;
using BrataRen.Framework.Services.StoreSystem;

namespace BrataRen.ALDATIA {
    public static class StoreFactory  {

        public static StoreItem[] LoadAll() {
            var jsonData = Resources.Load<TextAsset>("Data/store");
            var items = JsonConvert.DeserializeObject<StoreItem[]>(jsonData.text);

            return items;
        }
    }
}
