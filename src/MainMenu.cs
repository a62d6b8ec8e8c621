/*
 * Runs the game's home screen as a Menu. In Start it wires its buttons to open other menus through
 * the inherited menu manager, toggle audio and send analytics events. UpdateUI refreshes the
 * upgrade badges, the audio sprites and the magic well lock, and it runs on start, after each
 * audio toggle, on player level-up and each time the menu is about to appear. The appearance hooks
 * gate the Play button and ads by stage level and feed tutorial triggers to a static
 * TutorialController, which Update ticks each frame. The back button sends the app to the
 * background instead of popping a menu.
 */
using System;
using System.Linq;
using BrataRen.Framework.Services;
using BrataRen.ALDATIA;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : Menu {

    public Button PlayButton;
    public Button BarracksButton;
    public Button StoreButton;
    public Button GoldButton;
    public Button DiamondButton;
    public Button WallButton;
    public Button SettingsButton;
    public Button MusicButton;
    public Button SoundButton;
    public Button AboutButton;
    public Button HelpButton;
    public Button MagicWellButton;
    public Button MagicWellLockButton;
    public Button TreasuryButton;
    public Image MagicWellBadge;
    public Image WallBadge;
    public Image BarracksBadge;

    public RectTransform settingsContainer;
    public RectTransform settingsImage;
    public RectTransform magicWellLock;
    public LevelPopup levelPopup;
    public GameObject animatedSprites;

    /// <summary>
    /// Tracks whether the settings panel is expanded. ToggleSettings writes it, and
    /// OnMenuWillDisappear reads it to collapse the panel before leaving.
    /// </summary>
    public bool isSettingsOn = false;

    public ToggleSprites SoundSprites;
    public ToggleSprites MusicSprites;
    public ToggleSprites BackgroundSprites;

    /// <summary>
    /// Static, so other code can reach it without a MainMenu reference. It stays null until Start
    /// builds it, which is why Update checks for null.
    /// </summary>
    public static TutorialController tutorialController { get; private set; }

    private TimeSpan unlockDuration = new TimeSpan(3, 0, 0);
    private TimeSpan timeUntilUnlock;
    private bool timeFetched;
    /// <summary>
    /// Inside this class the name refers to this private field, not the inherited Menu property.
    /// Awake fills it so that Start can set raycast blocking.
    /// </summary>
    private CanvasGroup canvasGroup;

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start() {
        PlayButton.onClick.AddListener(OnPlayButtonClicked);
        BarracksButton.onClick.AddListener(() => OnMenuButtonClicked(MenuType.Barracks, "barracks"));
        // The Store, Gold and Diamond buttons each get two listeners, which run in the order they
        // were added. The store menu is presented with a "store" UI event first, then a store
        // funnel event is sent.
        StoreButton.onClick.AddListener(() => OnMenuButtonClicked(MenuType.Store, "store"));
        StoreButton.onClick.AddListener(OnStoreButtonClicked);
        GoldButton.onClick.AddListener(() => OnMenuButtonClicked(MenuType.Store, "store"));
        GoldButton.onClick.AddListener(OnStoreButtonClicked);
        DiamondButton.onClick.AddListener(() => OnMenuButtonClicked(MenuType.Store, "store"));
        DiamondButton.onClick.AddListener(OnStoreButtonClicked);
        WallButton.onClick.AddListener(() => OnMenuButtonClicked(MenuType.Wall, "wall"));
        SettingsButton.onClick.AddListener(OnSettingsClicked);
        MusicButton.onClick.AddListener(() => ToggleSettingsBool(SettingsType.MUSIC));
        SoundButton.onClick.AddListener(() => ToggleSettingsBool(SettingsType.SFX));
        AboutButton.onClick.AddListener(OnAboutButtonClicked);
        HelpButton.onClick.AddListener(OnHelpButtonClicked);
        MagicWellButton.onClick.AddListener(OnMagicWellButtonClicked);
        MagicWellLockButton.onClick.AddListener(OnMagicWellButtonClicked);
        TreasuryButton.onClick.AddListener(OnTreasuryButtonClicked);
        // This is a static event. OnDestroy removes the handler so a destroyed menu is not called
        // on later level-ups.
        PlayerUtils.OnPlayerLevelUp += OnPlayerLevelUp;
        UpdateUI();
        GameServices.GetAudioService().SetMusic(Music.Menu);
        GameServices.GetAudioService().PlayMusic(1, 1);
        GameData gameData = (GameData)BrataRen.Framework.Context.Context.GetInstance().GetData("game_context", "game_data");
        // Only tutorials whose type is "meta" go to the controller. Stage level 2 or 3 then adds
        // the matching stage-completed trigger, and any other level adds none.
        tutorialController = new TutorialController(gameData.player.tutorials.Where(t=>t.type.Equals("meta")).ToArray());
        tutorialController.isEnabled = true;
        if (gameData.player.stageLevel == 2){
            TutorialController.context.AddTrigger("first_stage_completed");
        }else if(gameData.player.stageLevel == 3){
            TutorialController.context.AddTrigger("second_stage_completed");
        }
        // The menu keeps working without a CanvasGroup. In that case raycast blocking is left as
        // the scene set it.
        if(canvasGroup != null){
            canvasGroup.blocksRaycasts = true;
        }
    }

    void Update(){
        if (tutorialController != null) {
            // Advances tutorial state by the frame's elapsed time.
            tutorialController.Update(Time.deltaTime);
        }

    }

    void OnPlayButtonClicked() {
        // Disabled at once so that repeated taps cannot start a second game. OnMenuWillAppear
        // turns it back on when the stage level is above 1. PresentMenu defers the menu swap by
        // one frame, so Main.Play runs before the in-game menu's appear hooks.
        PlayButton.interactable = false;
        AnalyticsUtils.SendUIEvent("play", "main_menu");
        GameServices.GetAudioService().PlayEffect("play");
        _menuManager.PresentMenu(MenuType.InGame);
        Main.GetInstance().Play(false);
    }

    /// <summary>
    /// On Android this opens the store listing for this app's bundle identifier. On other platforms
    /// it only plays the tap sound and sends the event.
    /// </summary>
    void OnRateButtonClicked() {
        GameServices.GetAudioService().PlayEffect("uitap");
        AnalyticsUtils.SendUIEvent("rating", "main_menu");
        switch (Application.platform) {
            case RuntimePlatform.Android:
                Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
        }
    }

    void OnSettingsClicked(){
        GameServices.GetAudioService().PlayEffect("uitap");
        ToggleSettings(!isSettingsOn);
    }

    /// <summary>
    /// Both directions send an analytics event and animate for 0.2 seconds. Opening tweens the
    /// container height from 165 to 635 through ResizeSettings and turns the settings image by -180
    /// degrees around its forward axis. Closing runs from 635 to 165 and turns by +180, which
    /// returns the image to its starting angle.
    /// </summary>
    void ToggleSettings(bool value){
        isSettingsOn = value;
        if(isSettingsOn){
            AnalyticsUtils.SendUIEvent("settings", "main_menu");
        }else{
            AnalyticsUtils.SendUIEvent("close", "settings_menu");
        }

        LeanTween.value(gameObject, ResizeSettings, isSettingsOn ? 165 : 635, isSettingsOn ? 635 : 165, 0.2f);
        LeanTween.rotateAround(settingsImage, Vector3.forward, 180f * (isSettingsOn ? -1 : 1), 0.2f);
    }

    void OnAboutButtonClicked(){
        GameServices.GetAudioService().PlayEffect("uitap");
        AnalyticsUtils.SendUIEvent("about", "settings_menu");
         _menuManager.PresentMenu(MenuType.Credits);
    }

    void OnHelpButtonClicked(){

    }

    /// <summary>
    /// Shared by the Barracks, Store, Gold, Diamond and Wall buttons. It plays the tap sound,
    /// presents the target menu, then logs the given event name under "main_menu".
    /// </summary>
    void OnMenuButtonClicked(MenuType menuToGo,string eventToFire){
        GameServices.GetAudioService().PlayEffect("uitap");
        _menuManager.PresentMenu(menuToGo);
        AnalyticsUtils.SendUIEvent(eventToFire, "main_menu");
    }

    void OnStoreButtonClicked(){
        AnalyticsUtils.SendStoreFunnelEvent("store_open", "main_menu", null);
    }


    /// <summary>
    /// The well button and its lock button both land here. A well level of 0 means the well is not
    /// yet unlocked, so the lock menu is shown instead.
    /// </summary>
    void OnMagicWellButtonClicked(){
        GameServices.GetAudioService().PlayEffect("uitap");
        AnalyticsUtils.SendUIEvent("magic_well", "main_menu");
        if(PlayerUtils.GetMagicWellLevel() != 0){
            _menuManager.PresentMenu(MenuType.MagicWell);
        } else {
            _menuManager.PresentMenu(MenuType.MagicWellLock);
        }
    }

    void OnTreasuryButtonClicked(){
        GameServices.GetAudioService().PlayEffect("uitap");
        _menuManager.PresentMenu(MenuType.ChestPopUp);
    }

    /// <summary>
    /// The Barracks badge uses a bool check, while the Wall and Magic Well badges compare against
    /// UpgradeInfo.AVAILABLE. The Magic Well badge also shows whenever heroes can be upgraded.
    /// </summary>
    void UpdateUI(){
        BarracksBadge.gameObject.SetActive(PlayerUtils.CanUpgradeBarracks());
        WallBadge  .gameObject.SetActive(PlayerUtils.CanUpgradeWall() == UpgradeInfo.AVAILABLE );
        MagicWellBadge.gameObject.SetActive(PlayerUtils.CanUpgradeMagicWell() == UpgradeInfo.AVAILABLE || UnitUtils.CanUpgradeHeroes());

        // Each audio button keeps its icon in child 0 and its background on the button's own
        // Image. Both switch to the off sprites while the matching channel is muted.
        Image iconUI = SoundButton.transform.GetChild(0).GetComponent<Image>();
        Image bgUI = SoundButton.transform.GetComponent<Image>();
        iconUI.sprite = GameServices.GetAudioService().IsMuted() ? SoundSprites.offSprite : SoundSprites.onSprite;
        bgUI.sprite = GameServices.GetAudioService().IsMuted() ? BackgroundSprites.offSprite : BackgroundSprites.onSprite;

        Image musicIcon = MusicButton.transform.GetChild(0).GetComponent<Image>();
        Image musicBg = MusicButton.transform.GetComponent<Image>();
        musicIcon.sprite = GameServices.GetAudioService().IsMusicMuted() ? MusicSprites.offSprite : MusicSprites.onSprite;
        musicBg.sprite = GameServices.GetAudioService().IsMusicMuted() ? BackgroundSprites.offSprite : BackgroundSprites.onSprite;
        // Exactly one of these two is active: the lock at well level 0, and the well button at any
        // other level.
        magicWellLock.gameObject.SetActive(PlayerUtils.GetMagicWellLevel() == 0);
        MagicWellButton.gameObject.SetActive(!(PlayerUtils.GetMagicWellLevel() == 0));
        PlayerUtils.UpdateContext();
    }

    /// <summary>
    /// The analytics label is read after the toggle, so it names the new state. For example,
    /// toggling unmuted sound sends "sound_off". UpdateUI runs for every type so that the button
    /// sprites follow.
    /// </summary>
    void ToggleSettingsBool(SettingsType type)
    {
        switch (type)
        {
            case SettingsType.SFX:
                GameServices.GetAudioService().ToggleAudio();
                AnalyticsUtils.SendUIEvent(GameServices.GetAudioService().IsMuted() ? "sound_off" : "sound_on", "settings_menu");
                break;
            case SettingsType.MUSIC:
                GameServices.GetAudioService().ToggleMusic();
                AnalyticsUtils.SendUIEvent(GameServices.GetAudioService().IsMusicMuted() ? "music_off" : "music_on", "settings_menu");
                break;
            case SettingsType.ADS_ENABLED:
                break;
            case SettingsType.NOTIFICATIONS_ENABLED:
                break;
            default:
                break;
        }
        UpdateUI();
    }

    /// <summary>
    /// LeanTween value callback. It sets the container's vertical size while keeping its current
    /// anchors.
    /// </summary>
    void ResizeSettings(float value)
    {
        settingsContainer.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, value);
    }

    void OnPlayerLevelUp(){
        UpdateUI();
    }

    /// <summary>
    /// Play is enabled only past stage 1, so stage 1 leaves it off and stage 2 turns it on. From
    /// stage 3 on, canSeeAds is set and the player is saved on each appearance. The rewarded video
    /// is then prepared whenever canSeeAds is true, including when the value was saved earlier.
    /// </summary>
    internal override void OnMenuWillAppear()
    {
        base.OnMenuWillAppear();
        GameData gameData = (GameData)BrataRen.Framework.Context.Context.GetInstance().GetData("game_context", "game_data");
        if (gameData.player.stageLevel <= 1) {
            PlayButton.interactable = false;
        }else{
            PlayButton.interactable = true;
        }
        if (gameData.player.stageLevel > 2) {
            gameData.player.canSeeAds = true;
            PlayerUtils.Save(gameData.player);
        }
        UpdateUI();
        UiUtils.UpdateContext();
        animatedSprites.SetActive(true);
        // Sets "commander.healthPercentage" in the "ui" data context to 1 on every appearance.
        BrataRen.DataBinding.Core.ContextManager.Inst["ui"].SetValue("commander.healthPercentage", 1);
        if (gameData.player.canSeeAds) {
            Debug.Log("Main Menu : Prepare Rewarded Video");
            GameServices.GetAdManager().PrepareRewardedVideo();
        }
    }

    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
        GameData gameData = (GameData)BrataRen.Framework.Context.Context.GetInstance().GetData("game_context", "game_data");
        // The level popup appears when "hasleveledup" is stored as true. A missing key reads as
        // false.
        if (GameServices.GetDB().GetBool("hasleveledup", false)){
            levelPopup.Appear();
        }
        // Paired with the removal in OnMenuDidDisappear, so this trigger exists only while the
        // menu is showing.
        TutorialController.context.AddTrigger("main_menu_visible");
        // The unlock runs once the menu is visible. UpdateUI then swaps the lock for the well
        // button before the well tutorial trigger fires.
        if(PlayerUtils.CanUnlockMagicWell()){
            PlayerUtils.UnlockMagicWell();
            UpdateUI();
            TutorialController.context.AddTrigger("magicwell_tutorial_started");
        }
    }

    /// <summary>
    /// Calls onComplete at once, so MenuManager runs the did-appear hooks and clears isPresenting
    /// in the same frame as the toggle.
    /// </summary>
    internal override void Present(Action onComplete)
    {
        onComplete();
    }

    internal override void OnMenuWillDisappear()
    {
        base.OnMenuWillDisappear();
        // Collapses an open settings panel so the menu comes back with it closed. This also sends
        // the settings close event.
        if (isSettingsOn)
        {
            ToggleSettings(false);
        }

    }

    internal override void OnMenuDidDisappear()
    {
        base.OnMenuDidDisappear();
        TutorialController.context.RemoveTrigger("main_menu_visible");
    }

    /// <summary>
    /// Never pops, even when this is not the root menu. It asks the current Android activity to
    /// move its task to the back and returns true, so the back press counts as handled.
    /// </summary>
    internal override bool HandleBackButton()
    {
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call<bool>("moveTaskToBack", true);
        return true;
    }


    void OnDestroy()
    {
        PlayButton.onClick.RemoveAllListeners();
        BarracksButton.onClick.RemoveAllListeners();
        StoreButton.onClick.RemoveAllListeners();
        TreasuryButton.onClick.RemoveAllListeners();
        WallButton.onClick.RemoveAllListeners();
        SettingsButton.onClick.RemoveAllListeners();
        // Detaches the static level-up handler so the event keeps no reference to this destroyed
        // menu.
        PlayerUtils.OnPlayerLevelUp -= OnPlayerLevelUp;
    }
}
