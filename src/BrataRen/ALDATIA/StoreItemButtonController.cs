using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// A store pack button: shows what the pack gives and its price, and reports clicks.
    /// </summary>
    public class StoreItemButtonController : MonoBehaviour
    {
        public Text amountText;
        public Text priceText;
        public Button button;

        /// <summary>
        /// IAP packs show their diamonds and the store's price text; gold packs show their gold
        /// and the diamond price.
        /// </summary>
        public void Initialize(StoreItem item, Action<StoreItem> onClick, int index)
        {
            amountText.text = item.isIAP ? item.diamonds.ToString() : item.gold.ToString();
            priceText.text = item.isIAP ? item.priceText : item.price.ToString();
            button.onClick.AddListener(() => onClick(item));
        }
    }
}
