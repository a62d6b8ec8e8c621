/*
 * Boots the app's services and gives typed access to them. Initialize builds the prefs-backed data
 * store and user service and registers every provider with the ServiceLocator. Only when
 * "game_index" is still 0 does it start an A/B config request, whose success or failure callback
 * starts the game. It returns whether that request was started; when it returns false, nothing
 * here starts the game. The getters are thin lookups in the ServiceLocator and need Initialize to
 * have booted it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.ConfigABTest;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.StoreSystem;
using BrataRen.Framework.Services.StoreSystem.AndroidStore;
using BrataRen.Framework.Services.TimeService;
using BrataRen.Framework.Services.UserService;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.GameCenter;
using Object = UnityEngine.Object;
using BrataRen.ALDATIA;

public static class GameServices {

    public static bool Initialize() {
        bool isAbTesting = false;

        ContextInitializer.Initialize();
        // One data store instance is both registered as IDataStore and given to the user service
        // as its provider.
        IDataStore dataStore = new MultiBackendDatabase(new PlayerPrefsDB(false, string.Empty));

        IUserService userService = new UserProvider();
        // The id read here, before the user service is bound to the store, is compared with the
        // one read after boot.
        string sourceUserId = userService.GetUserID();
        userService.RegisterProvider(dataStore);

        #region AB Test initialize

        //ab test properties
        ConfigABTestConfig abTestConfig = new ConfigABTestConfig {
            requestType = RequestType.ABTEST_ONLY,
            configEP = string.Empty,
            appVersion = Application.version,
            abtestEP = "https://ab.abtest-service.example",
            appId = "YOUR_APP_ID",
            platformId = "android"
        };

        #endregion

        // Registration comes before any getter call below, since each getter resolves through the
        // locator.
        ServiceLocator.Boot(new Dictionary<Type, IProvider> {
            {typeof(IDataStore), dataStore},
            {typeof(IUserService), userService},
            {typeof(AnalyticsService), new AnalyticsService()},
            {typeof(IMusicAudio), new AudioProvider()},
            {typeof(INotification), new NotificationProvider()},
            {typeof(IStore), InitStoreProvider()},
            {typeof(IAdvertising), InitAdProvider()},
            {typeof(StoreManager), new StoreManager()},
            {typeof(ServerTime), new ServerTime()},
            {typeof(ChestService), new ChestService()},
            {typeof(IAdProvider), new AdService()}
        });

        // A value of 0 means no match has started yet. GameController.Awake adds one per match.
        int gameIndex = dataStore.GetInt("game_index");

        if (gameIndex == 0) {
            // The provider instance is not kept. Its OnSuccess and OnFail callbacks both lead to
            // StartGame.
            new ConfigABTestProvider(abTestConfig, userService, dataStore, OnSuccess, OnFail, OnProgress);
            isAbTesting = true;
        }

        #region Ab_Test Auto sender.

        string targetUserId = userService.GetUserID();
        // If both ids are non-empty and differ, a "user_id_sync" event records the old id as
        // source and the new one as target.
        if (!string.IsNullOrEmpty(sourceUserId) && !string.IsNullOrEmpty(targetUserId) &&
            !sourceUserId.Equals(targetUserId)) {
            GetAnalytics()
                .TrackEvent("user_id_sync",
                    new Dictionary<string, string> {{"source", sourceUserId}, {"target", targetUserId}});
        }
        #endregion
        // Ads get analytics as a provider. Notifications are initialized before their service is
        // registered.
        GetAds().RegisterProvider(GetAnalytics());
        GetUserService().RegisterProvider(GetDB());        
        GetNotifications().Init();
        GetNotifications().RegisterNotificationService();

        return isAbTesting;
    }

    public static IDataStore GetDB() {
        return ServiceLocator.Instance.GetService<IDataStore>();
    }

    public static IMusicAudio GetAudioService() {
        return ServiceLocator.Instance.GetService<IMusicAudio>();
    }

    public static IUserService GetUserService() {
        return ServiceLocator.Instance.GetService<IUserService>();
    }

    public static AnalyticsService GetAnalytics() {
        return ServiceLocator.Instance.GetService<AnalyticsService>();
    }

    public static INotification GetNotifications() {
        return ServiceLocator.Instance.GetService<INotification>();
    }

    public static ServerTime GetServerTime() {
        return ServiceLocator.Instance.GetService<ServerTime>();
    }

    public static ChestService GetChestService() {
        return ServiceLocator.Instance.GetService<ChestService>();
    }

    public static IStore GetStore() {
        return ServiceLocator.Instance.GetService<IStore>();
    }

    public static StoreManager GetStoreManager() {
        return ServiceLocator.Instance.GetService<StoreManager>();
    }

    public static IAdvertising GetAds() {
        return ServiceLocator.Instance.GetService<IAdvertising>();
    }

    public static IAdProvider GetAdManager() {
        return ServiceLocator.Instance.GetService<IAdProvider>();
    }

    private static IStore InitStoreProvider() {
        return new AndroidStoreAdapter(new StoreConfig());
    }

    private static IAdvertising InitAdProvider() {
        return new MoPubAdapter(MoPubAdConfig.IDs, "BANNER", true,
            new string[] {"INTERSTITIAL"}, null,
            MoPubAdConfig.TestMode);
    }

    private static void OnSuccess() {
        // With an active A/B test, every config entry is stored as a string under its own key,
        // followed by the test key and the variant key. Either branch then starts the game.
        if (ConfigABTestUtil.IsABTesting) {
            foreach (KeyValuePair<string, object> entry in ConfigABTestUtil.ConfigData) {
                Debug.Log("Key:" + entry.Key + "Value:" + entry.Value);
                GameServices.GetDB()
                    .SetString(entry.Key, entry.Value.ToString(), true);
            }

            Debug.Log("Key: " + ConfigABTestUtil.GetABTestKey() + "\t Value: " +
                      ConfigABTestUtil.GetABTestVariantKey());

           
            GameServices.GetDB()
                .SetString("abtestkey", ConfigABTestUtil.GetABTestKey(), true);
            GameServices.GetDB()
                .SetString("abtestvariantkey", ConfigABTestUtil.GetABTestVariantKey(), true);
            Debug.Log("Game starting from ab test on success with ab testing");
            StartGame();
        }
        else {
            Debug.Log("Game starting from ab test on success no ab testing");
            StartGame();
        }
    }

    private static void OnFail(Exception exception) {
        // A failed config request still starts the game, just without any stored A/B values.
        StartGame();
    }

    private static void OnProgress(float progress) {
    }

    private static void StartGame() {
        // Main is initialized first and then started, in that order.
        Main.GetInstance().InitializeGame();
        Main.GetInstance().StartGame();
    }
}
