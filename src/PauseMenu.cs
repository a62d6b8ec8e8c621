/*
 * Pauses gameplay while this menu is shown and offers resume, restart, home and audio toggles.
 * OnMenuWillAppear saves the player, stores the current game status and sets it to PAUSED.
 * OnMenuDidAppear then freezes Time.timeScale and pauses looping sounds, and OnMenuDidDisappear
 * undoes both and writes the stored status back. Resuming raises the static
 * OnBeforePauseMenuClosed event before popping the menu, so listeners such as the power-up rows
 * can close their tooltips first.
 */
using BrataRen.Framework.Services.AudioService;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using BrataRen.ALDATIA;
using Entitas;
using BrataRen.Framework.Context;
using BrataRen;
public class PauseMenu : Menu
{

	public Button ResumeButton;
	public Button CloseButton;
	public Button SoundButton;
	public Button MusicButton;
	public Button HomeButton;
	public Button RestartButton;

	public ToggleSprites SoundSprites;
	public ToggleSprites MusicSprites;
	public ToggleSprites BackgroundSprites;

	/// <summary>
	/// Captured when the menu appears and restored when it disappears.
	/// </summary>
	private GameStatus previousGameStatus;
	/// <summary>
	/// The event is static, so subscribers must unsubscribe when destroyed, or the event keeps
	/// referencing them.
	/// </summary>
	public static event System.Action OnBeforePauseMenuClosed;

	// Use this for initialization
	void Start()
	{
		CloseButton.onClick.AddListener(onResumeButtonClicked);
		ResumeButton.onClick.AddListener(onResumeButtonClicked);
		SoundButton.onClick.AddListener(onSoundButtonClicked);
		MusicButton.onClick.AddListener(onMusicButtonClicked);
		HomeButton.onClick.AddListener(onHomeButtonClicked);
		RestartButton.onClick.AddListener(onRestartButtonClicked);
		UpdateUI();
	}

	public void onSoundButtonClicked()
	{
		GameServices.GetAudioService().PlayEffect("uitap", 1F, 1F, false);
		// The toggle runs before UpdateUI so the icons draw the new state.
		ToggleSettingsBool(SettingsType.SFX);
		UpdateUI();
	}

	public void onMusicButtonClicked()
	{
		GameServices.GetAudioService().PlayEffect("uitap", 1F, 1F, false);
		ToggleSettingsBool(SettingsType.MUSIC);
		UpdateUI();
	}

	public void onHomeButtonClicked()
	{
		// When a chest has dropped, the currency rewards of all enemies still alive are added to
		// it before payout; for example, two enemies worth 5 and 7 add 12.
		if (StageUtils.IsChestDropped ()) {
			Group enemies = Pools.sharedInstance.game.GetGroup (GameMatcher.Enemy);
			int currencyReward = 0;
			foreach (Entity e in enemies.GetEntities()) {
				currencyReward += e.enemy.data.currencyReward;
			}
			StageUtils.AddSoftCurrencyToChest (currencyReward);
		}

		// RewardChest runs on every home press, not only when a chest dropped.
		StageUtils.RewardChest ();

		GameServices.GetAudioService().PlayEffect("uitap", 1F, 1F, false);
		AnalyticsUtils.SendEconEarnEvent("kill", StageUtils.GetStage(), Currency.Soft, StageUtils.GetGoldEarned(), null, null);
		AnalyticsUtils.SendEndEvent("leave");
		AnalyticsUtils.SendUIEvent("home", "pause_menu");
		Main.GetInstance().BackToTheMenu();
	}

	public void onResumeButtonClicked()
	{	
		// Listeners run before the menu is popped.
		if (OnBeforePauseMenuClosed != null) {
			OnBeforePauseMenuClosed ();
		}
		GameServices.GetAudioService().PlayEffect("uitap", 1F, 1F, false);
		AnalyticsUtils.SendUIEvent("resume", "pause_menu");
		_menuManager.Pop();
	}

