/*
 * Runs the in-game HUD menu. Pause and store taps play a tap sound and open the matching menu
 * through the menu manager; the pause tap sends an analytics event and the store tap sends two. A
 * UiUtils event pair swaps between the idle and attack layouts. A listener on the game pool's
 * GameStatus group disables the diamond button while the status is POWERUP. Start subscribes to
 * that group and subscribes again each time GameController reports new systems. OnDestroy removes
 * these subscriptions and the pause-button listener.
 */
using Entitas;
using BrataRen;
using BrataRen.Framework.Services.AudioService;
using BrataRen.ALDATIA;
using MenuSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class InGameMenu : Menu
{
    public Button PauseButton;
    public Button DiamondButton;
    public GameObject IdleContainer;
    public Button EndAttackButton;
    public GameObject PowerUpContainer;

    private static InGameMenu instance; //singleton to this script

    public PowerUpManager powerUpManager;

    /// <summary>
    /// When false, store and pause taps do nothing, and so do the back button and app-pause paths,
    /// since both go through onPauseButtonClicked.
    /// </summary>
    private bool isActive = true;
    
    void Start()
    {
        DiamondButton.onClick.AddListener (OnStoreButtonClicked);
        PauseButton.onClick.AddListener(onPauseButtonClicked);
        UiUtils.OnOpenAttackContainerStatus += OpenAttackContainer;
        UiUtils.OnCloseAttackContainerStatus += CloseAttackContainer;

        ListenToGameStatus();
        // Each match's teardown clears the groups, so its systems come with a new one.
        GameController.OnSystemsCreated += ListenToGameStatus;

	}

    void ListenToGameStatus()
    {
        Group status = Pools.sharedInstance.game.GetGroup(GameMatcher.GameStatus);
        // Removing before adding keeps a single subscription if this runs again while the group is
        // unchanged.
        status.OnEntityAdded -= OnGameStatusChange;
        status.OnEntityAdded += OnGameStatusChange;
    }
	void Awake(){
		// GetInstance returns null until this Awake runs, and a later InGameMenu overwrites the
		// stored reference.
		instance = this;
	}
	public static InGameMenu GetInstance(){
		return instance;
	}

    public void Deactivate()
    {
        isActive = false;
    }

    public void Activate()
    {
        isActive = true;
    }

    public bool isActivated()
    {
        return isActive;
    }

    public bool isPowerUpTooltipsOn()
    {
        return powerUpManager.isPowerUpTooltipsOn();
    }

    void OnStoreButtonClicked()
    {
        if(!isActive)
        {
            return;
        }
        GameServices.GetAudioService().PlayEffect ("uitap");

        _menuManager.PresentMenu (MenuType.Store);
        AnalyticsUtils.SendUIEvent("store", "ingame_menu");
        AnalyticsUtils.SendStoreFunnelEvent("store_open", "ingame_menu", null);
    }

    void onPauseButtonClicked()
    {
        if (!isActive) {
            return;
        }

        GameServices.GetAudioService().PlayEffect("uitap");
        AnalyticsUtils.SendUIEvent("pause", "ingame_menu");
        _menuManager.PresentMenu(MenuType.Pause);
    }
        
	
	public void OpenFastForwardButton(){		
		ToggleFastForwardButton (true);
	}
	
	public void CloseFastForwardButton(){
		ToggleFastForwardButton (false);
	}
	
	public void ToggleFastForwardButton(bool value){
	}
    /// <summary>
    /// The attack layout makes EndAttackButton clickable and hides the idle container;
    /// CloseAttackContainer reverses both.
    /// </summary>
    public void OpenAttackContainer()
    {
        EndAttackButton.interactable = true;
        IdleContainer.SetActive(false);
    }

    public void CloseAttackContainer()
    {
        EndAttackButton.interactable = false;
        IdleContainer.SetActive(true);
    }
    public void EnableFastForward()
    {
    }
    public void DisableFastForward()
    {
    }

    public void CancelAttack()
    {
        // Acts only while the player is attacking; in any other status nothing happens and the
        // cancel counter is not increased.
        if(Pools.sharedInstance.game.gameStatus.value == GameStatus.PLAYER_ATTACKING) {
            // Takes every entity with a View and either a Unit or a HeroUnit component.
            var entities = Pools.sharedInstance.game.GetGroup(
                               Matcher.AllOf(GameMatcher.View)
                                      .AnyOf(GameMatcher.Unit, GameMatcher.HeroUnit))
                               .GetEntities();

            StageUtils.IncreaseCancelAttackUsed();

            foreach(var entity in entities)
            {
                // Entities that already have BringDownBalls are skipped, because Entitas throws
                // when a component is added twice.
                if (!entity.hasBringDownBalls)
                    entity.AddBringDownBalls((IntVector2)new Vector2(0,-10));
            }

            
            Pools.sharedInstance.game.enableFastForward = false;
            GameServices.GetAudioService().PlayEffect("cancelattack"); 
        }
    }
	
	internal override void OnMenuWillAppear ()
	{
		base.OnMenuWillAppear();
        powerUpManager.CloseTooltips();
        GameServices.GetAdManager().ShowBanner();


        // Shows the power-up container once the player's stage level reaches the AUTO_AIM unlock
        // stage, for example unlock stage 5 and stage level 5. This method never hides the
        // container.
        if (PowerUpFactory.Instance.GetPowerUpUnlockStage((int) PowerUpType.AUTO_AIM)
        <= PlayerUtils.GetGame().player.stageLevel) 
        {
            PowerUpContainer.gameObject.SetActive(true);
        }
	}

    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
        IsPowerUpAvailable();
    }

    void IsPowerUpAvailable()
    {
        // Power-up buttons are enabled only if the game has a status, that status is WAITING_INPUT
        // and the Enemy group holds at least one entity; otherwise they are disabled.
        if (Pools.sharedInstance.game.hasGameStatus == true
           && Pools.sharedInstance.game.gameStatus.value.Equals(GameStatus.WAITING_INPUT)
           && Pools.sharedInstance.game.GetGroup(GameMatcher.Enemy).count > 0) {
            UiUtils.EnablePowerUpButtons();

        } else {
            UiUtils.DisablePowerUpButtons();
        }
    }
	
	internal override void Present (Action onComplete)
	{
		// Completes at once, with no transition.
		onComplete ();
	}
	
	internal override void OnMenuWillDisappear ()
	{
		base.OnMenuWillDisappear ();		
	}
	
	internal override void OnMenuDidDisappear ()
	{
		base.OnMenuDidDisappear ();		
	}

    /// <summary>
    /// The back button behaves like a pause tap, and returning true reports the press as handled.
    /// </summary>
    internal override bool HandleBackButton()
    {
        onPauseButtonClicked();
        return true;
    }

    void OnDestroy()
    {
        PauseButton.onClick.RemoveListener(onPauseButtonClicked);
        UiUtils.OnOpenAttackContainerStatus -= OpenAttackContainer;
        UiUtils.OnCloseAttackContainerStatus -= CloseAttackContainer;
        Pools.sharedInstance.game.GetGroup(GameMatcher.GameStatus).OnEntityAdded -= OnGameStatusChange;
        GameController.OnSystemsCreated -= ListenToGameStatus;
    }

    void OnGameStatusChange(Group group, Entity entity, int index, IComponent component)
    {
        // Runs on each entity added to the GameStatus group; any status other than POWERUP enables
        // the diamond button again.
        if(entity.gameStatus.value == GameStatus.POWERUP)
        {
            DiamondButton.enabled = false;
        } else {
            DiamondButton.enabled = true;
        }
    }

	private void OnApplicationPause(bool isPaused)
    {
        // On backgrounding, the pause menu opens only if this menu is the active one, no
        // TutorialPanel sits under the parent and the game has a status.
        if (isPaused && _menuManager.activeMenu.Equals(gameObject.GetComponent<Menu>()) && transform.parent.GetComponentInChildren<TutorialPanel>() == null && Pools.sharedInstance != null && Pools.sharedInstance.game != null && Pools.sharedInstance.game.hasGameStatus) {
            onPauseButtonClicked();   
        }
    }   
}
