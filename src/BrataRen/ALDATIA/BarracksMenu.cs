/*
 * Barracks menu whose close button and two upgrade buttons are wired in Start. Each upgrade click
 * logs analytics, then asks PlayerUtils whether that unit type can be upgraded. When it can, the
 * menu upgrades, plays a purchase sound and raises the static OnUpgrade event. When currency is
 * short it opens the store, and any other answer does nothing. Closing plays a tap sound and
 * returns to the main menu.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using MenuSystem;
using BrataRen.ALDATIA;

namespace BrataRen.ALDATIA
{
    public class BarracksMenu: Menu {
        public Button BarracksCloseButton;
        /// <summary>
        /// Static, so it is shared by every instance and keeps its subscribers beyond any one menu.
        /// It is raised only after a successful upgrade.
        /// </summary>
        public static event Action OnUpgrade;
        public Button UpgradeFrontlineButton;
        public Button UpgradeBacksideButton;

        void Start () {
            BarracksCloseButton.onClick.AddListener(() => onCloseBarracksMenuButtonClicked());

            UpgradeFrontlineButton.onClick.AddListener(() => OnFrontlineUpgradeClicked());
            UpgradeBacksideButton.onClick.AddListener(() => OnBacksideUpgradeClicked());
            
        }

        public void OnFrontlineUpgradeClicked()
        {
            AnalyticsUtils.SendUIEvent("upgrade", "barracks_menu");

            UpgradeUnits(UnitType.Frontline);
        }

        public void OnBacksideUpgradeClicked()
        {
            AnalyticsUtils.SendUIEvent("upgrade", "barracks_menu");

            UpgradeUnits(UnitType.Backside);
        }

        void UpgradeUnits(UnitType unitType)
        {
            // The upgrade status is checked once. Only the two listed results act; every other
            // value falls through silently.
            switch (PlayerUtils.CanUpgradeUnits(unitType))
            {
                case UpgradeInfo.AVAILABLE:
                    PlayerUtils.UpgradeUnits(unitType);
                    GameServices.GetAudioService().PlayEffect("purchasesuccessful");

                    // With no subscribers the delegate is null, so it is checked before invoking.
                    if (OnUpgrade != null)
                        OnUpgrade();
                    break;
                case UpgradeInfo.INSUFFICENT_CURRENCY:
                    _menuManager.PresentMenu(MenuType.Store);
                    break;
            }
        }

        void onCloseBarracksMenuButtonClicked()
        {
            GameServices.GetAudioService().PlayEffect("uitap");
            AnalyticsUtils.SendUIEvent("close", "barracks_menu");
            _menuManager.PresentMenu(MenuType.Main);
        }

        /// <summary>
        /// Presents with no transition by invoking the callback at once, on the same call.
        /// </summary>
        internal override void Present(Action onComplete)
        {
            onComplete();
        }
    }
}