	public void onRestartButtonClicked()
	{
		GameServices.GetAudioService().PlayEffect("uitap", 1F, 1F, false);
		AnalyticsUtils.SendUIEvent("restart", "pause_menu");
		Main.GetInstance().Restart();
	}

	private void ToggleSettingsBool(SettingsType type)
	{
		switch (type)
		{
			case SettingsType.SFX:
				GameServices.GetAudioService().ToggleAudio();
			// The state is read after the toggle, so the event names the new state; this menu also
			// reports under "settings_menu".
			AnalyticsUtils.SendUIEvent( GameServices.GetAudioService().IsMuted() ? "sound_off" : "sound_on" , "settings_menu");
				break;
			case SettingsType.MUSIC:
				GameServices.GetAudioService().ToggleMusic();
			AnalyticsUtils.SendUIEvent( GameServices.GetAudioService().IsMusicMuted() ? "music_off" : "music_on" , "settings_menu");
				break;
			case SettingsType.ADS_ENABLED:
				break;
			case SettingsType.NOTIFICATIONS_ENABLED:
				break;
			default:
				break;
		}
	}

	private void UpdateUI()
	{
		// Each button's icon is the Image on its first child and its background is its own Image.
		// Both buttons share BackgroundSprites, which shows the off sprite when that channel is
		// muted.
		Image soundButtonIcon = SoundButton.transform.GetChild(0).GetComponent<Image>();
		Image soundButtonBackground = SoundButton.transform.GetComponent<Image>();
		soundButtonIcon.sprite = GameServices.GetAudioService().IsMuted() ? SoundSprites.offSprite : SoundSprites.onSprite;
		soundButtonBackground.sprite = GameServices.GetAudioService().IsMuted() ? BackgroundSprites.offSprite : BackgroundSprites.onSprite;

		Image musicButtonIcon = MusicButton.transform.GetChild(0).GetComponent<Image>();
		Image musicButtonBackground = MusicButton.transform.GetComponent<Image>();
		musicButtonIcon.sprite = GameServices.GetAudioService().IsMusicMuted() ? MusicSprites.offSprite : MusicSprites.onSprite;
		musicButtonBackground.sprite = GameServices.GetAudioService().IsMusicMuted() ? BackgroundSprites.offSprite : BackgroundSprites.onSprite;
	}

	internal override void OnMenuWillAppear()
	{
		base.OnMenuWillAppear();
		UpdateUI();
		// The player is saved each time the menu opens.
		PlayerUtils.Save(PlayerUtils.GetGame().player);
		previousGameStatus = Pools.sharedInstance.game.gameStatus.value;
		Pools.sharedInstance.game.gameStatus.value = GameStatus.PAUSED;
	}

	internal override void OnMenuDidAppear()
	{
		base.OnMenuDidAppear();
		GameData data = (GameData)Context.GetInstance().GetData("game_context", "game_data");
		// Home is offered only past stage 2: stage 3 shows it and stage 2 hides it.
		HomeButton.gameObject.SetActive(data.player.stageLevel > 2);
		GameServices.GetAudioService().PauseLoopingSounds();
		// A timeScale of 0 stops scaled time, freezing gameplay driven by it while the menu is
		// open.
		Time.timeScale = 0.0f;
	}

	internal override void Present(System.Action onComplete)
	{
		onComplete();
	}

	internal override void OnMenuDidDisappear() {
		base.OnMenuDidDisappear();
		Time.timeScale = 1.0f;
		GameServices.GetAudioService().UnpauseLoopingSounds();
		// The stored status is written back only when the game still has a gameStatus component.
		if ( Pools.sharedInstance.game.hasGameStatus ) {
			Pools.sharedInstance.game.gameStatus.value = previousGameStatus;
		}
	}

	void OnDestroy() {
		ResumeButton.onClick.RemoveListener(onResumeButtonClicked);
		SoundButton.onClick.RemoveListener(onSoundButtonClicked);
		HomeButton.onClick.RemoveListener(onHomeButtonClicked);
	}
}
