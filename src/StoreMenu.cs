/*
 * Shows the store: gold packs bought with diamonds and diamond packs bought as in-app purchases.
 * Appearing pauses the game by setting time scale 0 and the PAUSED game status, and fetches store
 * products if none are loaded. It builds one button per store item from context data, only once
 * per instance. An IAP click goes through the store provider, whose success or failure callbacks
 * grant diamonds or show the error popup. A non-IAP click converts diamonds to gold directly.
 * Closing or leaving the store restores the time scale and the saved game status.
 */
using System;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.StoreSystem;
using BrataRen.ALDATIA;
using UnityEngine;
using UnityEngine.UI;

public class StoreMenu : MenuSystem.Menu
{
	public Button StoreCloseButton;
	public Text TransactionInProgress;
	public Text AccessingStore;
	public GameObject Store;
	/// <summary>
	/// Replaced in PopulateStore by the store_data array from the game context; purchase callbacks
	/// search it by product id.
	/// </summary>
	public StoreItem[] items;

	public Transform goldPackParent;
	public Transform diamondPackParent;

	private IStore storeProvider;
	private bool isStorePopulated;
	private float lastClick;

	private bool isPaused;

	public GameObject ConnectionErrorPopUp;
	public Button ConnectionErrorCloseButton;
	public Button ConnectionErrorOkButton;

	public GameObject inforBar;
	public GameObject logo;

	/// <summary>
	/// The game status saved when pausing, restored on unpause; it is only valid while isPaused is
	/// true.
	/// </summary>
	private GameStatus previousGameStatus;

	void Start()
	{
		storeProvider = GameServices.GetStore ();
		StoreCloseButton.onClick.AddListener (OnCloseStoreMenuButtonClicked);
		ConnectionErrorCloseButton.onClick.AddListener (OnCloseConnectionErrorMenuButtonClicked);
		ConnectionErrorOkButton.onClick.AddListener (OnCloseConnectionErrorMenuButtonClicked);
	}

	private void OnFetchProducts(bool isSuccessful)
	{
		// The accessing text is hidden on both outcomes; a failed fetch leaves the error popup to
		// close the store.
		ToggleAccessingStore (false);
		if (isSuccessful) {
			Debug.Log ("Fetch successful");
			PopulateStore ();
		} else {
			ConnectionErrorPopUp.SetActive (true);
		}
	}

	private void PopulateStore()
	{
		Debug.Log ("Populating store");

		// The cast assumes the context entry is a StoreItem array.
		items = (StoreItem[])Context.GetInstance ().GetData ("game_context", "store_data");
		Debug.Log ("Items length: " + items);
		Debug.Log ("Store is populated with " + items.Length + " items");

		GameObject storeItemPrefab = Resources.Load ("Store/StoreItem", typeof(GameObject)) as GameObject;
		GameObject storeItemIAPPrefab = Resources.Load ("Store/StoreItemIAP", typeof(GameObject)) as GameObject;

		Transform parent = null;

		Debug.Log ("Did fetch products: " + GameServices.GetStore().didFetchProducts);
		for (int i = 0; i < GameServices.GetStore ().products.Length; i++) {
			Debug.Log (GameServices.GetStore ().products [i]);
		}

		for (int i = 0; i < items.Length; i++) {
			Debug.Log (items [i]);

			// Other pack types leave parent as it was: the previous item's parent, or null for the
			// first item.
			switch (items [i].type) {
			case PackType.GoldPack:
				parent = goldPackParent;
				break;
			case PackType.DiamondPack:
				parent = diamondPackParent;
				break;
			default:
				break;
			}

			if (items [i].isIAP) {
				Debug.Log ("Requested item ID: " + items [i].id + ": " + GameServices.GetStore ().GetProductWithID (items [i].id).HasValue);
				// The price label comes from the fetched product, so the fetch must have succeeded
				// and the store must know the item id.
				items [i].priceText = GameServices.GetStore ().GetProductWithID (items [i].id).Value.priceText;
				GameObject storeItemInstance = Instantiate (storeItemIAPPrefab, parent, false);
				storeItemInstance.GetComponent<StoreItemButtonController> ().Initialize (items [i], OnClickBuyItem, i);
			} else {
				GameObject storeItemInstance = Instantiate (storeItemPrefab, parent, false);
				storeItemInstance.GetComponent<StoreItemButtonController> ().Initialize (items [i], OnClickBuyItem, i);
			}
		}

		// Prevents a second set of buttons when the store reappears.
		isStorePopulated = true;
	}

