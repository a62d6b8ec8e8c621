/*
 * Listens to the static buy, sell and upgrade events from UnitRow and sends one UI analytics event
 * per accepted click. It subscribes in Awake and unsubscribes in OnDestroy. All three handlers
 * share one timestamp, so the throttle spans them together: a sell right after a buy is dropped
 * too.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA
{
    public class ArmyManager : MonoBehaviour {
        /// <summary>
        /// Time of the last accepted click in seconds; it starts at 0.
        /// </summary>
        float lastClick;

        private void Awake()
        {
            
            UnitRow.OnBuy += OnBuy;
            UnitRow.OnSell += OnSell;
            UnitRow.OnUpgrade += OnUpgrade;
            
        }

        private void OnDestroy()
        {
            UnitRow.OnBuy -= OnBuy;
            UnitRow.OnSell -= OnSell;
            UnitRow.OnUpgrade -= OnUpgrade;
        }




        void OnBuy(string unitId)
        {
            // A click is ignored if any accepted action came less than BUTTON_TIMEOUT seconds ago.
            // Since lastClick starts at 0, clicks in the first BUTTON_TIMEOUT seconds after
            // startup are ignored as well.
            if (lastClick > Time.time - Constants.BUTTON_TIMEOUT)
                return;

            lastClick = Time.time;
            
            AnalyticsUtils.SendUIEvent("buy", "barracks_menu");
        }


        void OnSell(string unitId)
        {
            if (lastClick > Time.time - Constants.BUTTON_TIMEOUT)
                return;

            lastClick = Time.time;
            
            AnalyticsUtils.SendUIEvent("sell", "barracks_menu");
        }


        void OnUpgrade(string unitId)
        {
            if (lastClick > Time.time - Constants.BUTTON_TIMEOUT)
                return;

            lastClick = Time.time;

            AnalyticsUtils.SendUIEvent("upgrade", "forge_menu");
        }
    }
}
