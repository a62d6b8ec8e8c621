/*
 * Offers the ways to open a pending chest: a free open, a rewarded video, or paying hard currency.
 * Each path leads to ChestOpenPopUp. The free path and the paid path store the DB flag
 * openedWithHardCurrency, which ChestOpenPopUp reads for analytics. The rewarded path does not
 * write it.
 */
using System;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
	public class ChestPopUp : MenuSystem.Menu
	{
		public Button OpenButtonStage;
		public Button OpenWithHardCurrencyButton;
		public Button OkButtonStage;
		public Button CancelButtonStage;
		public Button WatchRewardedButton;

		// Use this for initialization
		void Start()
		{
			OpenButtonStage.onClick.AddListener(OnOpenButtonClicked);
			OpenWithHardCurrencyButton.onClick.AddListener(OnOpenWithHardCurrencyButtonClicked);
			OkButtonStage.onClick.AddListener(OnCloseButtonClicked);
			CancelButtonStage.onClick.AddListener(OnCloseButtonClicked);
			WatchRewardedButton.onClick.AddListener(OnWatchRewardedButtonClicked);
		}

		public void OnCloseButtonClicked()
		{
			GameServices.GetAudioService().PlayEffect("uitap");
			_menuManager.Pop();
		}

		public void OnOpenButtonClicked()
		{
			GameServices.GetAudioService().PlayEffect("uitap");
			// Marks this open as "time" for ChestOpenPopUp's analytics.
			GameServices.GetDB().SetBool("openedWithHardCurrency", false);
			_menuManager.PresentMenu(MenuSystem.MenuType.ChestOpenPopUp);
		}

		public void OnWatchRewardedButtonClicked()
		{
			if (GameServices.GetAdManager().CanShowRewardedVideo())
			{
				Debug.Log("Show bro");
				AnalyticsUtils.SendUIEvent("chest_open_rewarded", "chest_popup");
				// The chest opens only from the completion callback of the video.
				GameServices.GetAdManager().ShowRewardedVideo(() =>
					{
						AnalyticsUtils.SendUIEvent("rewarded", "chest_popup");
						GameServices.GetAudioService().PlayEffect("uitap");
						_menuManager.PresentMenu(MenuSystem.MenuType.ChestOpenPopUp);
					});
			}
			else
				Debug.Log("no video available");
		}

		public void OnOpenWithHardCurrencyButtonClicked()
		{
			GameServices.GetAudioService().PlayEffect("uitap");
			// The tutorial ticket lets the open go through even without enough currency.
			if (PlayerUtils.HasEnoughCurrency(GameServices.GetChestService().ChestUnlockCost, Currency.Hard) || TutorialController.ticket)
			{
				// With a ticket, nothing is spent and no spend event is sent.
				if (!TutorialController.ticket)
				{
					AnalyticsUtils.SendEconSpendEvent("chest", "chest", 0, Currency.Hard, GameServices.GetChestService().ChestUnlockCost);
					PlayerUtils.SpendCurency(GameServices.GetChestService().ChestUnlockCost, Currency.Hard);
				}
				GameServices.GetDB().SetBool("openedWithHardCurrency", true);
				_menuManager.PresentMenu(MenuSystem.MenuType.ChestOpenPopUp);
				// The ticket is used up after one open.
				TutorialController.ticket = false;
			}
			else
			{
				GameServices.GetAudioService().PlayEffect("purchasefailed");
				// If the player cannot afford it, the store is opened instead.
				_menuManager.PresentMenu(MenuSystem.MenuType.Store);
			}
		}

		internal override void Present(Action onComplete)
		{
			onComplete();
		}

		internal override void OnMenuWillAppear()
		{
			base.OnMenuWillAppear();
			// Refreshes the rewarded button state each time the popup shows.
			UiUtils.UpdateRewardedStatus(GameServices.GetAdManager().CanShowRewardedVideo());
		}
	}
}
