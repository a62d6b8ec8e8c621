/*
 * Shows the stage-failed screen; its home and cancel buttons share one handler that plays the tap
 * sound and returns to the main menu.
 */
using BrataRen.ALDATIA;
using MenuSystem;
using System;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
    public class StageFailedMenu : Menu
    {
        public Button HomeButtonStageFailed;
        public Button CancelButtonStageFailed;

        private void Start()
        {
            HomeButtonStageFailed.onClick.AddListener(this.onHomeButtonClicked);
            CancelButtonStageFailed.onClick.AddListener(this.onHomeButtonClicked);
        }

        public void onHomeButtonClicked()
        {
            GameServices.GetAudioService().PlayEffect("uitap");
            _menuManager.PresentMenu(MenuType.Main);
        }

        internal override void Present(Action onComplete)
        {
            // Calls the completion callback at once, so presenting has no transition of its own.
            onComplete();
        }
    }
}
