/*
 * Offers a retry after a failed stage: OK, cancel and the back button all close this popup and
 * restart play through the main game object.
 */
using BrataRen.ALDATIA;
using MenuSystem;
using System;
using UnityEngine.UI;


namespace BrataRen.ALDATIA
{
    public class TryAgainPopUp : Menu
    {
        public Button OkButtonStage;
        public Button CancelButtonStage;

        private void Start()
        {
            OkButtonStage.onClick.AddListener(this.onOkButtonClicked);
            CancelButtonStage.onClick.AddListener(this.onOkButtonClicked);
        }

        public void onOkButtonClicked()
        {
            GameServices.GetAudioService().PlayEffect("uitap");
            // The popup is popped before play restarts, so it is already closed when the new run
            // begins.
            _menuManager.Pop();
            Main.GetInstance().Play(false);
        }

        internal override bool HandleBackButton()
        {
            // Back restarts the stage, as OK does.
            onOkButtonClicked();
            return true;
        }

        internal override void OnMenuDidDisappear()
        {
            base.OnMenuDidDisappear();
        }

        internal override void Present(Action onComplete)
        {
            onComplete();
        }
    }
}
