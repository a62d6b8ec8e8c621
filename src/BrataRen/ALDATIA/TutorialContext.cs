/*
 * Runs a queue of one-shot tutorial popups driven by named string triggers. A single static
 * TutorialContext holds the set of raised triggers and fires events on each add or remove.
 * TutorialController subscribes while enabled, starts the first pending tutorial whose condition
 * triggers are all present, and steps it as a hand-driven IEnumerator from Update. When a tutorial
 * is dismissed it raises "after_<id>" and is either completed at once or parked until its
 * completeWhen trigger arrives. Completion raises "<id>_completed" and saves player data, so the
 * handlers re-enter each other and one dismissal can start the next tutorial within the same call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrataRen.Framework.Context;
using System.Linq;
using System;
using MenuSystem;

namespace BrataRen.ALDATIA
{
    public class TutorialContext
    {
        public readonly HashSet<string> activeTriggers = new HashSet<string>();

        public delegate void UpdateHandler(string triggerName);

        public event UpdateHandler OnTriggerAdd;

        public event UpdateHandler OnTriggerRemove;

        public bool HasTrigger(string triggerName)
        {
            return activeTriggers.Contains(triggerName);
        }

        /// <summary>
        /// Fires OnTriggerAdd after the set is updated, so handlers already see the new name
        /// through HasTrigger. It fires even when the name was already in the set, so subscribers
        /// get repeats.
        /// </summary>
        public void AddTrigger(string triggerName)
        {
            activeTriggers.Add(triggerName);
            if (OnTriggerAdd != null) OnTriggerAdd.Invoke(triggerName);
        }

        /// <summary>
        /// Likewise fires OnTriggerRemove whether or not the name was in the set.
        /// </summary>
        public void RemoveTrigger(string triggerName)
        {
            activeTriggers.Remove(triggerName);
            if (OnTriggerRemove != null) OnTriggerRemove.Invoke(triggerName);
        }

    }

    public class TutorialController
    {
        /// <summary>
        /// Static flag set to true only by TutorialFinishControl when
        /// "after_UnlockedChestIntroduction" is raised; nothing in this class sets it back.
        /// </summary>
        public static bool ticket = false;
        private bool _isEnabled = false;

        /// <summary>
        /// Shared by every controller instance and outlives them, so triggers raised through
        /// earlier controllers count as met conditions for later ones.
        /// </summary>
        public static readonly TutorialContext context = new TutorialContext();

        /// <summary>
        /// Tutorials not yet started, in the order given; each is removed from the list as soon as
        /// it starts.
        /// </summary>
        public readonly List<TutorialData> tutorials;

        private TutorialData activeTutorial;

        /// <summary>
        /// Dismissed tutorials still waiting for their completeWhen trigger, keyed by that trigger
        /// name. Only one tutorial can wait on a given name, because Dictionary.Add throws on a
        /// repeated key.
        /// </summary>
        private readonly Dictionary<string, TutorialData> awaitingTutorials;

        public delegate void TutorialHandler();

        public event TutorialHandler OnComplete;

        /// <summary>
        /// True from the tutorial's first step until it is dismissed.
        /// </summary>
        public bool isRunning { get; private set; }

        /// <summary>
        /// True only while a "button_click" tutorial is on screen.
        /// </summary>
        public bool shouldDisableInput { get; private set; }

        public bool isEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Comparing first keeps repeated assignments from subscribing the handler twice,
                // which would run OnTriggerAdd twice for each trigger.
                if (value == _isEnabled) return;
                else if (value) Enable();
                else Disable();
            }
        }

        /// <summary>
        /// Completed tutorials are not queued; their "_completed" and "after_" triggers are raised
        /// on the shared context instead, so tutorials that depend on them can start. The
        /// controller is not subscribed yet, so its own handler does not see these triggers.
        /// </summary>
        public TutorialController(TutorialData[] tutorials)
        {
            awaitingTutorials = new Dictionary<string, TutorialData>();
            this.tutorials = new List<TutorialData>();
            foreach (TutorialData tutorial in tutorials)
            {
                if (tutorial.isCompleted)
                {
                    context.AddTrigger(tutorial.id + "_completed");
                    context.AddTrigger("after_" + tutorial.id);
                }
                else
                {
                    this.tutorials.Add(tutorial);
                }
            }
        }

        /// <summary>
        /// Update does nothing until this has run.
        /// </summary>
        public void Enable()
        {
            _isEnabled = true;
            context.OnTriggerAdd += OnTriggerAdd;
        }

        public void Disable()
        {
            _isEnabled = false;
            context.OnTriggerAdd -= OnTriggerAdd;
        }

        /// <summary>
        /// Called once per frame. It steps the running tutorial, or else polls the queue, so a
        /// tutorial whose conditions were met before the controller subscribed still starts.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (!isEnabled) return;

            if (activeTutorial != null)
            {
                // Each MoveNext resumes TutorialLoop at its yield. The step that finds the
                // dismissal flag set runs all of the teardown.
                activeTutorial.loop.MoveNext();
            }
            else if (tutorials.Count > 0)
            {
                CheckAwaitingTutorials();
            }
            else if (awaitingTutorials.Count == 0)
            {
                // Once nothing is active, nothing is waiting to start and no tutorial awaits its
                // completeWhen trigger, the controller unsubscribes itself.
                Disable();
            }
        }

        /// <summary>
        /// Order matters. Currency top-ups run first, then a new tutorial may start, and only then
        /// is a parked tutorial completed. Because CompleteTutorial and TutorialLoop both raise
        /// triggers, this method is re-entered from inside itself.
        /// </summary>
        private void OnTriggerAdd(string triggerName)
        {
            TutorialFinishControl(triggerName);
            if (activeTutorial == null) CheckAwaitingTutorials();

            // Example: tutorial A with completeWhen "x" is parked under "x". Raising "x" removes
            // that entry first and then completes A, which raises "A_completed" and re-enters this
            // handler.
            if (awaitingTutorials.ContainsKey(triggerName))
            {
                TutorialData tutorial = awaitingTutorials[triggerName];
                awaitingTutorials.Remove(triggerName);
                CompleteTutorial(tutorial);
            }
        }

        /// <summary>
        /// Picks the first tutorial in list order whose conditions hold. The break right after
        /// Remove keeps the loop from reading the shifted list.
        /// </summary>
        private void CheckAwaitingTutorials()
        {
            for (int index = 0; index < tutorials.Count; index++)
            {
                TutorialData tutorial = tutorials[index];

                if (CanStart(tutorial))
                {
                    activeTutorial = tutorial;
                    activeTutorial.loop = TutorialLoop(activeTutorial);
                    // This first step runs at once, before the method returns: it builds the panel
                    // and hides UI up to the first yield.
                    activeTutorial.loop.MoveNext();

                    tutorials.Remove(tutorial);
                    break;
                }
            }
        }

        /// <summary>
        /// A tutorial with an empty conditions array can start as soon as it is checked.
        /// </summary>
        private bool CanStart(TutorialData tutorial)
        {
            if (tutorial.isCompleted)
            {
                return false;
            }
            for (int index = 0; index < tutorial.conditions.Length; index++)
            {
                string condition = tutorial.conditions[index];

                if (!context.HasTrigger(condition))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hand-stepped enumerator, advanced only by Update and CheckAwaitingTutorials. It sets up
        /// the popup, yields once per step until a panel callback sets finishTutorial, then tears
        /// down and records progress.
        /// </summary>
        private IEnumerator TutorialLoop(TutorialData tutorial)
        {
            if (tutorial.pauseGame) Time.timeScale = 0f;
            isRunning = true;
            // The banner is shown again at the end only if the active menu is then InGame.
            GameServices.GetAdManager().HideBanner();

            RectTransform canvasRectTransform = UnityEngine.Object.FindObjectOfType<MenuManager>().GetComponent<RectTransform>();

            TutorialPanel panel = TutorialPanel.Show();
            panel.SetText(tutorial.text);

            // Left and right alignment rebuild x from the canvas width and shift y by the canvas
            // height minus 1920; other tutorials keep popupPosition as is. Example with canvas
            // width 1080: popup x 50 becomes -40 when left aligned and 40 when right aligned.
            Vector2 adjustedPanelPosition = tutorial.popupPosition;
            if (tutorial.isAlignedToLeft)
            { 
                adjustedPanelPosition.x = -((canvasRectTransform.rect.width - 900f) * 0.5f - adjustedPanelPosition.x);
                adjustedPanelPosition.y += canvasRectTransform.rect.height - 1920f;
            }
            else if (tutorial.isAlignedToRight)
            {
                adjustedPanelPosition.x = (canvasRectTransform.rect.width - 900f) * 0.5f - adjustedPanelPosition.x;
                adjustedPanelPosition.y += canvasRectTransform.rect.height - 1920f;
            }
            
            panel.SetPopupPosition(adjustedPanelPosition);
            // Only "AimShootTut" turns this popup on; every other tutorial turns it off
            // explicitly.
            if (tutorial.id == "AimShootTut")
            {
                panel.SetAimShootPopUpActive(true);
            }
            else
            {
                panel.SetAimShootPopUpActive(false);
            }

            if(tutorial.id == "SpellSystemIntroduction")
            {
                UiUtils.DisablePowerUpButtons();
            }

            if (tutorial.id == "MeteorStrikeIntroduction")
            {
                UiUtils.EnablePowerUpButtons();
            }

            // Each rect goes to SetHighlight in turn. Unlike the popup, left-aligned rects are
            // untouched, right-aligned ones shift by the full width and height differences, and
            // the rest by half of them. With a 1280 by 2000 canvas that is (+200, +80) or (+100,
            // +40).
            if (tutorial.showHighlight)
            {
                foreach (Rect highlightRect in tutorial.highlightRects)
                {
                    Rect adjustedHighlightRect = highlightRect;
                    if (tutorial.isAlignedToLeft)
                    {
                        // do nothing
                    }
                    else if (tutorial.isAlignedToRight)
                    {
                        adjustedHighlightRect.x += canvasRectTransform.rect.width - 1080f;
                        adjustedHighlightRect.y += canvasRectTransform.rect.height - 1920f;
                    }
                    else
                    {
                        adjustedHighlightRect.x += (canvasRectTransform.rect.width - 1080f) / 2f;
                        adjustedHighlightRect.y += (canvasRectTransform.rect.height - 1920f) / 2f;
                    }

                    panel.SetHighlight(adjustedHighlightRect);
                }
            }

            panel.SetAnimationActive(tutorial.showAnimation);
            if (tutorial.showAnimation)
            {
                // Same shift rules as the highlight rects.
                Vector2 adjustedAnimationPosition = tutorial.animationPosition;
                if (tutorial.isAlignedToLeft)
                {
                    // do nothing
                }
                else if (tutorial.isAlignedToRight)
                {
                    adjustedAnimationPosition.x += canvasRectTransform.rect.width - 1080f;
                    adjustedAnimationPosition.y += canvasRectTransform.rect.height - 1920f;
                }
                else
                {
                    adjustedAnimationPosition.x += (canvasRectTransform.rect.width - 1080f) / 2f;
                    adjustedAnimationPosition.y += (canvasRectTransform.rect.height - 1920f) / 2f;
                }
                
                panel.SetAnimationPosition(adjustedAnimationPosition);
            }

            panel.SetArrowActive(tutorial.hasArrow);
            if (tutorial.hasArrow)
            {
                // Arrow x is measured from the canvas centre with half the full width and no 900
                // offset. With width 1080 and x 100, left alignment gives -440 and right gives
                // 440.
                Vector2 adjustedArrowPosition = tutorial.arrowPosition;
                if (tutorial.isAlignedToLeft)
                {
                    adjustedArrowPosition.x = -(canvasRectTransform.rect.width * .5f - adjustedArrowPosition.x);
                    adjustedArrowPosition.y += canvasRectTransform.rect.height - 1920f;
                }
                else if (tutorial.isAlignedToRight)
                {
                    adjustedArrowPosition.x = canvasRectTransform.rect.width * .5f - adjustedArrowPosition.x;
                    adjustedArrowPosition.y += canvasRectTransform.rect.height - 1920f;
                }

                panel.SetArrowPosition(adjustedArrowPosition, tutorial.arrowRotation);
            }

            // Kept so the same objects can be reactivated at the end; names that were not found
            // stay null and are skipped both times.
            GameObject[] hiddenUIs = new GameObject[0];
            if (tutorial.hideUI != null)
            {
                hiddenUIs = new GameObject[tutorial.hideUI.Length];
                for (int index = 0; index < hiddenUIs.Length; index++)
                {
                    // GameObject.Find only finds active objects; one inactive or absent is skipped.
                    hiddenUIs[index] = GameObject.Find(tutorial.hideUI[index]);
                    if (hiddenUIs[index] != null) hiddenUIs[index].SetActive(false);
                }
            }

            // Captured by the panel callbacks below. With a dismissWhen value other than the four
            // handled here, no handler is attached and nothing in this method sets it.
            bool finishTutorial = false;
            if (tutorial.dismissWhen.Equals("tap_anywhere"))
            {
                panel.OnClickOther += delegate ()
                {
                    finishTutorial = true;
                };
                panel.OnClickHighlight += delegate ()
                {
                    finishTutorial = true;
                };
            }
            else if (tutorial.dismissWhen.Equals("tap_highlight"))
            {
                panel.OnClickHighlight += delegate ()
                {
                    finishTutorial = true;
                };
            }
            else if (tutorial.dismissWhen.Equals("finger_down"))
            {
                panel.OnFingerDown += delegate ()
                {
                    finishTutorial = true;
                };
            }
            else if (tutorial.dismissWhen.Equals("button_click"))
            {
                shouldDisableInput = true;
                panel.SetButtonText(tutorial.buttonText);
                // A zero width keeps the panel's own button layout. Example with canvas width
                // 1080, button width 300 and x 40: left alignment gives x -350, right gives 350.
                if (tutorial.buttonRect.size.x > 0f)
                {
                    Rect adjustedButtonRect = tutorial.buttonRect;
                    if (tutorial.isAlignedToLeft)
                    {
                        adjustedButtonRect.x = ((adjustedButtonRect.width - canvasRectTransform.rect.width) / 2) + adjustedButtonRect.x;
                        adjustedButtonRect.y += canvasRectTransform.rect.height - 1920f;
                    }
                    else if (tutorial.isAlignedToRight)
                    {
                        adjustedButtonRect.x = ((canvasRectTransform.rect.width - adjustedButtonRect.width) / 2) - adjustedButtonRect.x;
                        adjustedButtonRect.y += canvasRectTransform.rect.height - 1920f;
                    }
                    panel.SetButtonSizeAndPosition(adjustedButtonRect);
                }
                panel.SetButtonState(true);
                panel.OnButtonClick += delegate ()
                {
                    finishTutorial = true;
                };
            }
            if (tutorial.id.Equals("ChestIntroduction4"))
            {
                // The panel is shown again 2 seconds later for this step only, if it still runs.
                LeanTween.delayedCall(2f, () => {
                    if (activeTutorial == tutorial)
                    {
                        panel.gameObject.SetActive(true);
                    }
                });
            }
            // Each external MoveNext resumes here once; the loop ends on the first step after a
            // callback has set the flag.
            while (!finishTutorial)
            {
                yield return null;
            }
            isRunning = false;

            MenuType menuType = Main.GetInstance().menuManager.activeMenu.type;
            if (menuType == MenuType.InGame)
            {
                GameServices.GetAdManager().ShowBanner();
            }

            // Cleared before the after_ trigger is raised below, so the handler that trigger runs
            // can start the next tutorial at once.
            activeTutorial = null;
            shouldDisableInput = false;
            if (tutorial.pauseGame) Time.timeScale = 1f;

            for (int index = 0; index < hiddenUIs.Length; index++)
            {
                if (hiddenUIs[index] != null) hiddenUIs[index].SetActive(true);
            }

            // A null completeWhen completes the tutorial now. Otherwise it is parked and finished
            // later by OnTriggerAdd when that trigger is raised.
            bool shouldComplete = tutorial.completeWhen == null;

            context.AddTrigger("after_" + tutorial.id);
            if (!shouldComplete) awaitingTutorials.Add(tutorial.completeWhen, tutorial);
            else CompleteTutorial(tutorial);
            // Runs after the triggers, so any tutorial they started has already taken its first
            // step by this point.
            panel.Destroy();

            AnalyticsUtils.SendTutorialEvent(tutorial.step);
        }

        /// <summary>
        /// Marks, raises and saves in that order. Raising "_completed" can start another tutorial
        /// through OnTriggerAdd; activeTutorial is then set and OnComplete is skipped. OnComplete
        /// does not look at tutorials still parked in awaitingTutorials.
        /// </summary>
        private void CompleteTutorial(TutorialData tutorial)
        {
            tutorial.isCompleted = true;
            context.AddTrigger(tutorial.id + "_completed");
            GameData data = (GameData)Context.GetInstance().GetData("game_context", "game_data");
            PlayerUtils.Save(data.player);
            if (activeTutorial == null && tutorials.Count == 0 && OnComplete != null) OnComplete.Invoke();
        }

        /// <summary>
        /// Tops up soft currency when certain after_ triggers arrive and the balance is below the
        /// matching cost. It adds the full cost rather than the shortfall: with a balance of 30 and
        /// a cost of 100, the player ends with 130.
        /// </summary>
        private void TutorialFinishControl(string triggerName)
        {
            if (triggerName.Equals("after_UnlockedChestIntroduction"))
            {
                ticket = true;
            }
            if(triggerName.Equals("after_AcademySelectionUnit") && PlayerUtils.GetCurrency(Currency.Soft) < Constants.UNIT_FIRST_UPGRADE_COST)
            {
                PlayerUtils.EarnCurrency(Constants.UNIT_FIRST_UPGRADE_COST, Currency.Soft, true);
            }
            if (triggerName.Equals("after_AcademySelection2") && PlayerUtils.GetCurrency(Currency.Soft) < Constants.UNIT_SECOND_UPGRADE_COST)
            {
                PlayerUtils.EarnCurrency(Constants.UNIT_SECOND_UPGRADE_COST, Currency.Soft, true);
            }
            if (triggerName.Equals("after_OpenWall") && PlayerUtils.GetCurrency(Currency.Soft) < Constants.WALL_FIRST_UPGRADE_COST)
            {
                PlayerUtils.EarnCurrency(Constants.WALL_FIRST_UPGRADE_COST, Currency.Soft, true);
            }
        }
    }
}
