/*
 * Store provider that works without a platform store. Products come straight from the config
 * catalog, canMakePurchase is always true, and fetch and restore report success at once. Purchases
 * look up the catalog entry, log its price and call confirmCallback synchronously. None of this
 * goes through IStore's request queue.
 */
using System;
using UnityEngine;

namespace BrataRen.Framework.Services.StoreSystem
{
    internal class MockStoreProvider : IStore
    {
        #region Events

        public override event OnPurchaseProductHandler OnPurchaseProduct;

        #endregion

        #region Properties

        /// <summary>
        /// Reads config.defaultProducts on every access, so didFetchProducts is true as soon as the
        /// catalog is non-null.
        /// </summary>
        public override Product[] products {
            get {
                return this.config.defaultProducts;
            }
        }

        public override bool canMakePurchase {
            get {
                return true;
            }
        }

        #endregion


        public MockStoreProvider(Config config) : base(config) {
        }


        public override void FetchProducts(Action<bool> callback) {
            callback(true);
        }

        public override void RestorePurchases(Action<bool, Product[]> callback) {
            // Reports success with a null product list, so callers must handle null here.
            callback(true, null);
        }


        public override void PurchaseProductWithType(int productType, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback) {
            // If no catalog entry has this type, .Value on the null result throws
            // InvalidOperationException before confirmCallback runs. The confirm result is ignored
            // and failureCallback is not invoked.
            var product = this.config.GetProductWithType(productType).Value;
            Debug.Log("MOCK PurchaseItem (" + productType + ") with price (" + product.priceText + ")");
            confirmCallback(product);
        }

        public override void PurchaseProductWithID(string productID, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback) {
            // Same flow as by type; an unknown id throws at .Value.
            var product = this.config.GetProductWithID(productID).Value;
            Debug.Log("MOCK PurchaseItem (" + productID + ") with price (" + product.priceText + ")");
            confirmCallback(product);
        }
    }
}
