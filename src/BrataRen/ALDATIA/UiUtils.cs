/*
 * Pushes display state into the "ui" data context by string key, and raises static events that
 * other code can subscribe to. Grid tiles get randomly placed sprite variants with a fixed count
 * per variant. The treasury panel switches between four states, and remaining time is turned into
 * short text. A window of stages around the player's current stage is written as map pins and can
 * be slid sideways after a delay. Values from StageUtils and PlayerUtils are copied into context
 * keys here.
 */
using UnityEngine;
using System.Collections.Generic;
using BrataRen.DataBinding.Core;

namespace BrataRen.ALDATIA {
    public static class UiUtils {
		/// <summary>
		/// Looked up from ContextManager on every access rather than cached.
		/// </summary>
		static Context uiContext {
			get {
				return ContextManager.Inst["ui"];
			}
		}

		/// <summary>
		/// Raised through the matching methods below, which check for subscribers first because
		/// invoking an event with no handlers throws NullReferenceException.
		/// </summary>
		public static event System.Action OnDisablePowerUpButtons;
		public static event System.Action OnEnablePowerUpButtons;
		public static event System.Action OnOpenAttackContainerStatus;
		public static event System.Action OnCloseAttackContainerStatus;
		public static event System.Action OnOpenFastForwardButton;
		public static event System.Action OnCloseFastForwardButton;
		public static event System.Action OnCloseMageAnimation;

		/// <summary>
		/// Refreshes the rewarded-video keys from the ad manager before notifying;
		/// EnablePowerUpButtons does the same.
		/// </summary>
		public static void DisablePowerUpButtons () {
			UpdateRewardedStatus(GameServices.GetAdManager().CanShowRewardedVideo());
			if (OnDisablePowerUpButtons != null) {
				OnDisablePowerUpButtons();
			}
		}

		public static void EnablePowerUpButtons () {
			UpdateRewardedStatus(GameServices.GetAdManager().CanShowRewardedVideo());
			if (OnEnablePowerUpButtons != null) {
				OnEnablePowerUpButtons();
			}
		}

		public static void OpenAttackContainerStatus () {
			if (OnOpenAttackContainerStatus != null) {
				OnOpenAttackContainerStatus();
			}
		}

		public static void CloseAttackContainerStatus () {
			if (OnCloseAttackContainerStatus != null) {
				OnCloseAttackContainerStatus();
			}
		}

		public static void OpenFastForwardButton () {
			if (OnOpenFastForwardButton != null) {
				OnOpenFastForwardButton();
			}
		}

		public static void CloseFastForwardButton () {
			if (OnCloseFastForwardButton != null) {
				OnCloseFastForwardButton();
			}
		}

		public static void CloseMageAnimation () {
			if (OnCloseMageAnimation != null) {
				OnCloseMageAnimation();
			}
		}

		/// <summary>
		/// Turns rewarded options off; they come back when a power-up button method rereads ad
		/// availability.
		/// </summary>
		public static void UpdateContext () {
			UpdateMap();
			UpdateChestCountContext();
			UpdateRewardedStatus(false);
		}

