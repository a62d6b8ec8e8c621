/*
 * Drives the settings screen: Start wires each button to a handler, and the about, restore and
 * close handlers play the "play" effect and report a UI event under "settings_menu". The music and
 * sound buttons go through ToggleSettingsBool, which flips the audio service state and then
 * reports the state it ended in. Closing presents the Main menu through the inherited menu
 * manager, and Present completes at once with no transition.
 */
using MenuSystem;
using UnityEngine.UI;
using UnityEngine;
using BrataRen.Framework.Services.AudioService;

namespace BrataRen.ALDATIA
{
    public class SettingsMenu : Menu
    {

        public Button SettingsCloseButton;
        public Button MusicButton;
        public Button SoundButton;
        public Button AboutButton;
        public Button RestorePurchaseButton;

        // Use this for initialization
        void Start()
        {
            SettingsCloseButton.onClick.AddListener(onCloseSettingsMenuButtonClicked);
            // The lambdas capture the settings type, so both buttons share one toggle routine.
            MusicButton.onClick.AddListener(() => ToggleSettingsBool(SettingsType.MUSIC));
            SoundButton.onClick.AddListener(() => ToggleSettingsBool(SettingsType.SFX));
            RestorePurchaseButton.onClick.AddListener(onRestorePurchaseButtonClicked);
            AboutButton.onClick.AddListener(onAboutButtonClicked);
        }

        /// <summary>
        /// Only plays a sound and logs the event; no other screen is opened here.
        /// </summary>
        private void onAboutButtonClicked()
        {
            GameServices.GetAudioService().PlayEffect("play", 1F, 1F, false);
            AnalyticsUtils.SendUIEvent("about", "settings_menu");
        }

        private void onCloseSettingsMenuButtonClicked() {
            GameServices.GetAudioService().PlayEffect("play", 1F, 1F, false);
			AnalyticsUtils.SendUIEvent("close", "settings_menu");
            _menuManager.PresentMenu(MenuType.Main);
        }
        private void onRestorePurchaseButtonClicked() {
            GameServices.GetAudioService().PlayEffect("play", 1F, 1F, false);
            AnalyticsUtils.SendUIEvent("restore_purchase", "settings_menu");
        }

        private void ToggleSettingsBool(SettingsType type)
        {
            switch (type)
            {
                case SettingsType.SFX:
                    GameServices.GetAudioService().ToggleAudio();
                    // The state is read after toggling, so the event names the new state: sound
                    // that ends up muted logs "sound_off".
                    AnalyticsUtils.SendUIEvent( GameServices.GetAudioService().IsMuted() ? "sound_off" : "sound_on" , "settings_menu");
                    break;
                case SettingsType.MUSIC:
                    GameServices.GetAudioService().ToggleMusic();
                    AnalyticsUtils.SendUIEvent( GameServices.GetAudioService().IsMusicMuted() ? "music_off" : "music_on" , "settings_menu");
                    break;
                // Ads and notification settings have no behaviour here, and Start wires no button
                // to them.
                case SettingsType.ADS_ENABLED:
                    break;
                case SettingsType.NOTIFICATIONS_ENABLED:
                    break;
                default:
                    break;
            }
        }

        internal override void Present(System.Action onComplete)
        {
            onComplete();
        }
    }
}
