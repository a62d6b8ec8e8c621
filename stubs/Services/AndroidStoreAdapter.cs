// Stand-in for Google Play billing: the products are the store config's defaults, and every purchase comes back unpaid (cancelled) unless a test has allowed the next one.
using System;
using System.Collections;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

namespace BrataRen.Framework.Services.StoreSystem.AndroidStore {
  /// <summary>
  /// Requests go through the store's queue one at a time and are answered on a later frame, as the
  /// billing service would answer. A successful purchase raises OnPurchaseProduct and then hands
  /// the product to the caller's confirm callback.
  /// </summary>
  public class AndroidStoreAdapter : IStore {
    static bool nextPurchasePaid;

    public override event OnPurchaseProductHandler OnPurchaseProduct;

    public AndroidStoreAdapter (Config config) : base(config) {
    }

    /// <summary>
    /// For tests only: the next purchase is paid for; later ones are cancelled again.
    /// </summary>
    public static void AllowNextPurchase () {
      nextPurchasePaid = true;
    }

    IEnumerator OnLaterFrame (Action answer) {
      yield return null;
      answer();
    }

    void Answer (Action answer) {
      SceneAttachment.AttachCoroutine(OnLaterFrame(answer));
    }

    public override void FetchProducts (Action<bool> callback) {
      MakeRequest(new QueryInventory(() => Answer(() => {
        products = config.defaultProducts;
        canMakePurchase = true;
        Debug.Log("[Billing] " + products.Length + " products fetched");
        OnRequestComplete();
        callback(true);
      })));
    }

    /// <summary>
    /// Every product is consumable, so there is nothing to restore.
    /// </summary>
    public override void RestorePurchases (Action<bool, Product[]> callback) {
      Answer(() => callback(true, new Product[0]));
    }

    public override void PurchaseProductWithType (int productType, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback) {
      MakeRequest(new Purchase(() => Answer(() => Buy(GetProductWithType(productType), confirmCallback, failureCallback))));
    }

    public override void PurchaseProductWithID (string productID, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback) {
      MakeRequest(new Purchase(() => Answer(() => Buy(GetProductWithID(productID), confirmCallback, failureCallback))));
    }

    void Buy (Product? product, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback) {
      OnRequestComplete();
      if (!didFetchProducts) {
        failureCallback(StoreError.PRODUCTS_NOT_FETCHED);
      } else if (!product.HasValue) {
        failureCallback(StoreError.PRODUCT_NOT_AVAILABLE);
      } else if (!nextPurchasePaid) {
        Debug.Log("[Billing] purchase of " + product.Value.id + " cancelled: not paid");
        failureCallback(StoreError.PURCHASE_CANCELLED);
      } else {
        nextPurchasePaid = false;
        Debug.Log("[Billing] purchase of " + product.Value.id + " paid");
        if (OnPurchaseProduct != null) {
          OnPurchaseProduct(product.Value);
        }
        confirmCallback(product.Value);
      }
    }
  }
}
