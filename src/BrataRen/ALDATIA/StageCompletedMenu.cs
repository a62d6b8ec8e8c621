/*
 * Runs the end-of-stage chest reward screen. When the menu appears, it opens the player's last
 * chest, pays out its currencies, and may add a new unit (an "orb"). After 2.5 s it moves the gold
 * and diamond objects into place and sends pooled coin and diamond pieces flying to their icons.
 * Every tween is stored in a list, so a tap can finish them all at once (fast-forward) until the
 * currency containers are shown. The rewarded-video button pays a multiplied share of the chest's
 * soft currency and returns to the main menu. Leaving the menu cancels the animations and returns
 * every pooled object.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Context;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
	/// <summary>
	/// Menu shown after a stage is cleared; the menu system calls the appear and disappear hooks,
	/// which reset and tear down all of the state below.
	/// </summary>
	public class StageCompletedMenu : MenuSystem.Menu
	{
		public Button HomeButtonStageCompleted;
		public Button WatchRewardedButton;

		public GameObject currencyTopContainer;
		public GameObject currencyMiddleContainer;

		public GameObject endScreenlight;

		[SerializeField]
		private GameObject gold;
		[SerializeField]
		private GameObject diamond;
		private GameObject orb;

		[SerializeField]
		private GameObject goldIcon;
		[SerializeField]
		private GameObject diamondIcon;
		[SerializeField]
		private GameObject OrbEarned;

		/// <summary>
		/// True only between OnMenuWillAppear and OnMenuWillDisappear; every delayed animation step
		/// checks it, so callbacks that fire after the menu has gone start nothing new.
		/// </summary>
		private bool appear;

		private UnitData unit;
		/// <summary>
		/// Set by OpenChest only when a unit slot was free and a unit was added; it decides whether
		/// the orb is shown.
		/// </summary>
		private bool chestHasOrb;

		private int goldAnimCount;
		private int diamondAnimCount;
		private List<GameObject> particles;

		/// <summary>
		/// Null when PlayerUtils.GetLastChest returned nothing; the animation steps read
		/// chest.Value and so need a chest.
		/// </summary>
		private ChestData? chest;

		/// <summary>
		/// Kept so the rewarded-video callback can compute its bonus after OpenChest has already
		/// paid the chest out.
		/// </summary>
		private int softCurrencyAmount;

		/// <summary>
		/// A tap sets isFastForwarded only while canEnableFastForward is true, which is from
		/// appearing until EnableCurrencyContainers runs.
		/// </summary>
		private bool isFastForwarded;
		private bool canEnableFastForward;

		/// <summary>
		/// Recreated on each appear and filled only through the Tweens setter, so CancelTweens can
		/// complete and stop every animation this menu started.
		/// </summary>
		private List<LTDescr> tweens;

		[SerializeField]
		private Animator chestAnimator;

		void Start()
		{
			HomeButtonStageCompleted.onClick.AddListener (onHomeButtonClicked);
			WatchRewardedButton.onClick.AddListener (onWatchRewardedButtonClicked);

			particles = new List<GameObject> ();
		}

		public void onHomeButtonClicked()
		{
			GameServices.GetAudioService ().PlayEffect ("uitap", 1.0f);
			ClosePopup ();
		}

		private void ClosePopup()
		{
			_menuManager.PresentMenu (MenuSystem.MenuType.Main);
		}

		public void onWatchRewardedButtonClicked()
		{
			// The rewarded status is cleared before the availability check, so it stays off
			// whether or not a video is shown.
			UiUtils.UpdateRewardedStatus (false);
			if (GameServices.GetAdManager ().CanShowRewardedVideo ()) {
				AnalyticsUtils.SendUIEvent ("extra_gold_rewarded", "stage_completed");
				GameServices.GetAdManager ().ShowRewardedVideo (() => {
					AnalyticsUtils.SendUIEvent ("rewarded", "stage_completed");
					GameServices.GetAudioService ().PlayEffect ("uitap", 1.0f);
					// The cast truncates: with 250 soft currency and a multiplier of 1.5, the
					// player earns 375; a product of 12.9 would pay 12.
					int earnedSoftCurrency = (int) (softCurrencyAmount * Constants.CHEST_REWARDED_MULTIPLIER);
					PlayerUtils.EarnCurrency (earnedSoftCurrency, Currency.Soft, false);
					AnalyticsUtils.SendEconEarnEvent ("rewarded", chest.Value.earnedStage, Currency.Soft, earnedSoftCurrency);
					ClosePopup ();
				});
			} else {
				Debug.Log ("no video available");
			}
		}

		internal override void Present(Action onComplete) 
		{
			onComplete ();
		}

		void Update()
		{
			if (MainMenu.tutorialController != null) {
				MainMenu.tutorialController.Update (Time.deltaTime);
			}

			// The first tap is accepted only while the reward animation is still running; the
			// isFastForwarded check makes later taps do nothing.
			if (canEnableFastForward && ! isFastForwarded && Input.GetMouseButtonDown (0)) {
				isFastForwarded = true;
				// Each tracked tween still running has its completion run here, including the 2.5 s
				// delayed MoveGoldDiamond if it has not run yet. It therefore runs at once with
				// isFastForwarded already true and takes the instant branch.
				CancelTweens ();

				// Normalized time 1 jumps the chest animation straight to its last frame.
				chestAnimator.Play("Chest3D_Open", -1 , 1);

				UiUtils.CancelChestOpenPopupAnimation ();
			}
		}

		public void OpenChest()
		{
			// Rewards are granted here, before any animation runs, so closing the menu early does
			// not lose them.
			chest = PlayerUtils.GetLastChest ();

			if (chest != null) {
				softCurrencyAmount = chest.Value.softCurrency;
				PlayerUtils.EarnCurrency (chest.Value.hardCurrency, Currency.Hard, false);
				PlayerUtils.EarnCurrency (chest.Value.softCurrency, Currency.Soft, false);
				AnalyticsUtils.SendEconEarnEvent ("chest", chest.Value.earnedStage, Currency.Hard, chest.Value.hardCurrency);
				AnalyticsUtils.SendEconEarnEvent ("chest", chest.Value.earnedStage, Currency.Soft, chest.Value.softCurrency);

				PlayerUtils.OpenChest (chest.Value, true);

				// A free unit slot turns the chest's unit into a new unit and sets chestHasOrb;
				// otherwise the analytics event reports level 0 with Frontline as the type.
				if (UnitUtils.IsUnitSlotAvailable ()) {
					UnitType type = UnitUtils.GetAvailableSlot ();
					AnalyticsUtils.SendChestOpenEvent ("end", chest.Value.softCurrency, chest.Value.hardCurrency, UnitUtils.GetUnitLevel(type), type);
					unit = UnitUtils.AddNewUnit (type);
					chestHasOrb = true;
					TutorialController.context.AddTrigger ("orb_gained");
				} else {
					AnalyticsUtils.SendChestOpenEvent ("end", chest.Value.softCurrency, chest.Value.hardCurrency, 0, UnitType.Frontline);
				}

				UiUtils.UpdateChestOpenPopupContext (chest.Value.softCurrency, chest.Value.hardCurrency);
				UiUtils.UpdateContext ();

				// When the last chest was just opened, the no-chest container is shown; otherwise
				// the chest service rechecks the remaining chests.
				if (PlayerUtils.GetChests ().Count == 0) {
					UiUtils.UpdateNoChestContainerContext (true);
				} else {
					GameServices.GetChestService ().CheckChestState ();
				}
			}
		}

		private void MoveGoldDiamond()
		{
			// Both branches show the same objects. The instant branch places them at their final
			// positions at once, while the animated branch tweens them there over 0.5 s and only
			// then enables the containers.
			if (appear) {
				if (isFastForwarded) {
					Debug.Log ("(instant) chest has orb : " + chestHasOrb);
					gold.SetActive (true);
					diamond.SetActive (true);
					OrbEarned.SetActive (chestHasOrb);

					if (chestHasOrb) {
						orb = ObjectPool.GetInstance ().GetObject ("Orb");
						orb.GetComponent<SpriteRenderer> ().sprite = UnitVisualFactory.Instance.GetUnitVisual (unit.powerLevel).visual;
						orb.transform.position = Vector3.zero;
						orb.SetActive (true);

						orb.transform.position = new Vector3 (0.0f, 5.0f, 61.66f);

						// Normalized time 1 shows the orb animation already finished.
						orb.GetComponent<Animator>().Play("ChestOpenUnit", -1 , 1);
					}

					gold.transform.position = new Vector3 (-2.93f, 3.87f, 61.66f);
					diamond.transform.position = new Vector3 (1.37f, 3.87f, 61.66f);
					EnableCurrencyContainers ();
				} else {
					Debug.Log ("(animated) chest has orb : " + chestHasOrb);
					gold.SetActive (true);
					diamond.SetActive (true);
					OrbEarned.SetActive (chestHasOrb);

					if (chestHasOrb) {
						orb = ObjectPool.GetInstance ().GetObject ("Orb");
						orb.GetComponent<SpriteRenderer> ().sprite = UnitVisualFactory.Instance.GetUnitVisual (unit.powerLevel).visual;
						orb.transform.position = Vector3.zero;
						orb.SetActive (true);

						// The orb and gold tweens need no callback; only the diamond tween's
						// completion enables the containers, since all three tweens share the same
						// 0.5 s length.
						Tweens = LeanTween.move (orb, new Vector3 (0.0f, 5.0f, 61.66f), 0.5f);
					}

					Tweens = LeanTween.move (gold, new Vector3 (-2.93f, 3.87f, 61.66f), 0.5f);
					Tweens = LeanTween.move (diamond, new Vector3 (1.37f, 3.87f, 61.66f), 0.5f).setOnComplete (() => {
						EnableCurrencyContainers ();
					});
				}
			}
		}

		private void MoveBackGoldDiamond()
		{

			// Stops any move tween still running on the gold and diamond, then puts them back at
			// their hidden start positions.
			LeanTween.cancel (gold);
			LeanTween.cancel (diamond);
			ObjectPool.GetInstance ().ReturnObject (orb);
			orb = null;

			gold.transform.position = new Vector3 (-0.6f, -3.68f, 61.66f);
			diamond.transform.position = new Vector3 (0.7f, -3.96f, 61.66f);
			gold.SetActive (false);
			diamond.SetActive (false);
			OrbEarned.SetActive (false);

			// A zero-length scale tween followed by a cancel resets the icons to scale 1, undoing
			// a ping-pong that was cut off midway.
			LeanTween.scale (goldIcon, Vector3.one, 0.0f);
			LeanTween.cancel (goldIcon);
			LeanTween.scale (diamondIcon, Vector3.one, 0.0f);
			LeanTween.cancel (diamondIcon);
		}

		private void StartFirstGoldAnimation()
		{
			// Spawns one coin and schedules the next while the count stays below softCurrency /
			// 100. With 500 it runs with counts 1 to 5 and stops at 5, so 5 coins; 250 gives 3
			// coins; 0 still gives 1 coin.
			if (appear) {
				goldAnimCount++;
				GameObject goldObject = ObjectPool.GetInstance ().GetObject ("Coin");
				particles.Add (goldObject);
				goldObject.transform.position = new Vector3 (-2.93f, 3.87f, 61.66f);
				goldObject.transform.localScale = new Vector3 (1.37f, 1.7f, 1.7f);
				goldObject.SetActive (true);

				float newPosX = UnityEngine.Random.Range (-4.5f, -1.5f);
				float newPosY = UnityEngine.Random.Range (5.7f, 7.26f);

				Tweens = LeanTween.rotateAround (goldObject, new Vector3(0, 1, 0), 1000, 0.8f);
				Tweens = LeanTween.move (goldObject, new Vector3 (newPosX, newPosY, 61.66f), 0.3f).setOnComplete (() => {
					StartSecondGoldAnimation(goldObject);
				});

				if (goldAnimCount < (chest.Value.softCurrency / 100.0f)) {
					// The gap between coins shrinks as the chest grows: 500 soft currency gives
					// -0.005 × 5 + 0.125 = 0.1 s, and it reaches 0 at 2500.
					Tweens = LeanTween.delayedCall (-0.005f * (chest.Value.softCurrency / 100.0f) + 0.125f, StartFirstGoldAnimation);
				}
			}
		}

		private void StartSecondGoldAnimation(GameObject goldObject)
		{
			if (appear) {
				// The target is read when this second leg starts, so the coin flies to wherever
				// the gold icon is at that moment.
				Tweens = LeanTween.move (goldObject, goldIcon.transform.position, 0.4f).setOnComplete (() => {
					DestroyGold(goldObject);
				});
			}
		}

		private void DestroyGold(GameObject go)
		{
			// Removed from particles before it returns to the pool, so ReturnParticles never
			// returns it twice.
			particles.Remove (go);
			ObjectPool.GetInstance ().ReturnObject (go);

			StartUiAnimation (goldIcon);
		}

		private void DestroyDiamond(GameObject go)
		{
			particles.Remove (go);
			ObjectPool.GetInstance ().ReturnObject (go);

			StartUiAnimation (diamondIcon);
		}

		private void StartUiAnimation(GameObject obj)
		{
			GameServices.GetAudioService ().PlayEffect ("prizecount", 1.0f);
			obj.transform.localScale = Vector3.one;
			// Each arriving piece plays the count sound and pulses the icon up to 1.2 and back;
			// one ping-pong loop takes 0.05 s each way.
			Tweens = LeanTween.scale (obj, Vector3.one * 1.2f, 0.05f).setLoopPingPong (1);
		}

		private void StartFirstDiamondAnimation()
		{
			if (appear) {
				diamondAnimCount++;
				GameObject diamondObject = ObjectPool.GetInstance ().GetObject ("Diamond");
				particles.Add (diamondObject);
				diamondObject.transform.position = new Vector3 (2.12f, 3.87f, 61.66f);
				diamondObject.transform.localScale = new Vector3 (1.13f, 1.13f, 1.13f);
				diamondObject.SetActive (true);

				float newPosX = UnityEngine.Random.Range (1.5f, 4.5f);
				float newPosY = UnityEngine.Random.Range (5.7f, 7.26f);

				Tweens = LeanTween.rotateAround (diamondObject, new Vector3(0, 1, 0), 1000, 0.8f);
				Tweens = LeanTween.move (diamondObject, new Vector3 (newPosX, newPosY, 61.66f), 0.3f).setOnComplete (() => {
					StartSecondDiamondAnimation (diamondObject);
				});

				// The diamond count uses hardCurrency directly, so 3 diamonds spawn 3 pieces. The
				// gap still uses hardCurrency / 100: for 3 that is about 0.125 s.
				if (diamondAnimCount < chest.Value.hardCurrency) {
					Tweens = LeanTween.delayedCall (-0.005f * (chest.Value.hardCurrency / 100.0f) + 0.125f, StartFirstDiamondAnimation);
				}
			}
		}

		private void StartSecondDiamondAnimation(GameObject diamondObject)
		{
			if (appear) {
				Tweens = LeanTween.move (diamondObject, diamondIcon.transform.position, 0.4f).setOnComplete (() => {
					DestroyDiamond (diamondObject);
				});
			}
		}

		private void EnableCurrencyContainers()
		{
			HomeButtonStageCompleted.gameObject.SetActive (true);
			// Once the containers show, fast-forward is closed off; CancelTweens may already have
			// run, or the animations are under way.
			canEnableFastForward = false;

			gold.transform.position = new Vector3 (-2.93f, 3.87f, 61.66f);
			diamond.transform.position = new Vector3 (1.37f, 3.87f, 61.66f);

			// After a fast-forward the flying pieces are skipped; the containers and home button
			// still appear.
			if (! isFastForwarded) {
				StartFirstGoldAnimation ();
				StartFirstDiamondAnimation ();
			}

			currencyTopContainer.SetActive (true);
			currencyMiddleContainer.SetActive (true);
		}

		private void DisableCurrencyContainers()
		{
			currencyTopContainer.SetActive (false);
			currencyMiddleContainer.SetActive (false);
		}

		internal override void OnMenuWillAppear()
		{
			base.OnMenuWillAppear ();
			GameServices.GetAudioService().PauseMusic();
			tweens = new List<LTDescr> ();
			// The light keeps spinning -360° every 40 s, repeated 999 times, until
			// OnMenuWillDisappear cancels it. It is added to tweens, so fast-forward cancels it as
			// well.
			Tweens = LeanTween.rotateAround (endScreenlight, Vector3.forward, -360, 40.0f).setRepeat(999);

			// All per-showing state is reset before OpenChest, because OpenChest may set
			// chestHasOrb to true.
			isFastForwarded = false;
			canEnableFastForward = true;

			HomeButtonStageCompleted.gameObject.SetActive (false);

			appear = true;

			goldAnimCount = 0;
			diamondAnimCount = 0;
			chestHasOrb = false;

			OpenChest ();

			GameServices.GetAudioService ().PlayEffect("chestunlocked", 1.0f);

			// This delayed call is stored in tweens, so a fast-forward tap during the 2.5 s runs
			// MoveGoldDiamond at once.
			Tweens = LeanTween.delayedCall (2.5f, MoveGoldDiamond);

			UiUtils.UpdateRewardedStatus(GameServices.GetAdManager().CanShowRewardedVideo());
		}

		internal override void OnMenuWillDisappear()
		{
			base.OnMenuWillDisappear ();
			LeanTween.cancel (endScreenlight);
			// Cleared before the cleanup below, so any callback it triggers finds appear false and
			// starts nothing.
			appear = false;

			MoveBackGoldDiamond ();
			DisableCurrencyContainers ();
			ReturnParticles ();

			GameServices.GetAudioService().UnpauseMusic();
		}

		private void ReturnParticles()
		{
			foreach (GameObject particle in particles) {
				if (particle != null) {
					// Each piece's tweens are stopped before it goes back to the pool, so a reused
					// object is not moved by this menu's tweens.
					LeanTween.cancel (particle);
					ObjectPool.GetInstance ().ReturnObject (particle);
				}
			}
			particles.Clear ();
		}

		/// <summary>
		/// Write-only shorthand: assigning to Tweens appends to the tweens list, which
		/// OnMenuWillAppear must have created first.
		/// </summary>
		private LTDescr Tweens
		{
			set
			{
				tweens.Add (value);
			}
		}

		private void CancelTweens()
		{
			for (int i = 0; i < tweens.Count; i++) {
				// Count is reread each pass, so tweens added by these callbacks are also completed
				// and cancelled. A tween that has already finished is not completed again.
				if (tweens [i].onComplete != null && LeanTween.isTweening (tweens [i].uniqueId)) {
					tweens [i].onComplete.Invoke ();
				}
				LeanTween.cancel (tweens [i].ltRect, tweens [i].uniqueId);
			}

			// Clearing leaves fast-forward with nothing left to cancel; new tweens added
			// afterwards start a fresh list.
			tweens.Clear ();
		}
	}
}