	private void OnClickBuyItem(StoreItem item)
	{
		AnalyticsUtils.SendStoreFunnelEvent ("item_clicked", "store_menu", item.id);

		if (item.isIAP) {
			// Hides the store and its close button until one of the provider callbacks clears the
			// in-progress state.
			ToggleTransactionInProgress (true);
			storeProvider.PurchaseProductWithID (item.id, (x) => OnIAPItemPurchaseSuccess(x), (storeError) => OnIAPItemPurchaseFail(storeError, item.id));
		} else {
			BuyItem (item);
		}
	}

	private bool OnIAPItemPurchaseSuccess(Product product)
	{
		ToggleTransactionInProgress (false);
		// Every item whose id matches the product is paid, so a duplicated id grants diamonds once
		// per entry.
		for (int i = 0; i < items.Length; i++) {
			if (items [i].id == product.id) {
				GameServices.GetAudioService ().PlayEffect ("purchasesuccessful", 1.0f);
				PlayerUtils.EarnCurrency (items [i].diamonds, Currency.Hard, true);
				AnalyticsUtils.SendEconEarnEvent ("iap", 0, Currency.Hard, items [i].diamonds, null, null);
				AnalyticsUtils.SendStoreFunnelEvent ("success", "store_menu", items [i].id);
			}
		}
		// Refreshes the logo and info bar now that the player may count as an IAP buyer.
		CheckForIAP ();
		return true;
	}

	private void OnIAPItemPurchaseFail(StoreError storeError, string itemID)
	{
		ToggleTransactionInProgress (false);
		// Only a cancelled purchase is logged as "cancel"; the listed errors log "fail", and any
		// other value logs nothing. Every case still plays the fail sound and shows the popup.
		switch (storeError) {
		case StoreError.PRODUCTS_NOT_FETCHED:
			AnalyticsUtils.SendStoreFunnelEvent ("fail", "store_menu", itemID);
			break;
		case StoreError.PRODUCT_NOT_AVAILABLE:
			AnalyticsUtils.SendStoreFunnelEvent ("fail", "store_menu", itemID);
			break;
		case StoreError.PURCHASE_CANCELLED:
			AnalyticsUtils.SendStoreFunnelEvent ("cancel", "store_menu", itemID);
			break;
		case StoreError.ALREADY_OWNED:
			AnalyticsUtils.SendStoreFunnelEvent ("fail", "store_menu", itemID);
			break;
		case StoreError.STORE_ERROR:
			AnalyticsUtils.SendStoreFunnelEvent ("fail", "store_menu", itemID);
			break;
		}
		GameServices.GetAudioService ().PlayEffect ("purchasefailed", 1.0f);
		ConnectionErrorPopUp.SetActive (true);
	}

	private void BuyItem(StoreItem item)
	{
		Debug.Log ("buyitem");
		// Diamonds are spent first, and gold is granted only if the spend reports success;
		// item.price is in diamonds and item.gold is the soft amount.
		if (PlayerUtils.SpendCurency (item.price, Currency.Hard)) {
			PlayerUtils.EarnCurrency (item.gold, Currency.Soft, true);
			AnalyticsUtils.SendEconEarnEvent ("convert", 0, Currency.Soft, item.gold, null, null);
			AnalyticsUtils.SendEconSpendEvent ("convert", "diamond", 0, Currency.Hard, item.price);
			GameServices.GetAudioService ().PlayEffect ("purchasesuccessful", 1.0f);
		} else {
			GameServices.GetAudioService ().PlayEffect ("purchasefailed", 1.0f);
			// The popup entity is tagged with the Store menu type, so dismissing it returns here.
			Entitas.Pools.sharedInstance.ui.CreateEntity().ReplaceGenericPopup ("Not enough diamonds", 
				"You don't have enough diamonds to buy this pack", 
				"OK", 
				":(",
				MenuSystem.MenuType.Store);
		}
	}

