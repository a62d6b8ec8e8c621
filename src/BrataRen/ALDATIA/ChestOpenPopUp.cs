/*
 * Plays the chest-opening reward screen and grants its contents. On appear, the first chest is
 * opened at once: both currencies are credited and saved, a unit is added if a slot is free, and
 * services and UI are updated. Then a timed chain of LeanTween steps moves the gold, diamond and
 * orb markers, sprays pooled coin and diamond particles into the top icons, and finally shows the
 * OK button. Every tween is recorded through the Tweens setter so that a click can fast-forward
 * the whole sequence. The flag appear gates each callback in the chain, so hiding the menu stops
 * any pending steps.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
	public class ChestOpenPopUp : MenuSystem.Menu
	{
		public Button OkButton;
		public GameObject currencyTopContainer;
		public GameObject currencyMiddleContainer;
		[SerializeField] private GameObject gold;
		[SerializeField] private GameObject diamond;
		private GameObject orb;
		[SerializeField] private GameObject goldIcon;
		[SerializeField] private GameObject diamondIcon;
		[SerializeField] private GameObject OrbEarned;
		public GameObject endScreenlight;
		private bool appear;
		private UnitData unit;
		private bool chestHasOrb;
		private int goldAnimCount;
		private int diamondAnimCount;
		/// <summary>
		/// Every pooled coin and diamond taken while the menu is shown, so ReturnParticles can
		/// cancel and return them when it hides.
		/// </summary>
		private List<GameObject> particles;
		private ChestData? chest;
		private bool isFastForwarded;
		/// <summary>
		/// True from appear until EnableCurrencyContainers runs; a click is treated as fast-forward
		/// only in that window.
		/// </summary>
		private bool canEnableFastForward;
		[SerializeField] Animator chestAnimator;
		/// <summary>
		/// Filled only through the Tweens setter, and recreated on each appear.
		/// </summary>
		private List<LTDescr> tweens;

		// Use this for initialization
		void Start()
		{
			OkButton.onClick.AddListener(OnOkButtonClicked);
			particles = new List<GameObject>();
		}

		public void OnOkButtonClicked()
		{
			UiUtils.UpdateNoChestContainerContext(true);
			GameServices.GetAudioService().PlayEffect("uitap");
			_menuManager.Pop();
			// Checked after Pop, so the main menu is pushed only once the last chest is gone.
			if (PlayerUtils.GetChests().Count == 0)
				_menuManager.PresentMenu(MenuSystem.MenuType.Main);
		}

		internal override void Present(Action onComplete)
		{
			onComplete();
		}

		void Update()
		{
			if (MainMenu.tutorialController != null)
			{
				// Runs the tutorial's per-frame logic while this popup is active.
				MainMenu.tutorialController.Update(Time.deltaTime);
			}

			if (canEnableFastForward && !isFastForwarded)
			{
				if (Input.GetMouseButtonDown(0))
				{
					isFastForwarded = true;
					CancelTweens();
					// Normalized time 1 jumps the open animation to its last frame.
					chestAnimator.Play("Chest3D_Open", -1, 1f);
					// CancelTweens has already run every pending onComplete, so the sequence lands
					// at its end state without playing in between.
					UiUtils.CancelChestOpenPopupAnimation();
				}
			}
		}

		/// <summary>
		/// Needs chestHasOrb to be cleared beforehand, because it sets it only when a unit is
		/// added.
		/// </summary>
		public void OpenChest()
		{
			chest = PlayerUtils.GetFirstChest();
			if (chest.HasValue)
			{
				GameServices.GetAudioService().PlayEffect("chestdropped");
				PlayerUtils.EarnCurrency(chest.Value.hardCurrency, Currency.Hard, save: true);
				PlayerUtils.EarnCurrency(chest.Value.softCurrency, Currency.Soft, save: true);
				AnalyticsUtils.SendEconEarnEvent("chest", chest.Value.earnedStage, Currency.Hard, chest.Value.hardCurrency);
				AnalyticsUtils.SendEconEarnEvent("chest", chest.Value.earnedStage, Currency.Soft, chest.Value.softCurrency);
				PlayerUtils.OpenChest(chest.Value, true);
				// ChestPopUp writes this flag before presenting the menu; it is reported as
				// "diamond" or "time".
				string openBy = GameServices.GetDB().GetBool("openedWithHardCurrency") ? "diamond" : "time";
				if (UnitUtils.IsUnitSlotAvailable())
				{
					UnitType slot = UnitUtils.GetAvailableSlot();
					// The level is read before AddNewUnit changes the slot.
					AnalyticsUtils.SendChestOpenEvent(openBy, chest.Value.softCurrency, chest.Value.hardCurrency, UnitUtils.GetUnitLevel(slot), slot);
					unit = UnitUtils.AddNewUnit(slot);
					chestHasOrb = true;
				}
				else
				{
					// With no free slot, no unit is granted, and the event reports level 0 with
					// Frontline as a placeholder slot.
					AnalyticsUtils.SendChestOpenEvent(openBy, chest.Value.softCurrency, chest.Value.hardCurrency, 0, UnitType.Frontline);
				}

				GameServices.GetChestService().OpenChest();
				UiUtils.UpdateChestOpenPopupContext(chest.Value.softCurrency, chest.Value.hardCurrency);
				UiUtils.UpdateContext();
				if (PlayerUtils.GetChests().Count == 0)
					UiUtils.UpdateNoChestContainerContext(true);
				else
					GameServices.GetChestService().CheckChestState();
			}
		}

		void MoveGoldDiamond()
		{
			// A delayed call may fire after the menu has hidden; appear turns it into a no-op
			// then.
			if (appear)
			{
				// Reached when CancelTweens invokes this delayed call after a click: items are
				// placed at their targets at once, and EnableCurrencyContainers is called
				// directly.
				if (isFastForwarded)
				{
					gold.SetActive(true);
					diamond.SetActive(true);
					OrbEarned.SetActive(chestHasOrb);
					if (chestHasOrb)
					{
						orb = ObjectPool.GetInstance().GetObject("Orb");
						orb.GetComponent<SpriteRenderer>().sprite = UnitVisualFactory.Instance.GetUnitVisual(unit.powerLevel).visual;
						orb.transform.position = Vector3.zero;
						orb.SetActive(true);
						// These are the same target positions that the animated branch tweens to.
						orb.transform.position = new Vector3(0f, 5f, 61.66f);
					}

					gold.transform.position = new Vector3(-2.93f, 3.87f, 61.66f);
					diamond.transform.position = new Vector3(1.37f, 3.87f, 61.66f);
					EnableCurrencyContainers();
				}
				else
				{
					Debug.Log(" chest has orb : " + chestHasOrb);
					gold.SetActive(true);
					diamond.SetActive(true);
					OrbEarned.SetActive(chestHasOrb);
					if (chestHasOrb)
					{
						orb = ObjectPool.GetInstance().GetObject("Orb");
						orb.GetComponent<SpriteRenderer>().sprite = UnitVisualFactory.Instance.GetUnitVisual(unit.powerLevel).visual;
						orb.transform.position = Vector3.zero;
						orb.SetActive(true);
						Tweens = LeanTween.move(orb, new Vector3(0f, 5f, 61.66f), 0.5f);
					}

					Tweens = LeanTween.move(gold, new Vector3(-2.93f, 3.87f, 61.66f), 0.5f);
					// Only the diamond tween carries the completion callback, so the containers
					// open after the last of the three 0.5 s moves.
					Tweens = LeanTween.move(diamond, new Vector3(1.37f, 3.87f, 61.66f), 0.5f).setOnComplete(EnableCurrencyContainers);
				}
			}
		}

		void MoveBackGoldDiamond()
		{
			LeanTween.cancel(gold);
			LeanTween.cancel(diamond);
			// Returns every item to its start position and hides it, ready for the next appear.
			ObjectPool.GetInstance().ReturnObject(orb);
			gold.transform.position = new Vector3(-0.6f, -3.68f, 61.66f);
			diamond.transform.position = new Vector3(0.7f, -3.96f, 61.66f);
			gold.SetActive(false);
			diamond.SetActive(false);
			OrbEarned.SetActive(false);
			// A zero-duration scale followed by a cancel resets the icon to unit scale and stops
			// any pulse still running.
			LeanTween.scale(goldIcon, Vector3.one, 0);
			LeanTween.cancel(goldIcon);
			LeanTween.scale(diamondIcon, Vector3.one, 0);
			LeanTween.cancel(diamondIcon);
		}

		/// <summary>
		/// Emits one coin and reschedules itself. For example, softCurrency 500 gives 500/100 = 5,
		/// so coins are made at counts 1 through 5 and the delay is -0.005*5+0.125 = 0.1 s. A count
		/// of 0 still emits one coin. Relies on chest having been set by OpenChest.
		/// </summary>
		void StartFirstGoldAnimation()
		{
			if (appear)
			{
				goldAnimCount++;
				GameObject goldObject = ObjectPool.GetInstance().GetObject("Coin");
				particles.Add(goldObject);
				// Starts at the gold marker's position, bursts to a random point above it in 0.3
				// s, then flies to goldIcon.
				goldObject.transform.position = new Vector3(-2.93f, 3.87f, 61.66f);
				goldObject.transform.localScale = new Vector3(1.37f, 1.7f, 1.7f);
				goldObject.SetActive(true);
				float x = UnityEngine.Random.Range(-4.5f, -1.5f);
				float y = UnityEngine.Random.Range(5.7f, 7.26f);
				Tweens = LeanTween.rotateAround(goldObject, new Vector3(0, 1, 0), 1000f, 0.8f);
				Tweens = LeanTween.move(goldObject, new Vector3(x, y, 61.66f), 0.3f).setOnComplete(() => { StartSecondGoldAnimation(goldObject); });
				if (goldAnimCount < (chest.Value.softCurrency / 100f))
					Tweens = LeanTween.delayedCall((-0.005f * ((chest.Value.softCurrency / 100f))) + 0.125f, StartFirstGoldAnimation);
			}
		}

		void StartSecondGoldAnimation(GameObject goldObject)
		{
			if (appear)
			{
				Tweens = LeanTween.move(goldObject, goldIcon.transform.position, 0.4f).setOnComplete(() => { DestroyGold(goldObject); });
			}
		}

		/// <summary>
		/// Each coin that arrives returns to the pool and pulses its icon.
		/// </summary>
		void DestroyGold(GameObject go)
		{
			ObjectPool.GetInstance().ReturnObject(go);
			StartUiAnimation(goldIcon);
		}

		void DestroyDiamond(GameObject go)
		{
			ObjectPool.GetInstance().ReturnObject(go);
			StartUiAnimation(diamondIcon);
		}

		void StartUiAnimation(GameObject obj)
		{
			GameServices.GetAudioService().PlayEffect("prizecount");
			obj.transform.localScale = Vector3.one;
			// Scales to 1.2 in 0.05 s and back once.
			Tweens = LeanTween.scale(obj, Vector3.one * 1.2f, 0.05f).setLoopPingPong(1);
		}

		/// <summary>
		/// Works like the gold chain, but the count limit is hardCurrency itself, not divided by
		/// 100. For example, 3 gives 3 diamonds spaced -0.005*0.03+0.125 = 0.12485 s apart.
		/// </summary>
		void StartFirstDiamondAnimation()
		{
			if (appear)
			{
				diamondAnimCount++;
				GameObject diamondObject = ObjectPool.GetInstance().GetObject("Diamond");
				particles.Add(diamondObject);
				diamondObject.transform.position = new Vector3(2.12f, 3.87f, 61.66f);
				diamondObject.transform.localScale = new Vector3(1.13f, 1.13f, 1.13f);
				diamondObject.SetActive(true);
				float x = UnityEngine.Random.Range(1.5f, 4.5f);
				float y = UnityEngine.Random.Range(5.7f, 7.26f);
				Tweens = LeanTween.rotateAround(diamondObject, new Vector3(0, 1, 0), 1000f, 0.8f);
				Tweens = LeanTween.move(diamondObject, new Vector3(x, y, 61.66f), 0.3f).setOnComplete(() => { StartSecondDiamondAnimation(diamondObject); });
				if (diamondAnimCount < chest.Value.hardCurrency)
					Tweens = LeanTween.delayedCall((-0.005f * ((chest.Value.hardCurrency / 100f))) + 0.125f, StartFirstDiamondAnimation);
			}
		}

		void StartSecondDiamondAnimation(GameObject diamondObject)
		{
			if (appear)
			{
				Tweens = LeanTween.move(diamondObject, diamondIcon.transform.position, 0.4f).setOnComplete(() => { DestroyDiamond(diamondObject); });
			}
		}

		/// <summary>
		/// Reached either at the end of the diamond tween or through the fast-forward paths.
		/// Positions are reapplied so that both paths finish in the same place.
		/// </summary>
		void EnableCurrencyContainers()
		{
			OkButton.gameObject.SetActive(true);
			canEnableFastForward = false;
			gold.transform.position = new Vector3(-2.93f, 3.87f, 61.66f);
			diamond.transform.position = new Vector3(1.37f, 3.87f, 61.66f);
			// Particle bursts play only on the unskipped path.
			if (!isFastForwarded)
			{
				StartFirstGoldAnimation();
				StartFirstDiamondAnimation();
			}

			currencyTopContainer.SetActive(true);
			currencyMiddleContainer.SetActive(true);
		}

		void DisableCurrencyContainers()
		{
			currencyTopContainer.SetActive(false);
			currencyMiddleContainer.SetActive(false);
		}

		internal override void OnMenuWillAppear()
		{
			base.OnMenuWillAppear();
			// Must exist before the first Tweens assignment below.
			tweens = new List<LTDescr>();
			// The light turns one full turn every 40 s, repeated; it is cancelled by object in
			// OnMenuWillDisappear.
			Tweens = LeanTween.rotateAround(endScreenlight, Vector3.forward, -360, 40f).setRepeat(999);
			isFastForwarded = false;
			canEnableFastForward = true;
			OkButton.gameObject.SetActive(false);
			appear = true;
			goldAnimCount = 0;
			diamondAnimCount = 0;
			chestHasOrb = false;
			OpenChest();
			GameServices.GetAudioService().PauseMusic();
			GameServices.GetAudioService().PlayEffect("chestunlocked");
			// Starts the reveal chain 2.5 s after appear; a click before then runs it immediately
			// through CancelTweens.
			Tweens = LeanTween.delayedCall(2.5f, MoveGoldDiamond);
		}

		internal override void OnMenuWillDisappear()
		{
			base.OnMenuWillDisappear();
			LeanTween.cancel(endScreenlight);
			// Cleared before the cleanup so that any in-flight callbacks do nothing.
			appear = false;
			GameServices.GetAudioService().UnpauseMusic();
			MoveBackGoldDiamond();
			DisableCurrencyContainers();
			ReturnParticles();
			GameServices.GetChestService().CheckChestState();
		}

		void ReturnParticles()
		{
			// Null entries are skipped.
			foreach (GameObject p in particles)
			{
				if (p != null)
				{
					LeanTween.cancel(p);
					ObjectPool.GetInstance().ReturnObject(p);
				}
			}
			particles.Clear();
		}

		/// <summary>
		/// Setter-only property: each assignment appends the tween to the list so that CancelTweens
		/// can reach it.
		/// </summary>
		LTDescr Tweens { set { tweens.Add(value); } }

		void CancelTweens()
		{
			for (int i = 0; i < tweens.Count; i++)
			{
				// The completion is run before the cancel, which is what advances the sequence to
				// its end state on fast-forward.
				if (tweens[i].onComplete != null)
					tweens[i].onComplete();
				LeanTween.cancel(tweens[i].ltRect, tweens[i].uniqueId);
			}
			tweens.Clear();
		}
	}
}
