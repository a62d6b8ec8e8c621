/*
 * Shows the stage-passed screen; home and cancel both play the tap sound and return to the main
 * menu.
 */
using BrataRen.ALDATIA;
using MenuSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
    public class StagePassedMenu : Menu
    {
        public Button HomeButton;
        public Button CancelButton;

        private void Start()
        {
            HomeButton.onClick.AddListener(this.onHomeButtonClicked);
            CancelButton.onClick.AddListener(this.onHomeButtonClicked);
        }

        public void onHomeButtonClicked()
        {
            GameServices.GetAudioService().PlayEffect("uitap");
            _menuManager.PresentMenu(MenuType.Main);
        }

        internal override void OnMenuWillAppear()
        {
            base.OnMenuWillAppear();

            // Plays on every appearance, not only the first, because it sits in the will-appear
            // hook rather than in Start.
            GameServices.GetAudioService().PlayEffect("levelwon");
        }

        internal override void Present(Action onComplete)
        {
            onComplete();
        }
    }
}
