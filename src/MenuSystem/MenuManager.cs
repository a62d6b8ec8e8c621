/*
 * Keeps the menu history as a chain of presentingMenu and presentedMenu links between the Menu
 * children found at Awake, with activeMenu at the head. PresentMenu links the new menu on top and
 * defers the visible switch by one frame. Pop unlinks the head and switches back at once.
 * ToggleMenus runs the will-disappear and will-appear hooks, then runs the did hooks either
 * immediately or when the new menu's Present completes. Back presses go to the active menu except
 * while a presentation is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

namespace MenuSystem
{
    public class MenuManager : MonoBehaviour, IMenuManager
    {
        [SerializeField] private Menu _rootMenu;

        /// <summary>
        /// Holds one menu per type. Dictionary.Add throws on a second menu with the same type.
        /// </summary>
        private Dictionary<MenuType, Menu> _menus = new Dictionary<MenuType, Menu>();

        public Menu rootMenu
        {
            get{ return _rootMenu; }
            private set { _rootMenu = value; }
        }

        public Menu activeMenu { get; private set; }

        public bool isPresenting { get; private set; }

        public void Pop()
        {
            // The root has no presenting menu, so popping it does nothing.
            if( activeMenu.presentingMenu == null)
            {
                return;
            }

            Menu previousMenu = activeMenu.presentingMenu;

            // Links are cut both ways so the popped menu keeps no stale back reference; the
            // previous menu's forward link goes after switching, as its fade-in reads it.
            activeMenu.presentingMenu = null;

            Menu currentActiveMenu = activeMenu;
            activeMenu = previousMenu;

            // Passing isPop skips Present, so the did hooks run now and isPresenting is left
            // untouched.
            ToggleMenus(currentActiveMenu, previousMenu, true, null);
            previousMenu.presentedMenu = null;
        }

        public void PopToRoot()
        {

        }

        public Menu PresentMenu(MenuType type)
        {
            
            // An unregistered type throws KeyNotFoundException from the indexer instead of
            // yielding null.
            Menu requestedMenu = _menus[type];
            Menu presentingMenu = activeMenu;

            if(requestedMenu == null)
            {
                return null;
            }

            // Presenting the menu that is already active changes nothing and returns null.
            if (requestedMenu == activeMenu)
            {
                return null;
            }

            if(presentingMenu != null){
                presentingMenu.presentedMenu = requestedMenu;
            }

            requestedMenu.presentingMenu = activeMenu;
            // activeMenu moves at once, so a second call in the same frame stacks onto this menu.
            // For example, with Main active, presenting Store sets Main.presentedMenu to Store and
            // Store.presentingMenu to Main. One frame later Main's will-disappear runs, then
            // Store's will-appear.
            activeMenu = requestedMenu;
            isPresenting = true;
            StartCoroutine(PerformAfterFrame(1, ()=>{
                ToggleMenus(presentingMenu, requestedMenu, false, ()=>{
                    isPresenting = false;
                });
            }));

            return requestedMenu;
        }

        public bool HandleBackButton()
        {
            // Back presses are refused while a presentation waits for its Present callback.
            if (isPresenting)
            {
                return false;
            }

            return activeMenu.HandleBackButton();
        }

        // Private members

        private void InitMenus()
        {
            var menus = GetAllMenus();
            foreach(var menu in menus)
            {
                menu.Init(this);
                _menus.Add(menu.type, menu);
            }

        }

        // Unity lifecycle

        void Awake()
        {
            InitMenus();
            // The first call has no active menu, so the root gets no presenting link and cannot be
            // popped.
            PresentMenu(rootMenu.type);
        }

        private IList<Menu> GetAllMenus()
        {
            // Passing true includes inactive children, so menus that start hidden are still
            // registered.
            return GetComponentsInChildren<Menu>(true);
        }

        /// <summary>
        /// The old menu's will-disappear always runs before the new menu's will-appear. Both did
        /// hooks then run together, either at once on a pop or inside the Present callback before
        /// completion.
        /// </summary>
        private void ToggleMenus(Menu presentingMenu, Menu requestedMenu, bool isPop, Action completion)
        {
            if (presentingMenu != null){
                presentingMenu.OnMenuWillDisappear();
            }

            requestedMenu.OnMenuWillAppear();

            var presentAction = new Action(()=>{
                if (presentingMenu != null)
                {
                    presentingMenu.OnMenuDidDisappear();
                }
                requestedMenu.OnMenuDidAppear();
            });

            if (isPop)
            {
                presentAction();
            }
            else
            {
                requestedMenu.Present(()=>{
                    presentAction();
                    if (completion != null)
                    {
                        completion();
                    }
                });
            }
        }

        /// <summary>
        /// Each yield of null waits one frame, so with count 1 the work runs on the next frame.
        /// </summary>
        private IEnumerator PerformAfterFrame(int count, Action work)
        {
            var framesWaited = 0;
            while (framesWaited < count)
            {
                yield return null;
                framesWaited++;
            }
            work();
        }
    }
}
