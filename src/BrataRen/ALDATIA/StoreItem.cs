using System;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// A store pack from Data/store. IAP packs give diamonds for real money; the others give gold
    /// for price diamonds. priceText is filled from the fetched product.
    /// </summary>
    [Serializable]
    public class StoreItem
    {
        public string id;
        public PackType type;
        public bool isIAP;
        public int price;
        public int gold;
        public int diamonds;
        public string priceText;
    }
}
