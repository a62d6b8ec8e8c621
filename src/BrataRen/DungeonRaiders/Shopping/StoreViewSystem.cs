/*
 * Entitas system for the store view that reacts when Gold is added to a meta entity.
 * OnItemsFetched has the Action<bool> shape that IStore.FetchProducts takes as its callback.
 */
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.Services.StoreSystem;
using Newtonsoft.Json;
using UnityEngine.UI;
using BrataRen.ALDATIA;

namespace BrataRen.DungeonRaiders.Shopping {
    public class StoreViewSystem : IInitializeSystem,IReactiveSystem {
        public TriggerOnEvent trigger { get { return MetaMatcher.Gold.OnEntityAdded(); } }

        #region IReactiveSystem implementation
        public void Initialize() {
        }

        public void Execute (List<Entity> entities) {
        }

        public void OnItemsFetched(bool isSuccessful) {

        }
        #endregion
    }
}
