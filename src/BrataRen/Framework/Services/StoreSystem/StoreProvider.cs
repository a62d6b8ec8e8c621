/*
 * Declares a purchase callback taking a Product, and the store's error kinds.
 */
namespace BrataRen.Framework.Services.StoreSystem {
  public delegate void OnPurchaseProductHandler(Product product);


  public enum StoreError {
    PRODUCTS_NOT_FETCHED,
    PRODUCT_NOT_AVAILABLE,
    PURCHASE_CANCELLED,
    ALREADY_OWNED,
    STORE_ERROR
  }
}
