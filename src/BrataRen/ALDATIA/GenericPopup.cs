/*
 * Shows a shared confirm/cancel popup whenever an entity joins the ui pool's GenericPopup group,
 * copying the title, message and button callbacks from that entity. Listeners are added for each
 * open and removed when the menu hides, so they never stack.
 */
using Entitas;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.AudioService;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
	using System;

	public class GenericPopup : MenuSystem.Menu
	{
		[SerializeField] private Text title;
		[SerializeField] private Text message;
		[SerializeField] private Button confirmButton;
		[SerializeField] private Button closeButton;

		/// <summary>
		/// Menus request popups outside matches too, so Main starts the listening once the ui pool
		/// exists; each match's systems renew it.
		/// </summary>
		internal override void Init(MenuSystem.IMenuManager menuManager)
		{
			base.Init(menuManager);

			GameController.OnSystemsCreated += OnSystemsCreated;
		}

		internal void OnSystemsCreated()
		{
			// Removing the handler before adding it keeps a single subscription when systems are
			// created more than once.
			var popupRequests = Pools.sharedInstance.ui.GetGroup(UiMatcher.GenericPopup);
			popupRequests.OnEntityAdded -= OnGenericPopupRequested;
			popupRequests.OnEntityAdded += OnGenericPopupRequested;
		}

		private void OnGenericPopupRequested(Group group, Entity entity, int index, IComponent component)
		{
			OpenPopup(entity.genericPopup.title, entity.genericPopup.message, entity.genericPopup.confirmText,
				entity.genericPopup.cancelText, entity.genericPopup.currentMenu, entity.genericPopup.OnConfirmClicked,
				entity.genericPopup.OnCancelClicked);
		}

		private void OpenPopup(string title, string message, string confirmText, string cancelText,
			MenuSystem.MenuType currentMenu, Action OnConfirmClicked, Action OnCancelClicked)
		{
			this.title.text = title;
			this.message.text = message;

			// The popup is still hidden here, so its inactive children are searched too.
			confirmButton.GetComponentInChildren<Text>(true).text = confirmText;
			// The Pop listeners are added before the optional callbacks, so each button closes the
			// popup first.
			confirmButton.onClick.AddListener(() => { _menuManager.Pop(); });
			closeButton.onClick.AddListener(() => { _menuManager.Pop(); });

			if (OnConfirmClicked != null)
				confirmButton.onClick.AddListener(() => { OnConfirmClicked(); });

			if (OnCancelClicked != null)
				closeButton.onClick.AddListener(() => { OnCancelClicked(); });

			_menuManager.PresentMenu(MenuSystem.MenuType.Generic);
		}

		internal override void Present(Action onComplete)
		{
			onComplete();
		}

		internal override void OnMenuWillDisappear() {
			base.OnMenuWillDisappear();

			// Clears this open's listeners so that the next request starts fresh.
			confirmButton.onClick.RemoveAllListeners();
			closeButton.onClick.RemoveAllListeners();
		}

		private void OnDestroy()
		{
			confirmButton.onClick.RemoveAllListeners();
			closeButton.onClick.RemoveAllListeners();
			// Detaches from the static event so that it no longer references this destroyed menu.
			GameController.OnSystemsCreated -= OnSystemsCreated;
			if (Pools.sharedInstance.ui != null)
				Pools.sharedInstance.ui.GetGroup(UiMatcher.GenericPopup).OnEntityAdded -= OnGenericPopupRequested;
		}
	}
}
