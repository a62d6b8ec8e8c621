/*
 * Popup with two buttons: OK closes it and opens the store, sending UI and store-funnel analytics,
 * and Cancel just closes it; both play a tap sound.
 */
using UnityEngine.UI;
using MenuSystem;

namespace BrataRen.ALDATIA {
	public class InGamePurchaseErrorSuccessPopUp : Menu {

		// Button field
		public Button OkButtonStage;
		public Button CancelButtonStage;

		private void Start () {
			OkButtonStage.onClick.AddListener(onOkButtonClicked);
			CancelButtonStage.onClick.AddListener(onCloseButtonClicked);
		}

		#region ClickBehaviour

		public void onOkButtonClicked () {
			GameServices.GetAudioService().PlayEffect("uitap", 1, 1, false);
			// Popping first removes this popup before the store is presented.
			_menuManager.Pop();
			_menuManager.PresentMenu(MenuType.Store);
			AnalyticsUtils.SendUIEvent("store", "ingame_menu");
			AnalyticsUtils.SendStoreFunnelEvent("store_open", "ingame_menu");
		}

		public void onCloseButtonClicked () {
			GameServices.GetAudioService().PlayEffect("uitap", 1, 1, false);
			_menuManager.Pop();
		}

		#endregion

		#region MenuInterface

		/// <summary>
		/// Presents without any transition by completing at once.
		/// </summary>
		internal override void Present (System.Action onComplete) {
			onComplete();
		}

		#endregion

	}
}
