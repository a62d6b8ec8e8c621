/*
 * Base class for each screen the menu manager controls. The manager calls Init once, then pairs
 * OnMenuWillAppear with OnMenuDidAppear and OnMenuWillDisappear with OnMenuDidDisappear around
 * each switch, and isAnimating stays true between each Will call and its Did call. Subclasses
 * implement Present and must call its callback when their transition ends. The presentingMenu and
 * presentedMenu links, which the manager sets, decide whether a screen fades and whether it hides
 * when another screen is shown on top.
 */
using BrataRen.ALDATIA;
using BrataRen.Framework.Services;
using BrataRen.Framework.Context;
using UnityEngine;
using UnityEngine.Events;
using System;

namespace MenuSystem
{
    public abstract class Menu : MonoBehaviour
    {
        [SerializeField] private MenuType _type;
        /// <summary>
        /// An overlay leaves the menu beneath it visible and active.
        /// </summary>
        [SerializeField] private bool _isOverlay;

        public MenuType type
        {
            get { return _type; }
        }

        public bool isOverlay
        {
            get { return _isOverlay; }
        }

        public bool isAnimating { get; private set; }

        public Menu presentingMenu { get; internal set; }

        public Menu presentedMenu { get; internal set; }

        public CanvasGroup canvasGroup { get; internal set; }

        protected IMenuManager _menuManager { get; private set; }

        private float transitionDuration { get { return 0.15f; } }

        internal virtual void Init(IMenuManager menuManager)
        {
            _menuManager = menuManager;
            canvasGroup = GetComponent<CanvasGroup>();
        }

        internal virtual void OnMenuWillAppear()
        {
            isAnimating = true;

            // Fades in only when returning from under a non-overlay menu. Alpha starts at 0, waits
            // 0.5 seconds, fades over 0.15 seconds, and input is re-enabled only when the fade
            // ends. On a pop this link is still set, because the manager clears it after the
            // toggle.
            if (canvasGroup != null && presentedMenu != null && !presentedMenu.isOverlay){
                canvasGroup.alpha = 0;
                LeanTween.delayedCall(0.5f,()=>{
                    LeanTween.value(gameObject, Fade, 0f, 1, transitionDuration).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
                        canvasGroup.blocksRaycasts = true;
                    });
                });

            }
            else if (canvasGroup != null){
                // A menu faded out when it was popped shows again at once.
                canvasGroup.alpha = 1;
                canvasGroup.blocksRaycasts = true;
            }


            gameObject.SetActive(true);
        }

        internal virtual void OnMenuWillDisappear()
        {
            isAnimating = true;
            // With an overlay on top, this menu stays visible, active and able to take input.
            if(presentedMenu != null && presentedMenu.isOverlay){
                return;
            }
            if(canvasGroup != null){
                // Input is cut at once, and the object is deactivated only after the 0.01-second
                // fade completes.
                canvasGroup.blocksRaycasts = false;
                LeanTween.value(gameObject, Fade, 1f, 0, 0.01f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
                    gameObject.SetActive(false);
                });
            }
            else{
                gameObject.SetActive(false);
            }
        }

        internal virtual void OnMenuDidAppear()
        {
            isAnimating = false;
        }

        internal virtual void OnMenuDidDisappear()
        {
            isAnimating = false;
        }

        internal abstract void Present(Action onComplete);

        internal virtual bool HandleBackButton()
        {
            // Pops only when no transition is running and this is not the root. Otherwise it
            // returns false.
            if (!isAnimating && _menuManager.rootMenu != this){
                _menuManager.Pop();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tween callback. It is only started after a null check on canvasGroup.
        /// </summary>
        internal void Fade(float value){
            canvasGroup.alpha = value;
        }

    }
}