		/// <summary>
		/// Fills 54 tiles. Grass and detail pools of 54 ids each are built with a random number of
		/// each variant, and the rest are id 0. Each tile then draws one entry from each pool
		/// without replacement, so variant counts are exact while their positions are random. Base
		/// sprites are picked independently for each tile.
		/// </summary>
		public static void UpdateGrids () {
			List<string> grass = new List<string>();
			List<string> details = new List<string>();
			// Integer Random.Range excludes its upper bound, so these yield 16 to 20, 11 to 15 and
			// 7 to 11 entries.
			int totalGrass1 = Random.Range(16, 21);
			int totalGrass2 = Random.Range(11, 16);
			int totalGrass3 = Random.Range(7, 12);
			for (int i = 1; i <= 54; i++) {
				if (totalGrass1 > 0) {
					grass.Add("1");
					totalGrass1--;
				} else if (totalGrass2 > 0) {
					grass.Add("2");
					totalGrass2--;
				} else if (totalGrass3 > 0) {
					grass.Add("3");
					totalGrass3--;
				} else {
					grass.Add("0");
				}
			}

			// With exclusive upper bounds, each call here returns its lower value, and Range(1, 1)
			// returns 1, so the pool always holds 16 detail ids and 38 zeros.
			int totalDetails1 = Random.Range(1, 2);
			int totalDetails2 = Random.Range(1, 2);
			int totalDetails3 = Random.Range(1, 1);
			int totalDetails4 = Random.Range(2, 3);
			int totalDetails5 = Random.Range(1, 1);
			int totalDetails6 = Random.Range(1, 2);
			int totalDetails7 = Random.Range(2, 3);
			int totalDetails8 = Random.Range(3, 4);
			int totalDetails9 = Random.Range(2, 3);
			int totalDetails10 = Random.Range(2, 3);
			for (int i = 1; i <= 54; i++) {
				if (totalDetails1 > 0) {
					details.Add("1");
					totalDetails1--;
				} else if (totalDetails2 > 0) {
					details.Add("2");
					totalDetails2--;
				} else if (totalDetails3 > 0) {
					details.Add("3");
					totalDetails3--;
				} else if (totalDetails4 > 0) {
					details.Add("4");
					totalDetails4--;
				} else if (totalDetails5 > 0) {
					details.Add("5");
					totalDetails5--;
				} else if (totalDetails6 > 0) {
					details.Add("6");
					totalDetails6--;
				} else if (totalDetails7 > 0) {
					details.Add("7");
					totalDetails7--;
				} else if (totalDetails8 > 0) {
					details.Add("8");
					totalDetails8--;
				} else if (totalDetails9 > 0) {
					details.Add("9");
					totalDetails9--;
				} else if (totalDetails10 > 0) {
					details.Add("10");
					totalDetails10--;
				} else {
					details.Add("0");
				}
			}

			var sprites = LoadSprites();
			for (int i = 1; i <= 54; i++) {
				// Picks base 1, 2 or 3, since the upper bound 4 is excluded.
				var baseId = Random.Range(1, 4);
				uiContext.SetValue(string.Format("grid.{0}.base", i), GetSpriteFromPack(sprites, "Base" + baseId));
				// Removing the drawn entry uses every pool id exactly once across the 54 tiles.
				var detailI = Random.Range(0, details.Count);
				var detailId = details[detailI];
				details.RemoveAt(detailI);
				uiContext.SetValue(string.Format("grid.{0}.detail", i), GetSpriteFromPack(sprites, "detail" + detailId));
				var grassI = Random.Range(0, grass.Count);
				var grassId = grass[grassI];
				grass.RemoveAt(grassI);
				uiContext.SetValue(string.Format("grid.{0}.grass", i), GetSpriteFromPack(sprites, "grass" + grassId));
			}
		}

		/// <summary>
		/// Returns every Sprite stored under that resource path, such as all slices of one sheet.
		/// </summary>
		static Sprite[] LoadSprites () {
			return Resources.LoadAll<Sprite>("Sprites/Grids/Grid");
		}

		/// <summary>
		/// Linear search by exact name; when nothing matches, null is returned and stored in the
		/// context as is.
		/// </summary>
		static Sprite GetSpriteFromPack (Sprite[] pack, string name) {
			for (int i = 0; i < pack.Length; i++) {
				if (pack[i].name == name) {
					return pack[i];
				}
			}
			return null;
		}

		/// <summary>
		/// The status, interactable and active flags always match; the percentage label is the
		/// fixed text "+50", since RoundToInt(50f) is 50.
		/// </summary>
		public static void UpdateRewardedStatus (bool value) {
			uiContext.SetValue("rewarded.status", value);
			uiContext.SetValue("rewarded.interactable", value);
			uiContext.SetValue("rewarded.active", value);
			uiContext.SetValue("rewarded.percentage", "+" + Mathf.RoundToInt(50f));
		}

		/// <summary>
		/// Each treasury setter turns its own flag to value and the other three to its negation,
		/// then picks a chest animation, so calling one with true shows exactly that state. The
		/// particles follow value only in the ready-to-open state.
		/// </summary>
		public static void UpdateConnectionErrorContext (bool value) {
			uiContext.SetValue("treasury.connectionError", value);
			uiContext.SetValue("treasury.time", !value);
			uiContext.SetValue("treasury.readyToOpen", !value);
			uiContext.SetValue("treasury.noChest", !value);
			uiContext.SetValue("treasury.chestAnim", "chest_3");
			uiContext.SetValue("treasury.chestParticles", !value);
		}

