using BrataRen.ALDATIA;
using MenuSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrade menu for the wall. The wall.* values of the "ui" context are shown by bindings.
/// </summary>
public class WallMenu : Menu {

	public Button closeButton, upgradeButton;

	private void Start () {
		closeButton.onClick.AddListener(OnCloseButtonClicked);
		upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
	}

	/// <summary>
	/// Only a gold shortage opens the store; other reasons just play the sound.
	/// </summary>
	private void OnUpgradeButtonClicked () {
		AnalyticsUtils.SendUIEvent("upgrade", "wall_menu");
		if (PlayerUtils.UpgradeWall()) {
			GameServices.GetAudioService().PlayEffect("purchasesuccessful", 1, 1, false);
		} else {
			GameServices.GetAudioService().PlayEffect("purchasefailed", 1, 1, false);
			if (PlayerUtils.CanUpgradeWall() == UpgradeInfo.INSUFFICENT_CURRENCY) {
				_menuManager.PresentMenu(MenuType.Store);
			}
		}
	}

	private void OnCloseButtonClicked () {
		GameServices.GetAudioService().PlayEffect("uitap", 1, 1, false);
		AnalyticsUtils.SendUIEvent("close", "wall_menu");
		_menuManager.PresentMenu(MenuType.Main);
	}

	#region MenuInterface

	internal override void Present (Action onComplete) {
		onComplete();
	}

	/// <summary>
	/// The wall texts' bindings wake with the menu, so the values are written once it is active.
	/// </summary>
	internal override void OnMenuWillAppear () {
		base.OnMenuWillAppear();
		PlayerUtils.UpdateContext();
	}

	#endregion

}
