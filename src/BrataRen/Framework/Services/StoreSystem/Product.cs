/*
 * Value type describing one store product, built either from catalog values or from a Google Play
 * SKU combined with its catalog entry. It orders by the numeric value parsed from priceText.
 */
using System;

namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// Being a struct, copies such as those returned from lookups are independent of the catalog
    /// array.
    /// </summary>
    public struct Product : IComparable {

        /// The product type.
        public int type;
        public string id;

        public int reward;

        /// Product price from store (local).
        public string localPrice;

        /// Product price in USD.
        public float defaultPrice;

        /// Display the price on app (avoid wrong currency: #$,).
        public string priceText;

        public string currencyText;

        public bool isConsumable;

        /// Initializes a new instance of the <see cref="BrataRen.Framework.Services.StoreSystem.Product"/> struct.
        public Product(string id, int type, float defaultPrice, string localPrice, string currencyText, int reward, bool isConsumable) {
            this.id = id;
            this.type = type;
            this.reward = reward;
            // priceText is formatted from defaultPrice with the current culture, e.g. 4.99f gives
            // "4.99" where the decimal separator is a dot.
            this.priceText = defaultPrice.ToString();
            this.localPrice = localPrice;
            this.defaultPrice = defaultPrice;
            this.currencyText = currencyText;
            this.isConsumable = isConsumable;
        }

        /// Initializes a new instance of the <see cref="BrataRen.Framework.Services.StoreSystem.Product"/> struct with Google Play's SKU.
        public Product(Prime31.GoogleSkuInfo androidSKU, Product defaultProduct) {
            // Store-facing fields (id, both price strings, currency) come from the SKU.
            this.id = androidSKU.productId;
            this.priceText = androidSKU.price;
            this.currencyText = androidSKU.priceCurrencyCode;
            this.localPrice = androidSKU.price;
            // Game-facing fields come from the matching catalog entry, which is why the SKU alone
            // is not enough.
            this.type = defaultProduct.type;
            this.reward = defaultProduct.reward;
            this.defaultPrice = defaultProduct.defaultPrice;
            this.isConsumable = defaultProduct.isConsumable;
        }

        /// Comparer by price.
        public int CompareTo(object obj) {
            // A null argument sorts this product after it.
            if (obj == null) return 1;

            // A boxed Product converts to a non-null Product?; any other type falls through to the
            // ArgumentException below.
            var otherProduct = obj as Product?;
            if (otherProduct != null) {
                float thisProductPrice = 0, otherProductPrice = 0;
                // If parsing fails, TryParse leaves the price at 0, so unparsable prices sort as
                // zero. Example: "4.99" against "9.99" gives a negative result, so cheaper
                // products sort first.
                float.TryParse(this.priceText, out thisProductPrice);
                float.TryParse(otherProduct.Value.priceText, out otherProductPrice);
                return thisProductPrice.CompareTo(otherProductPrice);
            }

            throw new ArgumentException("IComparable: Object is not a Product");
        }

        public override string ToString ()
        {
            return string.Format ("[Product] " + id + ", price text: " + priceText);
        }
    }
}
