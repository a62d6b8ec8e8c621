using System;
using Lean;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// The tutorial overlay, placed in the scene beside the menus; it hides itself in Awake. Each
    /// step calls Show, then Destroy when it ends. A step that starts from the previous step's
    /// "after_" trigger is shown before the previous one calls Destroy, so the panel stays up and
    /// keeps its handlers until every step that showed it has called Destroy.
    /// </summary>
    public class TutorialPanel : MonoBehaviour
    {
        public Text text;
        public RectTransform popup;
        public GameObject aimShootPopUp;
        public RectTransform highlight;
        public Button highlightButton;
        public Button otherButton;
        public RectTransform handAnimation;
        public RectTransform arrow;
        public Button button;
        public RectTransform buttonRect;
        public Text buttonText;

        public event Action OnClickOther;
        public event Action OnClickHighlight;
        public event Action OnFingerDown;
        public event Action OnButtonClick;

        private static TutorialPanel instance;
        private int openSteps;

        void Awake()
        {
            instance = this;
            otherButton.onClick.AddListener(ClickOther);
            highlightButton.onClick.AddListener(ClickHighlight);
            button.onClick.AddListener(ClickButton);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the panel with no highlight and no button; the step sets the rest.
        /// </summary>
        public static TutorialPanel Show()
        {
            if (instance.openSteps == 0)
            {
                LeanTouch.OnFingerDown += instance.FingerDown;
            }
            instance.openSteps++;
            instance.gameObject.SetActive(true);
            instance.highlight.gameObject.SetActive(false);
            instance.button.gameObject.SetActive(false);
            return instance;
        }

        public void Destroy()
        {
            openSteps--;
            if (openSteps > 0) return;

            LeanTouch.OnFingerDown -= FingerDown;
            OnClickOther = null;
            OnClickHighlight = null;
            OnFingerDown = null;
            OnButtonClick = null;
            gameObject.SetActive(false);
        }

        public void SetText(string value)
        {
            text.text = value;
        }

        public void SetPopupPosition(Vector2 position)
        {
            popup.anchoredPosition = position;
        }

        public void SetAimShootPopUpActive(bool active)
        {
            aimShootPopUp.SetActive(active);
        }

        public void SetHighlight(Rect rect)
        {
            highlight.gameObject.SetActive(true);
            highlight.anchoredPosition = new Vector2(rect.x, rect.y);
            highlight.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
            highlight.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
        }

        public void SetAnimationActive(bool active)
        {
            handAnimation.gameObject.SetActive(active);
        }

        public void SetAnimationPosition(Vector2 position)
        {
            handAnimation.anchoredPosition = position;
        }

        public void SetArrowActive(bool active)
        {
            arrow.gameObject.SetActive(active);
        }

        public void SetArrowPosition(Vector2 position, float rotation)
        {
            arrow.anchoredPosition = position;
            arrow.localEulerAngles = new Vector3(0f, 0f, rotation);
        }

        public void SetButtonText(string value)
        {
            buttonText.text = value;
        }

        public void SetButtonSizeAndPosition(Rect rect)
        {
            buttonRect.anchoredPosition = new Vector2(rect.x, rect.y);
            buttonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
            buttonRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
        }

        public void SetButtonState(bool active)
        {
            button.gameObject.SetActive(active);
        }

        /// <summary>
        /// A tap outside the highlight (the full-screen button).
        /// </summary>
        void ClickOther()
        {
            if (OnClickOther != null) OnClickOther();
        }

        void ClickHighlight()
        {
            if (OnClickHighlight != null) OnClickHighlight();
        }

        void ClickButton()
        {
            if (OnButtonClick != null) OnButtonClick();
        }

        private void FingerDown(LeanFinger finger)
        {
            if (OnFingerDown != null) OnFingerDown();
        }
    }
}
