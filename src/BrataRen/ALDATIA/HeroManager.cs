/*
 * Keeps the in-game frontline and backside hero panels in step with the game pool. When an entity
 * gains a frontline or backside hero component, the matching icon, damage text and stored hero
 * data are replaced. The unlocked hero lists read on enable decide which buttons and animators
 * appear, and each new hero hides both power objects for 0.4 seconds. Each button opens an info
 * popup for the hero its panel shows. Subscriptions to the buttons, the pool groups and
 * GameController.OnSystemsCreated are made on enable and dropped on disable and destroy.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA {
	public class HeroManager : MonoBehaviour {

		/// <summary>
		/// Unlocked heroes of each type, read on enable; their counts decide whether buttons and
		/// animators are shown.
		/// </summary>
		private HeroUnitData[] frontlineHeroes;
		private HeroUnitData[] backsideHeroes;
		public Button frontlineButton;
		public Button backsideButton;
		public Image frontlineImage;
		public Image backsideImage;
		public TMPro.TextMeshProUGUI frontlinePower;
		public TMPro.TextMeshProUGUI backsidePower;

		public Animator frontlineAnim;
		public Animator backsideAnim;

		public GameObject powerFrontline;
		public GameObject powerBackside;

		/// <summary>
		/// Cleared on each enable so the first frontline hero added afterwards runs ContainerStatus
		/// once.
		/// </summary>
		private bool firstCheck;
		/// <summary>
		/// Hero from the latest entity added to each group; the info buttons read these.
		/// </summary>
		private HeroUnitData frontData;
		private HeroUnitData backData;

		void OnEnable () {
			frontlineButton.onClick.AddListener(OnFrontlineButtonClicked);
			backsideButton.onClick.AddListener(OnBacksideButtonClicked);

			ListenToHeroes();
			// A match rebuilt while this stays enabled (a restart) comes with new groups.
			GameController.OnSystemsCreated += ListenToHeroes;
			firstCheck = false;
			frontlineHeroes = HeroUnitUtils.GetUnlockedHeroUnitsOfType(HeroUnitType.Frontline);
			backsideHeroes = HeroUnitUtils.GetUnlockedHeroUnitsOfType(HeroUnitType.Backside);
			
		}

		/// <summary>
		/// Removing before adding keeps a single handler per group when this runs on enable and
		/// again after OnSystemsCreated on the same groups.
		/// </summary>
		void ListenToHeroes () {
			Group frontline = Pools.sharedInstance.game.GetGroup(GameMatcher.FrontlineHeroUnit);
			Group backside = Pools.sharedInstance.game.GetGroup(GameMatcher.BacksideHeroUnit);
			frontline.OnEntityAdded -= OnFrontlineHeroAdded;
			frontline.OnEntityAdded += OnFrontlineHeroAdded;
			backside.OnEntityAdded -= OnBacksideHeroAdded;
			backside.OnEntityAdded += OnBacksideHeroAdded;
		}

		private void ContainerStatus(){

			firstCheck = true;
			// A type with one unlocked hero shows its button only; the animator needs at least
			// two, so two frontline heroes show both.
			if(frontlineHeroes.Length > 0){
				frontlineButton.gameObject.SetActive(true);
			}
			if(backsideHeroes.Length > 0){
				backsideButton.gameObject.SetActive(true);
			}
		
			if(frontlineHeroes.Length > 1){
				frontlineAnim.gameObject.SetActive(true);
			}

			if(backsideHeroes.Length > 1){
				backsideAnim.gameObject.SetActive(true);
			}

			ClosePowers();
		}

		private void ClosePowers(){
			powerFrontline.SetActive(false);
			powerBackside.SetActive(false);
			// Each call schedules its own re-show 0.4 seconds later.
			LeanTween.delayedCall(0.4f, OpenPowers);
		}

		private void OpenPowers(){
			powerFrontline.SetActive(true);
			powerBackside.SetActive(true);
		}

		void OnFrontlineHeroAdded (Group group, Entity entity, int index, IComponent component) {
			if(frontlineHeroes.Length > 1){
				frontlineButton.gameObject.SetActive(true);
				// Switching the animator's object off and on makes it play again for the newly
				// placed hero.
				frontlineAnim.gameObject.SetActive(false);
				frontlineAnim.gameObject.SetActive(true);
				ClosePowers();
			}
			
			// ContainerStatus is reached from the frontline handler only, on its first call after
			// enable.
			if(!firstCheck){
				ContainerStatus();
			}
			frontData = entity.frontlineHeroUnit.value;
			frontlineImage.sprite = Resources.Load<Sprite>(entity.frontlineHeroUnit.value.icon);
			frontlinePower.text = entity.frontlineHeroUnit.value.Damage.ToString();
			
		}

		void OnBacksideHeroAdded(Group group, Entity entity, int index, IComponent component) {
			backData = entity.backsideHeroUnit.value;
			backsideImage.sprite = Resources.Load<Sprite>(entity.backsideHeroUnit.value.icon);
			backsidePower.text = entity.backsideHeroUnit.value.Damage.ToString();

			if(backsideHeroes.Length>1){
				backsideButton.gameObject.SetActive(true);
				backsideAnim.gameObject.SetActive(false);
				backsideAnim.gameObject.SetActive(true);
				ClosePowers();
			}
		}

		void OnFrontlineButtonClicked () {
			AnalyticsUtils.SendUIEvent("hero_unit_info", "ingame_menu");
			HeroInfoPopup.Instance.OpenPopup(frontData.name, frontData.info, frontData.infoImage);
		}

		void OnBacksideButtonClicked () {
			AnalyticsUtils.SendUIEvent("hero_unit_info", "ingame_menu");
			HeroInfoPopup.Instance.OpenPopup(backData.name, backData.info, backData.infoImage);
		}

		void OnDisable () {
			frontlineButton.onClick.RemoveListener(OnFrontlineButtonClicked);
			backsideButton.onClick.RemoveListener(OnBacksideButtonClicked);
			GameController.OnSystemsCreated -= ListenToHeroes;

			frontlineAnim.gameObject.SetActive(false);
			backsideAnim.gameObject.SetActive(false);

			// The check skips the group lookups when the shared pool or its game context is null.
			if(Pools.sharedInstance!=null && Pools.sharedInstance.game!=null) {
				Pools.sharedInstance.game.GetGroup(GameMatcher.FrontlineHeroUnit).OnEntityAdded -= OnFrontlineHeroAdded;
				Pools.sharedInstance.game.GetGroup(GameMatcher.BacksideHeroUnit).OnEntityAdded -= OnBacksideHeroAdded;
			}
			
		}

		/// <summary>
		/// Repeats the unsubscribes from OnDisable; removing a handler that is not subscribed has
		/// no effect.
		/// </summary>
		void OnDestroy () {
			frontlineButton.onClick.RemoveListener(OnFrontlineButtonClicked);
			backsideButton.onClick.RemoveListener(OnBacksideButtonClicked);
			GameController.OnSystemsCreated -= ListenToHeroes;

			if(Pools.sharedInstance!=null && Pools.sharedInstance.game!=null) {
				Pools.sharedInstance.game.GetGroup(GameMatcher.FrontlineHeroUnit).OnEntityAdded -= OnFrontlineHeroAdded;
				Pools.sharedInstance.game.GetGroup(GameMatcher.BacksideHeroUnit).OnEntityAdded -= OnBacksideHeroAdded;
			}
		}
	}
}