	private void OnCloseStoreMenuButtonClicked()
	{
		GameServices.GetAudioService ().PlayEffect ("uitap", 1.0f);
		AnalyticsUtils.SendUIEvent ("close", "store_menu");
		// Unpauses before popping, so the menu underneath resumes with the restored time scale.
		if (isPaused) {
			TogglePause (false);
		}
		_menuManager.Pop ();
	}

	private void OnCloseConnectionErrorMenuButtonClicked()
	{
		// Either error button closes the whole store, not just the popup.
		ConnectionErrorPopUp.SetActive (false);
		if (isPaused) {
			TogglePause (false);
		}
		_menuManager.Pop ();
	}

	private void ToggleTransactionInProgress(bool value)
	{
		TransactionInProgress.gameObject.SetActive (value);
		// Hiding the close button while a transaction or fetch is under way keeps the player from
		// leaving mid-request.
		StoreCloseButton.gameObject.SetActive (!value);
		Store.SetActive (!value);
	}

	private void ToggleAccessingStore(bool value)
	{
		AccessingStore.gameObject.SetActive (value);
		StoreCloseButton.gameObject.SetActive (!value);
		Store.SetActive (!value);
	}

	internal override void Present(Action onComplete) 
	{
		onComplete ();
	}

	void OnDestroy()
	{
		StoreCloseButton.onClick.RemoveListener (OnCloseStoreMenuButtonClicked);
		ConnectionErrorCloseButton.onClick.RemoveListener (OnCloseConnectionErrorMenuButtonClicked);
		ConnectionErrorOkButton.onClick.RemoveListener (OnCloseConnectionErrorMenuButtonClicked);
	}

	internal override void OnMenuWillAppear()
	{
		base.OnMenuWillAppear ();

		CheckForIAP ();

		// Guarded so a second appear without an unpause does not overwrite previousGameStatus with
		// PAUSED.
		if (!isPaused) {
			TogglePause (true);
		}

		// Set here as well because appearing can happen before Start has set it.
		if (storeProvider == null) {
			storeProvider = GameServices.GetStore ();
		}
		if (storeProvider.didFetchProducts) {
			Debug.Log ("Already fetched, populating the store");
			if (!isStorePopulated) {
				PopulateStore ();
			}
		} else {
			Debug.Log ("Did not fetch, requesting");
			storeProvider.FetchProducts (OnFetchProducts);
			ToggleAccessingStore (true);
		}
	}

	private void CheckForIAP()
	{

		// Buyers see the logo; everyone else sees the info bar.
		if (PlayerUtils.DidIAP ()) {
			logo.SetActive (true);
			inforBar.SetActive (false);
		} else {
			logo.SetActive (false);
			inforBar.SetActive (true);
		}
	}

	internal override void OnMenuWillDisappear()
	{
		base.OnMenuWillDisappear ();
		// The back key pops the store without its close buttons, so leaving it unpauses and
		// hides the error popup; an overlay on top leaves it open.
		if (presentedMenu == null || !presentedMenu.isOverlay) {
			ConnectionErrorPopUp.SetActive (false);
			if (isPaused) {
				TogglePause (false);
			}
		}
	}

	private void TogglePause(bool value)
	{
		// Setting timeScale to 0 stops scaled game time. The game status is saved and replaced
		// only when the game pool has one.
		if (value) {
			GameServices.GetAudioService ().PauseLoopingSounds ();
			Time.timeScale = 0;
			isPaused = true;
			if (Entitas.Pools.sharedInstance != null && Entitas.Pools.sharedInstance.game != null && Entitas.Pools.sharedInstance.game.hasGameStatus) {
				previousGameStatus = Entitas.Pools.sharedInstance.game.gameStatus.value;
				Entitas.Pools.sharedInstance.game.gameStatus.value = GameStatus.PAUSED;
			}
		} else {
			// The time scale goes back to 1, not to a saved earlier value.
			Time.timeScale = 1;
			isPaused = false;
			GameServices.GetAudioService ().UnpauseLoopingSounds ();
			if (Entitas.Pools.sharedInstance != null && Entitas.Pools.sharedInstance.game != null && Entitas.Pools.sharedInstance.game.hasGameStatus) {
				Entitas.Pools.sharedInstance.game.gameStatus.value = previousGameStatus;
			}
		}
	}
}
