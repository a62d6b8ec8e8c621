/*
 * Upgrades one hero unit from a magic well row when its button is clicked. The click listener is
 * added on enable, on Start and whenever MagicWellMenu raises OnUpgrade, each time only if isSet
 * is clear and heroUnitData has been assigned; disabling removes all listeners and clears isSet.
 * Upgrade asks HeroUnitUtils whether the upgrade can go ahead, plays success or failure audio, and
 * refreshes the player context whatever the result.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA {
	public class HeroUnitUpgradeButton : MonoBehaviour {
		[HideInInspector]
		public HeroUnitData heroUnitData;
		private Button button;
		private bool isSet;
		private void Awake () {
			button = GetComponent<Button>();
			MagicWellMenu.OnUpgrade += OnUpgradeMagicWell;
		}

		void OnEnable () {
			if (!isSet && heroUnitData != null) {
				button.onClick.AddListener(Upgrade);
				isSet = true;
			}
		}

		/// <summary>
		/// The rows wake with the magic well menu, before their hero reaches them through the
		/// context, so the first start wires the button as an upgrade would.
		/// </summary>
		void Start () {
			OnUpgradeMagicWell();
		}

		void OnDisable () {
			button.onClick.RemoveAllListeners();
			isSet = false;
		}

		void OnDestroy () {
			button.onClick.RemoveAllListeners();
			MagicWellMenu.OnUpgrade -= OnUpgradeMagicWell;
		}

		void OnUpgradeMagicWell () {
			PlayerUtils.UpdateContext();
			if (!isSet && heroUnitData != null) {
				button.onClick.AddListener(Upgrade);
				isSet = true;
			}
		}

		void Upgrade () {
			// Available upgrades are applied; too little currency opens the store, too low a level
			// shows a popup that returns to the magic well, and other results do nothing beyond
			// the final refresh.
			switch (HeroUnitUtils.CanUpgradeHeroUnit(heroUnitData)) {
				case UpgradeInfo.AVAILABLE:
					HeroUnitUtils.UpgradeHeroUnit(heroUnitData);
					GameServices.GetAudioService().PlayEffect("purchasesuccessful", 1, 1, false);
					AnalyticsUtils.SendUIEvent("buy", "magic_well");
					break;
				case UpgradeInfo.INSUFFICENT_CURRENCY:
					GameServices.GetAudioService().PlayEffect("purchasefailed", 1, 1, false);
					// The store opens only when no tutorial controller exists or it is not
					// running.
					if (MainMenu.tutorialController == null || MainMenu.tutorialController != null && !MainMenu.tutorialController.isRunning) {
						Main.GetInstance().menuManager.PresentMenu(MenuSystem.MenuType.Store);
					}
					break;
				case UpgradeInfo.INSUFFICENT_LEVEL:
					GameServices.GetAudioService().PlayEffect("purchasefailed", 1, 1, false);
					if (MainMenu.tutorialController == null || MainMenu.tutorialController != null && !MainMenu.tutorialController.isRunning) {
						Pools.sharedInstance.ui.CreateEntity().ReplaceGenericPopup(
							"Low Level!",                                                                               // header
							"You need to level up your academy first",                                                  // body
							"OK", "OK",    // buttons text
							MenuSystem.MenuType.MagicWell, null, null                                                   // buttons action
						);
					}
					break;
				default:
					break;
			}
			PlayerUtils.UpdateContext();
		}

	}
}
