/*
 * Shows a hero's name, text and image, and pauses play while it is open. The static Instance is
 * set in Init, so it is available once the menu manager has initialized the menu. Pausing sets
 * Time.timeScale to 0 and, if a game pool with a status exists, stores that status and sets
 * PAUSED; hiding restores both.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services;

namespace BrataRen.ALDATIA
{
	public class HeroInfoPopup : MenuSystem.Menu
	{
		[SerializeField] private Text heroName;
		[SerializeField] private Text heroInfo;
		[SerializeField] private Image heroInfoImage;
		[SerializeField] private Button closeButton;
		[SerializeField] private Button okButton;

		private GameStatus previousGameStatus;

		private static HeroInfoPopup instance; 
		public static HeroInfoPopup Instance { get { return instance; } }

		void Awake()
		{
			closeButton.onClick.AddListener(OnCloseButtonClicked);
			okButton.onClick.AddListener(OnCloseButtonClicked);
		}

		internal override void Init(MenuSystem.IMenuManager menuManager)
		{
			base.Init(menuManager);

			instance = this;
		}

		void OnCloseButtonClicked()
		{
			AnalyticsUtils.SendUIEvent("close", "hero_unit_info");
			_menuManager.Pop();
		}

		public void OpenPopup(string heroName, string heroInfo, string heroInfoImagePath)
		{
			this.heroName.text = heroName;
			this.heroInfo.text = heroInfo;
			// The image path is a Resources path, loaded on each open.
			heroInfoImage.sprite = Resources.Load<Sprite>(heroInfoImagePath);
			_menuManager.PresentMenu(MenuSystem.MenuType.HeroInfo);
		}

		internal override void Present(Action onComplete)
		{
			onComplete();
		}

		internal override void OnMenuWillDisappear()
		{
			base.OnMenuWillDisappear();

			// Always resets the time scale to 1, not to a stored value.
			Time.timeScale = 1f;
			if(Entitas.Pools.sharedInstance != null && Entitas.Pools.sharedInstance.game != null && Entitas.Pools.sharedInstance.game.hasGameStatus)
			{
				Entitas.Pools.sharedInstance.game.gameStatus.value = previousGameStatus;
			}
		}

		internal override void OnMenuDidAppear()
		{
			base.OnMenuDidAppear();

			Time.timeScale = 0f;
			if(Entitas.Pools.sharedInstance != null && Entitas.Pools.sharedInstance.game != null && Entitas.Pools.sharedInstance.game.hasGameStatus)
			{
				// Saved before it is overwritten, so that OnMenuWillDisappear can put it back.
				previousGameStatus = Entitas.Pools.sharedInstance.game.gameStatus.value;
				Entitas.Pools.sharedInstance.game.gameStatus.value = GameStatus.PAUSED;
			}
		}

		void OnDestroy()
		{
			closeButton.onClick.RemoveAllListeners();
			okButton.onClick.RemoveAllListeners();
		}
	}
}
