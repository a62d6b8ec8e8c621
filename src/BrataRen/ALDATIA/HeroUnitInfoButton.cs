using Entitas;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA {
	/// <summary>
	/// Opens the hero info popup for the assigned hero; also wires itself after a magic well
	/// upgrade if data was set late.
	/// </summary>
	public class HeroUnitInfoButton : MonoBehaviour {
		[HideInInspector]
		public HeroUnitData heroUnitData;
		private Button button;
		private bool isSet;

		private void Awake () {
			button = GetComponent<Button>();
			// Subscribed in Awake and removed only in OnDestroy, so upgrades are heard while the
			// object is disabled.
			MagicWellMenu.OnUpgrade += OnUpgradeMagicWell;
		}

		void OnEnable () {
			if (!isSet && heroUnitData != null) {
				button.onClick.AddListener(
					() => {
						HeroInfoPopup.Instance.OpenPopup(
							heroUnitData.name,
							heroUnitData.info,
							heroUnitData.infoImage);
						AnalyticsUtils.SendUIEvent("hero_unit_info", "magic_well");
					}
				);
				isSet = true;
			}
		}

		/// <summary>
		/// The rows wake with the magic well menu, before their hero reaches them through the
		/// context, so the first start wires the button as an upgrade would.
		/// </summary>
		void Start () {
			OnUpgradeMagicWell();
		}

		void OnDisable () {
			// Clears every listener on the button, including any added in the inspector.
			button.onClick.RemoveAllListeners();
			isSet = false;
		}

		void OnDestroy () {
			button.onClick.RemoveAllListeners();
			MagicWellMenu.OnUpgrade -= OnUpgradeMagicWell;
		}
		void OnUpgradeMagicWell () {
			PlayerUtils.UpdateContext();
			// isSet prevents a second listener once one has been added; a disable clears it with the
			// listeners, so the next enable adds again.
			if (!isSet && heroUnitData != null) {
				button.onClick.AddListener(
					() => {
						HeroInfoPopup.Instance.OpenPopup(
							heroUnitData.name,
							heroUnitData.info,
							heroUnitData.infoImage);
						AnalyticsUtils.SendUIEvent("hero_unit_info", "magic_well");
					}
				);
				isSet = true;
			}
		}

	}
}
