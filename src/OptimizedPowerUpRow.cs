/*
 * Controls one power-up row in the in-game bar: it shows the price, the icon and a tooltip button
 * gated by unlock stage, and lets the player buy the power-up with hard currency or a tutorial
 * ticket, or earn it by watching a rewarded video. Both paths mark the power-up used through
 * StageUtils, close the tooltip and create an entity flagged with a strike power-up. The purchase
 * path creates it at once, and the ad path creates it in the ad callback. The parent
 * PowerUpManager closes sibling tooltips and toggles interactivity, and static stage-level-up and
 * pause-close events refresh the row.
 */
using BrataRen.ALDATIA;
using BrataRen.Framework.Services.AudioService;
using UnityEngine;
using UnityEngine.UI;
using Entitas;

public class OptimizedPowerUpRow : MonoBehaviour {

	public Text cost;
	public Image icon;
	public Button buy;
	public Button openToolTip;
	public Button WatchRewardedButton;
	public RectTransform toolTipContainer; 
	/// <summary>
	/// Read and written directly by PowerUpManager as well as by ToggleSettings.
	/// </summary>
	public bool isToolTipOn;
	public GameObject highLightObject;
	private bool DestroyEntity;

	/// <summary>
	/// Keys every PowerUpFactory lookup; in the analytics and rewarded code, 0 is the meteor row
	/// and 1 the lightning row.
	/// </summary>
	public int powerUpIdInt;
	private float lastClick;
	private PowerUpManager powerUpManager;

	// Use this for initialization
	void Start () {
		buy.onClick.AddListener(Buy);
		openToolTip.onClick.AddListener(OnPowerUpClicked);
		WatchRewardedButton.onClick.AddListener(onWatchRewardedButtonClicked);

		PlayerUtils.OnStageLevelUp += OnStageLevelUp;
		PauseMenu.OnBeforePauseMenuClosed += OnBeforePauseMenuClosed;
		// The row must sit under a PowerUpManager, because ToggleSettings uses it to close the
		// other rows' tooltips.
		powerUpManager = GetComponentInParent<PowerUpManager> ();
	}

	void OnEnable () {
		UpdateUI (PowerUpFactory.Instance.GetMaxPowerUpSize () - powerUpIdInt - 1);
	}

	void OnDestroy() {
		buy.onClick.RemoveAllListeners();
		// Unsubscribing from the static events keeps them from calling a destroyed row.
		PlayerUtils.OnStageLevelUp -= OnStageLevelUp;
		PauseMenu.OnBeforePauseMenuClosed -= OnBeforePauseMenuClosed;
	}
		
	private void OnPowerUpClicked() {
		// Row 1 toggles its tooltip in any game status, and the other rows only while the game
		// waits for input; analytics fire only in the waiting state.
		if (Pools.sharedInstance.game.gameStatus.value == GameStatus.WAITING_INPUT ||  powerUpIdInt == 1 ) {
			GameServices.GetAudioService().PlayEffect("uitap", 1F, 1F, false);
			ToggleSettings (!isToolTipOn);
		}
		if (Pools.sharedInstance.game.gameStatus.value == GameStatus.WAITING_INPUT) {
			switch (powerUpIdInt) {
			case 0:
				AnalyticsUtils.SendUIEvent ("meteor", "ingame_menu");
				break;
			case 1:
				AnalyticsUtils.SendUIEvent ("lightning", "ingame_menu");
				break;				
			}
		}
	}

	public void onWatchRewardedButtonClicked() 
	{
		if (Pools.sharedInstance.game.hasGameStatus && Pools.sharedInstance.game.gameStatus.value.Equals (GameStatus.WAITING_INPUT)) {
			if (Pools.sharedInstance.game.GetGroup (GameMatcher.Enemy).count > 0) {
				// Work happens only while the game waits for input, at least one enemy is alive
				// and an ad is available; otherwise the click only logs or does nothing.
				if (GameServices.GetAdManager ().CanShowRewardedVideo ()) {
					// Buttons are disabled and the power-up is marked used before the ad is
					// shown, only when an ad is available.
					UiUtils.DisablePowerUpButtons ();
					UpdateUI (PowerUpFactory.Instance.GetMaxPowerUpSize () - powerUpIdInt - 1);
					StageUtils.UsePowerUp (PowerUpFactory.Instance.GetPowerUpId (powerUpIdInt));	
					Debug.Log ("Show bro");
					switch (powerUpIdInt) {
					case 0:
						AnalyticsUtils.SendUIEvent ("meteor_rewarded", "ingame_menu");
						break;
					case 1:
						AnalyticsUtils.SendUIEvent ("lightning_rewarded", "ingame_menu");
						break;	
					}
					ToggleSettings (false);
					// The power-up entity is created only inside this callback, after the buttons
					// were already disabled and the power-up marked used.
					GameServices.GetAdManager ().ShowRewardedVideo (() => {
						AnalyticsUtils.SendUIEvent("rewarded", "ingame_menu");
						GameServices.GetAudioService ().PlayEffect ("uitap", 1F, 1F, false);
						switch (powerUpIdInt) {
						case 0:
							Pools.sharedInstance.game.CreateEntity().IsMeteorStrikePowerUp(true);
							break;
						case 1:
							Pools.sharedInstance.game.CreateEntity().IsLightningStrikePowerUp(true);
							break;
						}
					});
				} else {
					Debug.Log ("no video available");
				}
			}
		}
	}

