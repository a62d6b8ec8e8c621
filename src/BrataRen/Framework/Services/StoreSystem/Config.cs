/*
 * Base store configuration. Subclasses supply the Google Play key and the default product catalog.
 * Internal helpers look up catalog entries by id or type and list all ids, and a static helper
 * keeps a first-purchase flag in the GameServices database.
 */
using System;
using System.Linq;
using BrataRen.Framework.Services.Database;


namespace BrataRen.Framework.Services.StoreSystem
{
    public abstract class Config
    {
        #region Abstract Methods

        public abstract string GOOGLE_STOREKEY { get; }

        public abstract Product[] defaultProducts { get; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns the first catalog entry whose id matches, in array order, or null when none
        /// matches. A subclass that builds a new array on each get, as StoreConfig does, is rebuilt
        /// on every call.
        /// </summary>
        internal Product? GetProductWithID (string id) {
            var products = defaultProducts.Where(pd => pd.id == id);
            if (products.Count () > 0) {
                return products.First ();
            } else {
                return null;
            }
        }

        /// <summary>
        /// Same lookup as by id but on type; with several products sharing a type, as in
        /// StoreConfig where all three are type 1, the first one wins.
        /// </summary>
        internal Product? GetProductWithType (int type) {
            var products = defaultProducts.Where(pd => pd.type == type);
            if (products.Count () > 0) {
                return products.First ();
            } else {
                return null;
            }
        }

        internal string[] GetProductIDs () {
            return defaultProducts.Select (p => p.id).ToArray ();
        }

        #endregion

        /// <summary>
        /// Returns true only on the first call ever, because the stored flag is then set true and
        /// persists in the database; every later call returns false.
        /// </summary>
        internal static bool CheckAndFireFirstPurchase() {
            bool isFirst = GameServices.GetDB().GetBool(IS_FIRST_PURCHASE_KEY, false);
            if(isFirst == false) {
                GameServices.GetDB().SetBool(IS_FIRST_PURCHASE_KEY, true);
                return true;
            }

            return false;
        }

        private const string IS_FIRST_PURCHASE_KEY = "purchase_is_first_purchase";
    }
}
