/*
 * Entitas system that implements both initialize and reactive hooks. Its trigger fires when the
 * Gold component is added to an entity in the meta context. Its purchase helpers have empty
 * bodies.
 */
using System.Collections.Generic;
using Entitas;
using Newtonsoft.Json;
using BrataRen.Framework.Services.StoreSystem;

namespace BrataRen.ALDATIA {
    public class StoreSystem : IInitializeSystem, IReactiveSystem {
        public TriggerOnEvent trigger { get { return MetaMatcher.Gold.OnEntityAdded(); } }

        #region Methods

        public void Initialize() {

        }

        public void Execute(List<Entity> entities) {
            
        }

        private void BuyItemChest(Entity entity) {

        }

        private void BuyCoinPack(Entity entity) {

        }

        private void BuyGemPack(Entity entity) {

        }

        private void BuyItem(StoreItem item) {

        }

        private void OnItemPurchaseFailure(StoreError storeError) {

        }

        /// <summary>
        /// Has the Func&lt;Product, bool&gt; shape that IStore purchase methods take as
        /// confirmCallback, and it always accepts the product.
        /// </summary>
        private bool OnItemPurchaseSuccess(Product product) {
            
            return true;
        }

        private void ShowNotEnoughGems(int requiredAmount) {

        }
        #endregion
    }
}
