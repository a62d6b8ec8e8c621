/*
 * Magic well screen: the close button returns to the main menu and the upgrade button tries to
 * upgrade the well. A successful upgrade plays a sound, may show the newly unlocked hero, raises
 * OnUpgrade for subscribed hero rows, and refreshes the player context.
 */
using BrataRen.ALDATIA;
using MenuSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MagicWellMenu : Menu {

	public Button closeButton, upgradeButton;

	public static event Action OnUpgrade;

	private void Start () {
		closeButton.onClick.AddListener(OnCloseButtonClicked);
		upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
	}

	private void OnUpgradeButtonClicked () {
		AnalyticsUtils.SendUIEvent("upgrade", "magic_well");
		Upgrade();
	}

	private void OnCloseButtonClicked () {
		GameServices.GetAudioService().PlayEffect("uitap", 1, 1, false);
		AnalyticsUtils.SendUIEvent("close", "magic_well");
		_menuManager.PresentMenu(MenuType.Main);
	}

	public void Upgrade () {
		if (!PlayerUtils.UpgradeMagicWell()) {
			GameServices.GetAudioService().PlayEffect("purchasefailed", 1, 1, false);
			// On failure the reason is queried; only a currency shortage opens the store.
			UpgradeInfo couldUpgrade = PlayerUtils.CanUpgradeMagicWell();
			if (couldUpgrade == UpgradeInfo.INSUFFICENT_CURRENCY) {
				_menuManager.PresentMenu(MenuType.Store);
			}
		} else {
			GameServices.GetAudioService().PlayEffect("purchasesuccessful", 1, 1, false);
			if (MainMenu.tutorialController == null || MainMenu.tutorialController != null && !MainMenu.tutorialController.isRunning) {
				HeroUnitData newHeroUnit = HeroUnitUtils.GetUnlockedHero();
				if (newHeroUnit != null) {
					HeroInfoPopup.Instance.OpenPopup(
						newHeroUnit.name,
						newHeroUnit.info,
						newHeroUnit.infoImage);
				}
			}

			// Null when no row is subscribed, so the event is raised only if one is.
			if (OnUpgrade != null) {
				OnUpgrade();
			}
			PlayerUtils.UpdateContext();
		}
	}

	#region MenuInterface

	internal override void Present (Action onComplete) {
		onComplete();
	}

	#endregion

}
