/*
 * Scene entry point that sets up services, data and pools, then drives a play session through the
 * menus: it starts the game, tears it down on loss, completion, restart or return to menu, and
 * routes Escape presses. Awake stores the static instance and initializes GameServices before
 * anything else. InitializeGame then builds the data context, object pool and player state, unless
 * Initialize returned true. Play creates a "Game" object carrying a GameController, and
 * destroyGame destroys it along with the object named "Game Views". The chest service's coroutine
 * is stopped when the app pauses or loses focus and rechecked when it comes back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Entitas;
using BrataRen.ALDATIA;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Context;
using BrataRen.DataBinding.Core;
using MenuSystem;
using System.Collections.Generic;

public class Main : MonoBehaviour {
	/// <summary>
	/// Set in Awake and returned by GetInstance. It is null before any Main has woken, and a second
	/// Main's Awake would overwrite it.
	/// </summary>
	private static Main instance;
    public GameObject inputController;
    public GameObject background;
    public GameObject EntranceImage;
    public GameObject StoreBuilding;
	public GameObject[] Clouds;
    public GameObject gameLogo;
    public MenuManager menuManager;
    public UnityEngine.EventSystems.StandaloneInputModule inputModule;
    /// <summary>
    /// Local Y positions the background slides between: bgDown when play starts, bgTop when a
    /// session is torn down without a restart.
    /// </summary>
    private float bgTop = 701.4f;
    private float bgDown = -582f;

    /// <summary>
    /// Root of the current session. It is created in Play, destroyed by destroyGame and
    /// OpenTryAgainPopup, and null before the first Play.
    /// </summary>
    private GameObject game;
	
	//Has to be called before all other awakes.
	private void Awake(){
        instance = this;

		Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
		// Hack to ensure GameServices are created before all other scripts
		bool isAbTesting = GameServices.Initialize ();

		// A true result from Initialize skips InitializeGame here; the method is public and runs
		// only when called.
		if(!isAbTesting){
			InitializeGame ();
		}

        // The key defaults to 0 when missing. Any nonzero stored index skips straight to
        // StartGame; with 0 the scene is left as it loaded.
        int gameIndex = GameServices.GetDB().GetInt("game_index",0);

        if(gameIndex != 0)
        {
            StartGame();
        }
	}

    public void InitializeGame()
    {
        initializeObjectPool();
        // Builds a context named game_context holding freshly created game data under the key
        // game_data.
        ContextBuilder.Create()
           .BeginContext("game_context")
           .PutData("game_data", GameFactory.Create(), false)
           .EndContext();

        // Magic well and hero onboarding run only when the player can unlock the magic well.
        if (PlayerUtils.CanUnlockMagicWell())
        {

            PlayerUtils.OnboardMagicWell();
            HeroUnitUtils.OnboardHeroUnits();
        }

        // The context manager is initialized only after the context above exists, and the player
        // and UI refreshes below come after it.
        ContextManager.Inst.Init();

        //Update Player State
        PlayerUtils.UpdateContext();
        UiUtils.UpdateContext();
        UiUtils.UpdateGrids();
        // Pools are set up before the popup is told systems exist and before the meta entity is
        // created with 0 gold.
        var pools = Pools.sharedInstance;
        pools.SetAllPools();
        menuManager.GetComponentInChildren<GenericPopup>(true).OnSystemsCreated();
        pools.meta.CreateEntity().AddGold(0);

        GameServices.GetChestService().CheckChestState();

        // The banner is placed at bottom center but left hidden. The existing Restart comment
        // notes that the in-game menu shows it again.
        GameServices.GetAdManager().SetBannerPosition(BrataRen.Framework.Services.Advertising.BannerPosition.BottomCenter);
        GameServices.GetAdManager().HideBanner();
    }


    public void EnableInput()
    {
        if (!inputModule.enabled)
            inputModule.enabled = true;
    }

    public void StartGame()
    {
        
        // Chooses by stage level. At level 1 the main menu shows, then after two frames the
        // in-game menu opens and play starts. At level 2 play starts at once, but only if the
        // PlayEnd tutorial is completed. Any other level shows only the main menu.
        GameData data = PlayerUtils.GetGame();

        menuManager.PresentMenu(MenuType.Main);

        gameLogo.SetActive(false);
        if (data.player.stageLevel == 1)
        {
            // The coroutine runs on SceneAttachment's host and yields two frames before the work
            // runs.
            SceneAttachment.AttachCoroutine(PerformAfter(2, () =>
            {
                menuManager.PresentMenu(MenuType.InGame);
                Play();
            }));

            
        }
        else if (data.player.stageLevel == 2) //start game without tutorial, stage1 completed.
        {
                // Every tutorial entry with id PlayEnd that is completed triggers the menu and
                // Play, so Play runs once per such entry.
                foreach (var tutorialData in data.player.tutorials)
			{
				if (tutorialData.id.Equals ("PlayEnd"))
				{
					if (tutorialData.isCompleted)
					{
						menuManager.PresentMenu(MenuType.InGame);
						Play();
					}
				}
			}
           
        }
    }
    /// <summary>
    /// Start game
    /// </summary>
    public void Play(bool isRestart = false)
    {
        // A restart creates the game at once and leaves the background where it is. Otherwise the
        // background slides to bgDown over 0.5 s, and the game, hidden buildings and logo appear
        // only when that tween ends.
        if (isRestart)
        {
            game = new GameObject("Game");
            game.AddComponent<GameController>();
        }
        else
        {
            
                LeanTween.moveLocalY(background, bgDown, 0.5f).setOnComplete(() =>
                    {
                        BuildingsIsActive(false);

                        game = new GameObject("Game");
                        game.AddComponent<GameController>();
                        gameLogo.SetActive(true);
                    }
                );
            
           
        }
       
        // These refreshes run immediately, so in the non-restart path they happen before the
        // delayed game object exists.
        UiUtils.UpdateGrids();

        UiUtils.UpdatePowerUpsDamage();
        UiUtils.UpdateChestStatus(true);
    }

    void Update()
    {
        DebugFunctions();

    }

    void BuildingsIsActive(bool status)
    {
        StoreBuilding.SetActive(status);
        for (int i = 0; i < Clouds.Length; i++)
        {
            // Clouds fade against the building: alpha 0 when status is true, 1 when false, over
            // 0.25 s regardless of time scale.
            LeanTween.alpha(Clouds[i], status ? 0 : 1, 0.25f).setIgnoreTimeScale(true);
        }
    }

    


    // Called by GameController only
    public void GameOver()
    {
        // Order: analytics, then teardown with the background slide, then a context refresh before
        // the chest flag picks between the two failure menus. The interstitial is requested last.
        AnalyticsUtils.SendEndEvent("lose");

        destroyGame();
        UiUtils.UpdateContext();
        if (PlayerUtils.GetGame().world.stage.isChestDropped)
            menuManager.PresentMenu(MenuType.StageFailedChestGained);
        else
            menuManager.PresentMenu(MenuType.StageFailed);

        GameServices.GetAdManager().ShowInterstitial();

    }


    // Called by GameController only
    public void StageCompleted()
    {
        // The chest result is read before destroyGame tears the session down.
        bool isChestDropped = StageUtils.IsChestDropped();

        AnalyticsUtils.SendEndEvent("success");

        destroyGame();

        if (isChestDropped)
            menuManager.PresentMenu(MenuType.StageCompleted);
        else
            menuManager.PresentMenu(MenuType.StagePassed);

        GameServices.GetAdManager().ShowInterstitial();
    }



    public void Restart()
    {
        
        AnalyticsUtils.SendEndEvent("restart");

        GameServices.GetAdManager().ShowInterstitial();
        // The game is torn down without moving the background, then the current menu popped (the
        // in-game menu shows the banner again as it appears), and play resumes a frame later.
        destroyGame(true);
        menuManager.Pop();
        StartCoroutine(StartGameWithDelay(true));
        
    }

	public void OpenTryAgainPopup()
	{
		AnalyticsUtils.SendEndEvent("lose");

		// The true argument makes LeanTween run each cancelled tween's completion callback. Unlike
		// destroyGame, this path leaves Main's children active, the background in place and the
		// banner as it is.
		LeanTween.cancelAll(true);


		GameObject gameViews = GameObject.Find("Game Views");
		Destroy(game);
		Destroy(gameViews);
            
		menuManager.PresentMenu(MenuType.TryAgain);
	}

    // Kind of lazy, enabling/disabling stuff in the same frame makes the UI flash on and off
    public IEnumerator StartGameWithDelay(bool isRestart = false)
    {
        
        yield return null;
        Play(isRestart);
    }

    public void BackToTheMenu()
    {
        destroyGame();
        // Adds the stage_failed trigger to the tutorial context before switching back to the main
        // menu.
        TutorialController.context.AddTrigger("stage_failed");
        GameServices.GetAdManager().ShowInterstitial();
        menuManager.PresentMenu(MenuType.Main);
        GameServices.GetChestService().CheckChestState();
    }


    private void destroyGame(bool isRestart = false)
    {
        Debug.Log(this.transform.childCount);
        // Deactivates every direct child of Main's transform, the transform the object pool was
        // initialized with.
        foreach (Transform child in this.transform)
        {
            child.gameObject.SetActive(false);
        }

        // Cancelling comes before the background slide below is started, so that new tween is not
        // cancelled; the true argument runs the completion callbacks of tweens already pending.
        LeanTween.cancelAll(true);
        if (!isRestart)
        {
            // Slides the background back up over 0.5 s. The store building and clouds are restored
            // only when the slide ends.
            LeanTween.moveLocalY(background, bgTop, 0.5f).setOnComplete(
                ()=>
                {
                    BuildingsIsActive(true);
                }
            );
            gameLogo.SetActive(false);
        }

        // The banner is hidden on every teardown, restart included.
        GameServices.GetAdManager().HideBanner();

        // "Game Views" is looked up by name on each teardown and destroyed along with the game
        // root.
        GameObject gameViews = GameObject.Find("Game Views");
        Destroy(game);
        Destroy(gameViews);
    }

    void initializeObjectPool()
    {
        // The pool is bound to this transform before any registration. Each call gives a prefab
        // path, the name used to fetch it, and a count. The fetch name can differ from the file
        // name: DestroyEnemyParticle is fetched as destroy_enemy_particle, and coin as Coin.
        ObjectPool.GetInstance().Init(this.transform);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/Enemy_1x1", "Enemy_1x1", 20);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/Enemy_2x2", "Enemy_2x2", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/GreenOrc", "GreenOrc", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/RedOrc", "RedOrc", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/PurpleOrc", "PurpleOrc", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/BlueOrc", "BlueOrc", 5);
		ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/Barbar", "Barbar", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/RedDragon", "RedDragon", 2);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/BlackDragon", "BlackDragon", 2);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/Knight", "Knight", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/LawaKnight", "LawaKnight", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/GhostKnight", "GhostKnight", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Enemies/ChestEnemy", "ChestEnemy", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Unit", "Unit", 20);
        
        ObjectPool.GetInstance().RegisterObject("Heroes/PoisonIvy", "PoisonIvy", 1);
        ObjectPool.GetInstance().RegisterObject("Heroes/Hotshot", "Hotshot", 1);
        ObjectPool.GetInstance().RegisterObject("Heroes/HotshotUnit", "HotshotUnit", 3);
        ObjectPool.GetInstance().RegisterObject("Heroes/Juggernaut", "Juggernaut", 1);
        ObjectPool.GetInstance().RegisterObject("Heroes/Stormcaller", "Stormcaller", 5);
        ObjectPool.GetInstance().RegisterObject("Heroes/Ninja", "Ninja", 1);
        ObjectPool.GetInstance().RegisterObject("Heroes/Kamikaze", "Kamikaze", 1);
        

        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Fire", "Fire", 3);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/DestroyEnemyParticle", "destroy_enemy_particle", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/DestroyUnitParticle", "destroy_unit_particle", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/SpawnEnemyParticle", "spawn_enemy_particle", 5);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/EnemyHitWallParticle", "enemy_hit_wall_particle", 2);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/UnitAttackParticle", "unit_attack_particle", 10);

        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Lightning1", "lightning1", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Lightning2", "lightning2", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Lightning3", "lightning3", 10);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Lightning4", "lightning4", 10);
        

        
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Meteor1", "Meteor1", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Meteor2", "Meteor2", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Meteor3", "Meteor3", 6);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/Meteor4", "Meteor4", 6);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/HotshotSmoke", "HotshotSmoke", 3);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/PoisonivySmoke", "PoisonivySmoke", 3);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/PoisonivyDamage","PoisonivyDamage", 3);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/KamikazeSmoke", "KamikazeSmoke", 3);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/NinjaDamage", "NinjaDamage", 3);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/JuggernautDestroy", "JuggernautDestroy", 1);
        

        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/BW_Chest_InGame", "BW_Chest_InGame", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/BW_Key_InGame", "BW_Key_InGame", 1);
        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/EnemyChestFX", "EnemyChestFX", 1);

        ObjectPool.GetInstance().RegisterObject("Prefab/Particles/coin", "Coin", 5);
		ObjectPool.GetInstance().RegisterObject("Prefab/Particles/diamond", "Diamond", 1);
		ObjectPool.GetInstance().RegisterObject("Prefab/Orb", "Orb", 1);
        

    }

	/// <summary>
	/// Yields frames times before calling work. With 0 the work runs on the coroutine's first step,
	/// so PerformAfter(2, ...) runs two frames later.
	/// </summary>
	IEnumerator PerformAfter(int frames, System.Action work)
	{
		for (int i = 0; i < frames; i++) {
			yield return null;
		}
		work ();
	}

	/// <summary>
	/// Pausing stops the chest coroutine, and resuming rechecks the chest state. The focus handler
	/// below does the same independently, so one return to the app can recheck twice.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			GameServices.GetChestService().KillCoroutine();
		}
		else
		{
			GameServices.GetChestService().CheckChestState();
		}
	}

	void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			GameServices.GetChestService().KillCoroutine();
		}
		else
		{
			GameServices.GetChestService().CheckChestState();
		}
	}

    public static Main GetInstance()
    {
        return instance;
    }

    #region DebugPurposes

    /// <summary>
    /// Runs every frame from Update and handles Escape, which is also Unity's Android back key. On
    /// the main menu it quits, in game it pauses, and the five stage-result and chest menus return
    /// to main. Every other menu goes to the menu manager's back handling.
    /// </summary>
    void DebugFunctions()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Pressed Exit");
            switch (menuManager.activeMenu.type)
            {
                case MenuType.Main:
                    Application.Quit();
                    Debug.Log("QUİT");
                    break;
                case MenuType.InGame:
                    menuManager.PresentMenu(MenuType.Pause);
                    break;
                case MenuType.StageCompleted:
                    menuManager.PresentMenu(MenuType.Main);
                    break;
                case MenuType.StageFailed:
                    menuManager.PresentMenu(MenuType.Main);
                    break;
                case MenuType.StageFailedChestGained:
                    menuManager.PresentMenu(MenuType.Main);
                    break;
                case MenuType.StagePassed:
                    menuManager.PresentMenu(MenuType.Main);
                    break;
                case MenuType.ChestOpenPopUp:
                    menuManager.PresentMenu(MenuType.Main);
                    break;
                default:

                    menuManager.HandleBackButton();
                    break;
            }
        }
    }
    #endregion
}
