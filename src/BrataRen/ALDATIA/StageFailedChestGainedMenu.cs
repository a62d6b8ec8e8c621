/*
 * Shows the stage-failed screen for the case where a chest was gained; both buttons lead back to
 * the main menu, and each appearance asks the chest service to recheck chest state.
 */
using BrataRen.ALDATIA;
using MenuSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
    public class StageFailedChestGainedMenu : Menu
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
            // Unlike the plain stage-failed screen, leaving this one also passes the tutorial a
            // trigger named stage_failed.
            TutorialController.context.AddTrigger("stage_failed");
        }

        internal override void Present(Action onComplete)
        {
            onComplete();
        }

        internal override void OnMenuWillAppear()
        {
            base.OnMenuWillAppear();
            GameServices.GetChestService().CheckChestState();
        }
    }
}