		public static void UpdateTimeContainerContext (bool value) {
			uiContext.SetValue("treasury.connectionError", !value);
			uiContext.SetValue("treasury.time", value);
			uiContext.SetValue("treasury.readyToOpen", !value);
			uiContext.SetValue("treasury.noChest", !value);
			uiContext.SetValue("treasury.chestAnim", "chest_1");
			uiContext.SetValue("treasury.chestParticles", !value);
		}

		public static void UpdateReadyToOpenContainerContext (bool value) {
			uiContext.SetValue("treasury.connectionError", !value);
			uiContext.SetValue("treasury.time", !value);
			uiContext.SetValue("treasury.readyToOpen", value);
			uiContext.SetValue("treasury.noChest", !value);
			uiContext.SetValue("treasury.chestAnim", "chest_2");
			uiContext.SetValue("treasury.chestParticles", value);
		}

		public static void UpdateNoChestContainerContext (bool value) {
			uiContext.SetValue("treasury.connectionError", !value);
			uiContext.SetValue("treasury.time", !value);
			uiContext.SetValue("treasury.readyToOpen", !value);
			uiContext.SetValue("treasury.noChest", value);
			uiContext.SetValue("treasury.chestAnim", "chest_3");
			uiContext.SetValue("treasury.chestParticles", !value);
		}

		public static void UpdatePowerUpHighlightStatus (bool value) {
			uiContext.SetValue("powerup.highlight.status", value);
		}

		public static void UpdatePowerUpsDamage() {
			uiContext.SetValue("powerup.lightning.damage", StageUtils.GetLightningStrikeDamage());
			uiContext.SetValue("powerup.meteor.damage", StageUtils.GetMeteorStrikeDamage());
		}

		/// <summary>
		/// Splits seconds into units and shows the two largest: 3725 gives "1h 2m" with seconds
		/// dropped, 125 gives "2m 5s" and 42 gives "42s". Values under 60 show seconds only.
		/// </summary>
		public static void UpdateRemainingTimeContext (int value) {
			int s = value % 60;
			int totalMinutes = (value / 60);
			int m = totalMinutes % 60;
			int h = totalMinutes / 60;
			if (h > 0) {
				uiContext.SetValue("treasury.remainingTime", h + "h " + m + "m");
			} else if (m > 0) {
				uiContext.SetValue("treasury.remainingTime", m + "m " + s + "s");
			} else {
				uiContext.SetValue("treasury.remainingTime", s + "s");
			}
		}

		public static void UpdateEndAttackStatus (bool value) {
			uiContext.SetValue("endAttack.status", value);
		}

		public static void UpdateChestCountContext () {
			uiContext.SetValue("treasury.chestCount", PlayerUtils.GetChests().Count);
		}

		public static void UpdateChestStatus (bool value) {
			uiContext.SetValue("stage.chestActive", value);
		}

		/// <summary>
		/// Clears the cancel flags for a new popup; CancelChestOpenPopupAnimation sets them back to
		/// true.
		/// </summary>
		public static void UpdateChestOpenPopupContext (int softCurrency, int hardCurrency) {
			uiContext.SetValue("chest.goldEarned", softCurrency);
			uiContext.SetValue("chest.diamondEarned", hardCurrency);
			uiContext.SetValue("chest.goldEarned.cancel", false);
			uiContext.SetValue("chest.diamondEarned.cancel", false);
		}

		public static void CancelChestOpenPopupAnimation () {
			uiContext.SetValue("chest.goldEarned.cancel", true);
			uiContext.SetValue("chest.diamondEarned.cancel", true);
		}

		public static void UpdateChestUnlockCostContext (int amount) {
			uiContext.SetValue("chest.unlockCost", amount);
		}

		/// <summary>
		/// Resets the container offset and shows two stages on either side of the current one,
		/// never going below 1: current stage 2 gives stages 1 to 4.
		/// </summary>
		public static void UpdateMap () {
			uiContext.SetValue("stagecontainer", 0);
			int currentStage = PlayerUtils.GetCurrentStage();
			int minStage = Mathf.Max(1, currentStage - 2);
			int maxStage = currentStage + 2;
			PopulateProgressionMap(currentStage, minStage, maxStage);
		}

