/*
 * Turns touch input into the player's aim and attack launch. LeanTouch finger events rotate
 * ballSprite toward the finger and draw an aiming line to the point a capsule sweep hits.
 * Releasing inside the game area stores ballSprite's up vector as the attack direction and sets
 * status PLAYER_START_ATTACK. drawIndicator is the flag DrawLine and OnFingerDown leave for
 * OnFingerUp to decide whether a release launches, and canTrackInput gates all of it. Entitas
 * group events wired in Start slide the sprite and commander back after PLAYER_ATTACK_OVER, and
 * turn ENEMIES_ATTACK_OVER into WAITING_INPUT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;
using Entitas;
using BrataRen.ALDATIA;
using BrataRen.Framework.Context;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA
{

	public class InputController : MonoBehaviour
	{

		public Transform gameArea;
		public GameObject indicator;
		public GameObject ballSprite;
		public GameObject IndicatorEnd;
		private LineRenderer lineRenderer;
		private LineRenderer secondLineRenderer;

		public bool swipeable = false;

		public bool isThrowing = false;
		private Pool pool;

		private bool touching = false;

		/// <summary>
		/// Ends up true only when the latest DrawLine saw the finger inside the game area and not
		/// held on GUI; OnFingerUp launches an attack only when it is set.
		/// </summary>
		private bool drawIndicator = false;

		private Rect gameAreaRect;

		/// <summary>
		/// False while attack time is being gathered and not yet reported; Update reports the total
		/// once and sets this back to true.
		/// </summary>
		private Boolean didResetAttackDuration = true;
		private float attackDuration = 0;

		private GameObject commander;
		private GameObject firstUnitIndicator;
		private Animator heroAnim;

		private GameData game;

		/// <summary>
		/// Counts HandleFirstUnitReturn calls; the tutorial trigger depends on it reaching exactly
		/// five, and nothing here resets it.
		/// </summary>
		private int returnedFirstUnitCount;

		/// <summary>
		/// Set when a touch starts over GUI, so DrawLine won't aim until the finger moves off the
		/// GUI.
		/// </summary>
		private bool isStayingOnGUI;

		/// <summary>
		/// True only while status is WAITING_INPUT or TUTORIAL and, when a tutorial controller
		/// exists, it isn't asking to disable input.
		/// </summary>
		bool canTrackInput
		{
			get
			{
				bool tutorialDisableInput = false;

				if( GameController.tutorialController != null ){
					tutorialDisableInput = GameController.tutorialController.shouldDisableInput;
				}

				return ( Pools.sharedInstance.game.gameStatus.value == GameStatus.WAITING_INPUT || Pools.sharedInstance.game.gameStatus.value == GameStatus.TUTORIAL ) && !tutorialDisableInput;
			}
		}

		void Start()
		{	
			commander = GameObject.FindGameObjectWithTag("Commander");
			heroAnim = GameObject.FindGameObjectWithTag ("Hero").GetComponent<Animator> ();
			firstUnitIndicator = GameObject.FindGameObjectWithTag("FirstUnitIndicator");

			pool = Pools.sharedInstance.game;
			// These are removed in OnDestroy, not OnDisable, so they keep firing while the
			// component is disabled.
			pool.GetGroup(GameMatcher.GameStatus).OnEntityAdded += OnGameStatusChange;
			pool.GetGroup(GameMatcher.LastUnitSpawned).OnEntityAdded += LastUnitSpawned;
			pool.GetGroup(GameMatcher.BringDownBalls).OnEntityAdded += OnBringDownBalls;

			lineRenderer = GetComponent<LineRenderer>();
			secondLineRenderer = IndicatorEnd.GetComponentInChildren<LineRenderer>();
			// Rect's constructor takes a corner, so the size is set first and then the center is
			// moved onto the area's world position, keeping the size.
			gameAreaRect = new Rect(Vector2.zero, gameArea.localScale);
			gameAreaRect.center = gameArea.position;

			game = (GameData)Context.GetInstance().GetData("game_context", "game_data");

			LeanTween.moveLocal(commander, new Vector2(0, -.14f), 0.7f).setEase(LeanTweenType.easeInOutQuad);
			heroAnim.SetBool ("InGame", true);

			GameEvents.OnFirstEnemyReturned += HandleFirstUnitReturn;

			InGameMenu.GetInstance().Activate();
		}

		void OnGameStatusChange(Group group, Entity entity, int index, IComponent component)
		{
			// Rotations are zeroed before the slide back; the first-unit indicator is hidden only
			// when the commander's tween completes.
			if (pool.gameStatus.value == GameStatus.PLAYER_ATTACK_OVER)
			{
				ballSprite.transform.eulerAngles = Vector3.zero;
				commander.transform.eulerAngles = Vector3.zero;

				LeanTween.moveX(ballSprite, game.player.commander.position.x, 0.5f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.moveX(commander, game.player.commander.position.x, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete( DeactivateFirstUnitIndicator );

				UiUtils.EnablePowerUpButtons();
			}

			if (pool.gameStatus.value == GameStatus.ENEMIES_ATTACK_OVER)
			{
				// Moving straight to WAITING_INPUT hands the turn back to the player and makes
				// canTrackInput true again.
				pool.ReplaceGameStatus(GameStatus.WAITING_INPUT);
			}
		}

		void OnBringDownBalls(Group group, Entity entity, int index, IComponent component){
			heroAnim.SetBool ("Attack", false);
		}

		void LastUnitSpawned(Group group, Entity entity, int index, IComponent component){
			heroAnim.SetBool ("Attack", false);
			// The entity is destroyed as soon as it is seen, so it works as a one-shot signal.
			Pools.sharedInstance.game.DestroyEntity (entity);
		}

		public void CloseMageAnimation() {
			heroAnim.SetBool ("Attack", false);
		}

		void OnEnable()
		{
			LeanTouch.OnFingerDown += OnFingerDown;
			LeanTouch.OnFingerUp += OnFingerUp;
			LeanTouch.OnFingerDrag += OnFingerDrag;
			LeanTouch.OnFingerSwipe += OnFingerSwipe;
			LeanTouch.OnFingerHeldDown += OnFingerHeldDown;
			LeanTouch.OnFingerHeldUp += OnFingerHeldUp;
			UiUtils.OnCloseMageAnimation += CloseMageAnimation;

			InGameMenu.GetInstance().Activate();
		}

		void OnDisable()
		{
			LeanTouch.OnFingerDown -= OnFingerDown;
			LeanTouch.OnFingerUp -= OnFingerUp;
			LeanTouch.OnFingerDrag -= OnFingerDrag;
			LeanTouch.OnFingerSwipe -= OnFingerSwipe;
			LeanTouch.OnFingerHeldDown -= OnFingerHeldDown;
			LeanTouch.OnFingerHeldUp -= OnFingerHeldUp;
			UiUtils.OnCloseMageAnimation -= CloseMageAnimation;

			LeanTween.moveX(ballSprite, 0, 0.1f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.moveLocal(commander, new Vector2(0, -4), 0.1f).setEase(LeanTweenType.easeInOutQuad);
		}

		void OnDestroy(){
			pool.GetGroup(GameMatcher.GameStatus).OnEntityAdded -= OnGameStatusChange;
			pool.GetGroup(GameMatcher.LastUnitSpawned).OnEntityAdded -= LastUnitSpawned;
			pool.GetGroup(GameMatcher.BringDownBalls).OnEntityAdded -= OnBringDownBalls;
			GameEvents.OnFirstEnemyReturned -= HandleFirstUnitReturn;
			LeanTween.moveX(ballSprite, 0, 0.1f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.moveLocal(commander, new Vector2(0, -4), 0.1f).setEase(LeanTweenType.easeInOutQuad);
			ResetFirstUnitIndicator ();
			heroAnim.SetBool ("Attack", false);
			heroAnim.SetBool ("InGame", false);
		}

		void Update()
		{
			// Time gathers while attacking; on the first frame with any other status it is
			// reported once and reset. Example: 2.3 s in PLAYER_ATTACKING, then a status change,
			// reports 2.3 on that frame.
			if (Pools.sharedInstance.game.gameStatus.value == GameStatus.PLAYER_ATTACKING)
			{
				didResetAttackDuration = false;
				attackDuration += Time.deltaTime;
			}
			else if (Pools.sharedInstance.game.gameStatus.value != GameStatus.PLAYER_ATTACKING && didResetAttackDuration == false)
			{
				StageUtils.AddAttackDuration(attackDuration);
				didResetAttackDuration = true;
				attackDuration = 0;
			}

			if (lineRenderer.gameObject.activeInHierarchy)
			{
				// Scrolls the line texture by 2.5 per second for a moving dash look; hiding the
				// line resets the offset to zero.
				lineRenderer.material.mainTextureOffset = new Vector2(lineRenderer.material.mainTextureOffset.x + Time.deltaTime * -2.5f, 0);
			}
		}

		public void OnFingerSwipe(LeanFinger finger)
		{
			
		}

		public void OnFingerDown(LeanFinger finger)
		{

			// Cleared before any check, so a rejected touch can never lead to a launch.
			drawIndicator = false;

			if (canTrackInput)
			{
				// With power-up tooltips open, a tap off the GUI only closes them and starts no
				// aim.
				if (InGameMenu.GetInstance().isPowerUpTooltipsOn() && !finger.IsOverGui)
				{
					UiUtils.DisablePowerUpButtons();
					return;
				}

				if (finger.IsOverGui)
				{
					isStayingOnGUI = true;
				}
				else
				{
					isStayingOnGUI = false;
					InGameMenu.GetInstance().Deactivate();
					drawIndicator = IsInsideGameArea(finger);
				}

				touching = true;

				Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(finger.ScreenPosition.x, finger.ScreenPosition.y, ballSprite.transform.position.z - Camera.main.transform.position.z));
				// Atan2 gives the direction from the sprite to the finger; subtracting 90 makes it
				// a rotation from straight up. Example: finger to the right gives 0 − 90 = −90,
				// finger straight above gives 90 − 90 = 0.
				float angle = (Mathf.Atan2(mousePosition.y - ballSprite.transform.position.y, mousePosition.x - ballSprite.transform.position.x) * Mathf.Rad2Deg) -90;

				//if arrow pointing below -90 degree (on left side of x=0 of camera)
				if(angle>-270 && angle<-200)
				{
					// Angle lies in −270..90, and a finger down and to the left lands below −200,
					// which would clamp to −85 and point right; forcing 85 points it left.
					// Example: atan2 −135 gives −225, so 85.
					angle = 85;
				}

				ballSprite.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Clamp(angle, -85, 85)));
			}

			// DrawLine repeats the area and GUI checks for this position and recomputes
			// drawIndicator.
			DrawLine(finger);
		}

		public void OnFingerUp(LeanFinger finger)
		{
			// Launch only for a touch that started while input was tracked and only while the
			// in-game menu is inactive.
			if (canTrackInput && touching && !InGameMenu.GetInstance().isActivated())
			{
				touching = false;

				lineRenderer.enabled = false;
				lineRenderer.material.mainTextureOffset = Vector2.zero;
				secondLineRenderer.enabled = false;
				secondLineRenderer.material.mainTextureOffset = Vector2.zero;
				IndicatorEnd.gameObject.SetActive(false);

				if (drawIndicator)
				{
					heroAnim.SetBool ("Attack", true);
					isThrowing = true;
					swipeable = false;
					// The sprite's up vector, fixed by the clamped rotation, becomes the attack
					// direction.
					Pools.sharedInstance.game.gameData.attackDirection = ballSprite.transform.up;
					Pools.sharedInstance.game.ReplaceGameStatus(GameStatus.PLAYER_START_ATTACK);
				}
				else {
					UiUtils.EnablePowerUpButtons();
				}

			}
			else
			{
				// Otherwise, after three frames, power-up buttons come back only if a status
				// exists and it is then WAITING_INPUT.
				SceneAttachment.AttachCoroutine(PerformAfter(3, () => {

					if (Pools.sharedInstance.game.hasGameStatus
						&& Pools.sharedInstance.game.gameStatus.value.Equals(GameStatus.WAITING_INPUT))
					{
						UiUtils.EnablePowerUpButtons();
					}

				}));
			}

			// The menu is reactivated after every release, launched or not.
			InGameMenu.GetInstance().Activate();

		}

		/// <summary>
		/// Yields null once per frame, so work runs after that many frames; with 0 it runs on the
		/// first step.
		/// </summary>
		IEnumerator PerformAfter(int frames, System.Action work){
			for(int i = 0; i < frames; i++){
				yield return null;
			}

			work();
		}

		public void OnFingerDrag(LeanFinger finger)
		{
			DrawLine(finger);
		}

		public void OnFingerHeldDown(LeanFinger finger)
		{
			
		}

		public void OnFingerHeldUp(LeanFinger finger)
		{
			
		}

		void HandleFirstUnitReturn() {
			firstUnitIndicator.transform.GetChild(0).gameObject.SetActive(true);
			// The indicator is shown and moved to the commander's stored x, keeping its own y.
			firstUnitIndicator.transform.position = new Vector3(game.player.commander.position.x, firstUnitIndicator.transform.position.y, 0);
			returnedFirstUnitCount++;

			// == fires the trigger on the fifth return only, not on later ones.
			if (returnedFirstUnitCount == 5)
				TutorialController.context.AddTrigger("first_ever_unit_returned");
		}

		void ResetFirstUnitIndicator() {
			firstUnitIndicator.transform.position = new Vector3(0, firstUnitIndicator.transform.position.y, 0);
			DeactivateFirstUnitIndicator();
		}

		void DeactivateFirstUnitIndicator() {
			firstUnitIndicator.transform.GetChild(0).gameObject.SetActive(false);
		}

		bool IsInsideGameArea(LeanFinger finger)
		{
			Vector3 mouse = finger.GetWorldPosition(0f, Camera.main);

			// Rect.Contains on a Vector3 checks only x and y.
			return gameAreaRect.Contains(mouse);
		}

		void DrawLine(LeanFinger finger)
		{
			// Only the inside-area branch below sets it true, so each drag updates whether a
			// release will launch.
			drawIndicator = false;

			if (canTrackInput && touching)
			{
				// Leaving the GUI clears isStayingOnGUI, so a touch that began on a button can
				// still aim once it moves off.
				if (!finger.IsOverGui)
				{
					InGameMenu.GetInstance().Deactivate();
					isStayingOnGUI = false;
				}

				if (IsInsideGameArea(finger) && !isStayingOnGUI)
				{
					drawIndicator = true;
					lineRenderer.enabled = true;
					IndicatorEnd.gameObject.SetActive(true);

					Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(finger.ScreenPosition.x, finger.ScreenPosition.y, ballSprite.transform.position.z - Camera.main.transform.position.z));
					float angle = (Mathf.Atan2(mousePosition.y - ballSprite.transform.position.y, mousePosition.x - ballSprite.transform.position.x) * Mathf.Rad2Deg) -90 ;

					//if arrow pointing below -90 degree (on left side of x=0 of camera)
					if(angle>-270 && angle<-200)
					{
						angle = 85;
					}

					ballSprite.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Clamp(angle, -85, 85)));
					commander.transform.rotation = Quaternion.identity;
				}
				else
				{
					drawIndicator = false;
					lineRenderer.enabled = false;
					lineRenderer.material.mainTextureOffset = Vector2.zero;
					secondLineRenderer.enabled = false;
					secondLineRenderer.material.mainTextureOffset = Vector2.zero;
					IndicatorEnd.gameObject.SetActive(false);
				}

				// dist is the screen-space vector from the sprite to the finger; heading is its
				// angle from up, so the capsule's vertical axis is turned to face the sweep.
				Vector3 dist = (Vector3)finger.ScreenPosition - Camera.main.WorldToScreenPoint(ballSprite.transform.position);
				Quaternion rotation = Quaternion.FromToRotation(Vector3.up, dist);
				float heading = rotation.eulerAngles.z;
				Vector2 colliderSize = new Vector2(1.11f, 1.11f);
				// Sweeps a 1.11-wide capsule from the sprite toward the finger to find the first
				// collider the ball would meet.
				RaycastHit2D hit = Physics2D.CapsuleCast(ballSprite.transform.position, colliderSize, CapsuleDirection2D.Vertical, heading, dist);

				// With no hit the line keeps its last endpoints.
				if (hit.collider != null)
				{
					Vector2 difference = ((Vector2)ballSprite.transform.position - hit.centroid).normalized;

					lineRenderer.SetPosition(0, ballSprite.transform.position);
					// The line stops half a capsule width short of the hit centroid, and the
					// texture repeats 2.5 times per world unit of that length so dashes keep a
					// steady size. Example: centroid 4 units away gives a 3.445-unit line and
					// scale 8.61.
					lineRenderer.SetPosition(1, hit.centroid + difference * colliderSize.x / 2);
					lineRenderer.material.mainTextureScale = new Vector2(2.5f * ((Vector2)ballSprite.transform.position - hit.centroid - difference * (colliderSize.x / 2)).magnitude, 1);

					// The end marker sits on the centroid itself, not where the line stops.
					IndicatorEnd.gameObject.transform.position = hit.centroid;
				}
			}
		}
	}
}
