/*
 * Scrolls the credits text, loaded once from the Resources asset Data/credits, upward over 30 s.
 * When the scroll ends, or Back is pressed, the menu pops. All credit tweens are attached to the
 * text's GameObject, so cancelling that object stops both the pending start and the scroll.
 */
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.AudioService;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
	using System;

	public class CreditsMenu : MenuSystem.Menu
	{
		[SerializeField] private Button BackButton;
		[SerializeField] private Text Credits;
		private RectTransform creditsRectTransform;

		void Awake()
		{
			creditsRectTransform = Credits.GetComponent<RectTransform>();
			Credits.text = Resources.Load<TextAsset>("Data/credits").text;
		}

		// Use this for initialization
		void Start()
		{
			BackButton.onClick.AddListener(OnBackButtonClicked);
		}

		/// <summary>
		/// Each enable restarts the scroll from below the screen after 0.3 s; leaving the menu by
		/// any way stops it.
		/// </summary>
		void OnEnable()
		{
			Credits.gameObject.transform.position = new Vector3(0, -18, 0);
			Credits.gameObject.SetActive(false);
			LeanTween.delayedCall(Credits.gameObject, 0.3f, LoadCredits);
		}

		void OnDisable()
		{
			LeanTween.cancel(Credits.gameObject);
		}

		void LoadCredits()
		{
			Credits.gameObject.SetActive(true);
			// Reaching the end pops the menu through the same handler as the Back button, tap
			// sound included.
			LeanTween.moveY(Credits.gameObject, 70, 30f).setOnComplete(OnBackButtonClicked);
		}

		void OnBackButtonClicked()
		{
			LeanTween.cancel(Credits.gameObject);
			GameServices.GetAudioService().PlayEffect("uitap");
			_menuManager.Pop();
		}

		void OnDestroy()
		{
		}

		internal override void Present(Action onComplete)
		{
			onComplete();
		}
	}
}