		/// <summary>
		/// Starts the container at 200, shows three stages below the current one instead of two,
		/// then slides the pins after 2 seconds: current stage 5 gives stages 2 to 7.
		/// </summary>
		public static void UpdateMapProgression () {
			uiContext.SetValue("stagecontainer", 200f);
			int currentStage = PlayerUtils.GetCurrentStage();
			int minStage = Mathf.Max(1, currentStage - 3);
			int maxStage = currentStage + 2;
			// Only its length is read by AnimateMapProgression, and it matches the range
			// PopulateProgressionMap fills because both are sized from minStage and maxStage.
			string[] stages = new string[maxStage-minStage+1];
			PopulateProgressionMap(currentStage, minStage, maxStage);
			// minStage and stages are captured now, so the delayed animation targets the same
			// range even if the current stage changes in the meantime.
			LeanTween.delayedCall(2f, () => {
				AnimateMapProgression(minStage, stages);
			});
		}

		/// <summary>
		/// Writes keys for each stage from minStage to maxStage, then stores the comma-joined
		/// "stage.N" prefixes under "stages". Stage 1 gets no left node. Earlier stages get the
		/// completed pin, the current stage gets the current pin at scale 1.1 with its own text
		/// colour, and later stages get the next pin.
		/// </summary>
		static void PopulateProgressionMap(int currentStage, int minStage, int maxStage) {
			string[] stages = new string[maxStage-minStage+1];
			for (int i = 0; i < stages.Length; i++) {
				stages[i] = "stage." + (minStage + i);
				uiContext.SetValue("stage." + (minStage + i) + ".rightnode", true);
				if (minStage + i == 1) {
					uiContext.SetValue("stage." + (minStage + i) + ".leftnode", false);
				} else {
					uiContext.SetValue("stage." + (minStage + i) + ".leftnode", true);
				}
				if (minStage + i < currentStage) {
					uiContext.SetValue("stage." + (minStage + i) + ".scale", 1f);
					uiContext.SetValue("stage." + (minStage + i) + ".sprite", Resources.Load<Sprite>("Sprites/UI-Map-Pin-Completed"));
				} else if (minStage + i == currentStage) {
					uiContext.SetValue("stage." + (minStage + i) + ".scale", 1.1f);
					uiContext.SetValue("stage." + (minStage + i) + ".sprite", Resources.Load<Sprite>("Sprites/UI-Map-Pin-Current"));
				} else {
					uiContext.SetValue("stage." + (minStage + i) + ".scale", 1f);
					uiContext.SetValue("stage." + (minStage + i) + ".sprite", Resources.Load<Sprite>("Sprites/UI-Map-Pin-Next"));
				}
				// Alternates by position in the window, not by stage number: even offsets get
				// pathnode 1 and stay level, while odd ones sit 35 units lower.
				var pathnodeValue = i % 2 == 0 ? 1f : 0f;
				uiContext.SetValue("stage." + (minStage + i) + ".pathnode", pathnodeValue);
				var moveToValue = i % 2 == 1 ? new Vector3(0f, -35f, 0f) : Vector3.zero;
				uiContext.SetValue("stage." + (minStage + i) + ".moveto", moveToValue);
				var alternateValue = i % 2 == 1 ? -35f : 0f;
				uiContext.SetValue("stage." + (minStage + i) + ".alternate", alternateValue);
				uiContext.SetValue("stage." + (minStage + i) + ".number", (minStage + i));
				uiContext.SetValue("stage." + (minStage + i) + ".textcolor", (currentStage != minStage + i) ? new Color(132f/255f, 106f/255f, 83f/255f) : new Color(1f, 217f/255f, 83f/255f));
			}
			uiContext.SetValue("stages", string.Join(",", stages));
		}

		/// <summary>
		/// Re-enables both nodes on every pin, including stage 1, and adds to each current moveto:
		/// 200 left for all pins, plus 35 down for even positions only.
		/// </summary>
		static void AnimateMapProgression(int minStage, string[] stages) {
			for (int i = 0; i < stages.Length; i++) {
				uiContext.SetValue("stage." + (minStage + i) + ".rightnode", true);
				uiContext.SetValue("stage." + (minStage + i) + ".leftnode", true);
				Vector3 currentValue = uiContext.GetValue<Vector3>("stage." + (minStage + i) + ".moveto");
				var alternateValue = i % 2 == 1 ? 0f : -35f;
				uiContext.SetValue("stage." + (minStage + i) + ".moveto", currentValue + new Vector3(-200f, alternateValue, 0f));
			}
		}
    }
}
