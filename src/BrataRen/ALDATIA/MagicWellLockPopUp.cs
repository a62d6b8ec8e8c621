/*
 * Popup with a single close button that plays a tap sound and pops it off the menu manager;
 * presenting it completes at once with no transition.
 */
using UnityEngine.UI;
using MenuSystem;

namespace BrataRen.ALDATIA {
	public class MagicWellLockPopUp : Menu {

		// Button field
		public Button CancelButtonStage;

		private void Start () {
			CancelButtonStage.onClick.AddListener(onOkButtonClicked);
		}

		#region ClickBehaviour

		public void onOkButtonClicked () {
			GameServices.GetAudioService().PlayEffect("uitap", 1, 1, false);
			_menuManager.Pop();
		}

		#endregion

		#region MenuInterface

		internal override void Present (System.Action onComplete) {
			onComplete();
		}

		#endregion

	}
}