	public void ToggleSettings(bool value)
	{
		// If this row's tooltip is currently closed, every row's tooltip is closed first, so
		// opening one leaves it as the only open tooltip.
		if (!isToolTipOn) {
			powerUpManager.CloseTooltips ();
		}
		isToolTipOn = value;
		// Tweens the left offset over 0.2 s: opening moves it from 30 to -230, widening the
		// container by 260 units to the left, and closing runs in reverse.
		LeanTween.value(gameObject, ResizeToolTip, (isToolTipOn ? 30 : -230) , (isToolTipOn ? -230 : 30), 0.2f);
	}

	private void ResizeToolTip(float value)
	{
		toolTipContainer.offsetMin = new Vector2(value, toolTipContainer.offsetMin.y);
	}			

	private void UpdateUI(int index) {


		// The tooltip button appears once the player's stage level reaches the power-up's unlock
		// stage; for example, an unlock stage of 3 shows it from stage 3 on.
		if (PowerUpFactory.Instance.GetPowerUpUnlockStage (powerUpIdInt) <= PlayerUtils.GetGame().player.stageLevel) {
			openToolTip.gameObject.SetActive (true);
		} else {
			openToolTip.gameObject.SetActive (false);
			
		}

		
		cost.text = PowerUpFactory.Instance.GetPowerUpPrice (powerUpIdInt).ToString ();
		Sprite sprite = PowerUpFactory.Instance.GetPowerUpVisual (powerUpIdInt);

		// A missing sprite makes the icon fully transparent and leaves the previous sprite
		// assigned.
		if (sprite == null) {
			icon.color = new Color (1, 1, 1, 0);
		} else {
			icon.color = new Color (1, 1, 1, 1);
			icon.sprite = sprite;
		}
	}

	public void Buy() {

		// Debounce: a press within BUTTON_TIMEOUT seconds of the last accepted press is ignored
		// and does not reset the timer.
		if (lastClick > Time.time - Constants.BUTTON_TIMEOUT) return;
		lastClick = Time.time;

		// A tutorial ticket makes the purchase free and is consumed below instead of spending
		// currency. If the player can pay but the game isn't waiting for input or no enemy is
		// alive, nothing happens; only an unaffordable press opens the Store.
		if (PlayerUtils.GetGame ().player.hardCurrency >= PowerUpFactory.Instance.GetPowerUpPrice (powerUpIdInt) || TutorialController.ticket) {
			if (Pools.sharedInstance.game.hasGameStatus && Pools.sharedInstance.game.gameStatus.value.Equals (GameStatus.WAITING_INPUT)) {
				if (Pools.sharedInstance.game.GetGroup (GameMatcher.Enemy).count > 0) {
					if (!TutorialController.ticket) {
						PlayerUtils.SpendCurency (PowerUpFactory.Instance.GetPowerUpPrice (powerUpIdInt), Currency.Hard);
						AnalyticsUtils.SendEconSpendEvent ("powerup", PowerUpFactory.Instance.GetPowerUpId(powerUpIdInt), 0, Currency.Hard, PowerUpFactory.Instance.GetPowerUpPrice (powerUpIdInt));
					} else {
						TutorialController.ticket = false;
					}

						
					UpdateUI (PowerUpFactory.Instance.GetMaxPowerUpSize () - powerUpIdInt - 1);
					StageUtils.UsePowerUp (PowerUpFactory.Instance.GetPowerUpId (powerUpIdInt));	
					ToggleSettings (false);

					switch (powerUpIdInt) {
					case 0:
						Pools.sharedInstance.game.CreateEntity().IsMeteorStrikePowerUp(true);
						break;
					case 1:
						Pools.sharedInstance.game.CreateEntity().IsLightningStrikePowerUp(true);
						break;	
					case 2:
						Pools.sharedInstance.game.CreateEntity().IsMeteorStrikePowerUp(true);
						break;
					case 3:
						Pools.sharedInstance.game.CreateEntity().IsMeteorStrikePowerUp(true);
						break;
					case 4:
						Pools.sharedInstance.game.CreateEntity().IsMeteorStrikePowerUp(true);
						break;
					}
				}
			}
		}else {
			Main.GetInstance().menuManager.PresentMenu(MenuSystem.MenuType.Store);
		}
	}

	/// <summary>
	/// Runs from PauseMenu's resume event, so an open tooltip closes before the pause menu is
	/// popped.
	/// </summary>
	public void OnBeforePauseMenuClosed()
	{
		if (isToolTipOn) {
			ToggleSettings (false);
		}
	}

	/// <summary>
	/// A level-up can pass the unlock stage, so the tooltip button's visibility is recomputed.
	/// </summary>
	public void OnStageLevelUp () {
		UpdateUI (PowerUpFactory.Instance.GetMaxPowerUpSize () - powerUpIdInt - 1);
	}
}
