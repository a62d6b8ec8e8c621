/*
 * Schedules local Android reminders that fire while the player is away. Init restores the enabled
 * setting and the saved fire times and, when enabled, registers OnPause with the scene. Pausing
 * then schedules the one-, three- and seven-day reminders plus a chest reminder, and resuming
 * cancels them. Destroy schedules once more and saves the day reminders' fire times, which the
 * next Init reads so CancelAll can cancel those still pending.
 */
using Area730.Notifications;
using BrataRen.Framework;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using BrataRen.ALDATIA;
using UnityEngine;
using Random = UnityEngine.Random;

internal class NotificationProvider : INotification, IProvider
{

    /// <summary>
    /// Stays false until Init reads the stored setting, which defaults to true.
    /// </summary>
    private bool _isEnabled = false;

    //Notification ids
    private const int ID_1D_NOTIFICATION = 1;
    private const int ID_3D_NOTIFICATION = 3;
    private const int ID_7D_NOTIFICATION = 7;
    private const int ID_CHEST_NOTIFICATION = 10;
    private const int DAILY_CHALLENGE_NOTIFICATION= 100;

    //Keys
    private const string KEY_INITED = "n_initialized";
    private const string KEY_D1_TIMESTAMP = "n_day1timestamp";
    private const string KEY_D3_TIMESTAMP = "n_day3timestamp";
    private const string KEY_D7_TIMESTAMP = "n_day7timestamp";
    private const string KEY_DAILY_CHALLENGE_TIMESTAMP="n_dailychallengetimestamp";
    private const string KEY_ENABLED_SETTING = "notifications_enabled";

    /// <summary>
    /// Fire times of the scheduled reminders, set when each is sent and zeroed by CancelAll.
    /// </summary>
    private long dailychallengestamp;
    private long day1timestamp;
    private long day3timestamp;
    private long day7timestamp;

   
    private const double dailyChallengeNotificationMinutes = 24 * 60;
    private const double d1NotificationMinutes = 24 * 60;                            //1440
    private const double d3NotificationMinutes = 3 * 24 * 60;                    //4320   
    private const double d7NotificationMinutes = 7 * 24 * 60;                    //10080

  

    /// <summary>
    /// One string from each set is picked at random each time reminders are scheduled.
    /// </summary>
    private string[] day1Strings = new string[]
    {
        "Enemies are approaching! Defend your town now!",
        "Your spells are needed! Come save the day!",
        "Time to fight off enemies! Show your spellpower now!"
    };

    private string[] day3Strings = new string[]
    {
        "Help! Enemies are almost in. Defend the wall now!",
        "Your town needs you. Come fight the enemies away!",
        "Your town is vulnerable. Come secure your defences!"
    };

    private string[] day7Strings = new string[]
    {
        "We can't hold them off any longer. Come save your town!",
        "Your town is almost destroyed. You are needed!",
        "Enemies at the gate! We're going down! Save your town!"
    };

    public bool isEnabled
    {
        get { return _isEnabled; }
        set
        {
            Debug.Log(value+" "+isEnabled);
            // Only a real change acts: the new value is saved and the pause listener is removed.
            // The listener is added back, after pending reminders are cancelled, only when
            // enabling.
            if (value != this._isEnabled)
            {

                Debug.Log("[NotificationProvider] " + (value ? "Enabling" : "Disabling") + " notifications!");
                this._isEnabled = value;
                GameServices.GetDB().SetBool(SettingsType.NOTIFICATIONS_ENABLED, value, true);
                SceneAttachment.RemovePauseListener(OnPause);
                if (value) StartService();

            }
        }
    }

    public void RegisterNotificationService()
    {
        
    }

    public void Awake()
    {
        
    }

    public void Start()
    {
       
    }

    public void Init()
    {
        _isEnabled = GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true);
        // These hold the fire times saved by the last Destroy, or 0 when none were saved.
        day1timestamp = GameServices.GetDB().GetLong(KEY_D1_TIMESTAMP, 0);
        day3timestamp = GameServices.GetDB().GetLong(KEY_D3_TIMESTAMP, 0);
        day7timestamp = GameServices.GetDB().GetLong(KEY_D7_TIMESTAMP, 0);

        AndroidNotifications.clearAll();

        if (_isEnabled) StartService();
    }

    private void StartService()
    {
        // Cancelling first keeps a start from stacking on reminders still pending from an earlier
        // schedule.
        CancelAll();
        SceneAttachment.AddPauseListener(OnPause);
    }

    /// <summary>
    /// Schedules a fresh set of reminders, as OnPause does only while isEnabled, and saves their
    /// fire times so the next Init can cancel them.
    /// </summary>
    public void Destroy()
    {
        // The listener is removed first so that no later pause reschedules after this final
        // schedule.
        SceneAttachment.RemovePauseListener(OnPause);

        CancelAll();
        if (isEnabled) SetNotifications();

        GameServices.GetDB().SetLong(KEY_D1_TIMESTAMP, day1timestamp, true);
        GameServices.GetDB().SetLong(KEY_D3_TIMESTAMP, day3timestamp, true);
        GameServices.GetDB().SetLong(KEY_D7_TIMESTAMP, day7timestamp, true);
    }

    private void SetNotifications()
    {
        Debug.Log("[NotificationProvider] Notifications are set");
        ClearBadge();
        SendDayNotifications();
        SetChestNotification();
    }

    public void OnPause(bool pauseStatus)
    {
        // Only a pause while enabled schedules reminders; resuming, or pausing while disabled,
        // cancels the pending ones.
        if (pauseStatus && isEnabled)
        {
            SetNotifications();
        }
        else
        {
            CancelAll();
        }
    }

    private void SendDayNotifications()
    {
        // The three reminders are independent, and each records its own fire time and uses its own
        // id.
        Send1dNotification();
        Send3dNotification();
        Send7dNotification();
    }

    private void SetChestNotification()
    {
        // Scheduled only while a chest is unlocking and its state exists. With 3600 seconds
        // remaining, the reminder fires an hour from now.
        if (GameServices.GetChestService().GetChestStatus().Equals(ChestStatus.UNLOCKING)
                && GameServices.GetChestService().chestState != null)
        {
            
            // Get the correct time and string
            string strToUse = "Your Chest is ready to open. Come collect your reward!";
            System.DateTime targetTime = System.DateTime.Now.AddSeconds(GameServices.GetChestService().chestState.remainingTime);

            //Send notification
            SendTimedNotification(targetTime, strToUse, ID_CHEST_NOTIFICATION);
        }
    }
    /// <summary>
    /// time is in minutes from now, so 90 schedules the reminder an hour and a half ahead.
    /// </summary>
    public void SetDailyLevelNotifications(double time) {
        Debug.Log("Notif time"+System.DateTime.Now.AddMinutes(time));
        string strToUse="New Levels are available";
        System.DateTime targetTime = System.DateTime.Now.AddMinutes(time);
        dailychallengestamp = Util.GetTimestampFromDateTime(targetTime);
        SendTimedNotification(targetTime, strToUse, DAILY_CHALLENGE_NOTIFICATION);

    }
    /// <summary>
    /// Calls to this method are dropped unless the UNITY_IPHONE symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_IPHONE")]
    private void ClearBadge()
    {
        
    }

    /// <summary>
    /// A notification counts as active only while its stored fire time is still in the future.
    /// Timestamps that are past or zero are left alone. The chest one is always cancelled; the
    /// daily-level id is never cancelled here.
    /// </summary>
    private void CancelAll()
    {
        AndroidNotifications.cancelNotification(ID_CHEST_NOTIFICATION);
        // Only cancel the ones that are still active
        if (day1timestamp > Util.GetTime())
        {
            AndroidNotifications.cancelNotification(ID_1D_NOTIFICATION);
            // Zeroing marks the reminder as no longer pending, so a later CancelAll skips it.
            day1timestamp = 0;
        }
        if (day3timestamp > Util.GetTime())
        {
            AndroidNotifications.cancelNotification(ID_3D_NOTIFICATION);
            day3timestamp = 0;
        }
        if (day7timestamp > Util.GetTime())
        {
            AndroidNotifications.cancelNotification(ID_7D_NOTIFICATION);
            day7timestamp = 0;
        }
    }

    private void Send1dNotification()
    {
        //get the string
        string strToUse = day1Strings[Random.Range(0, day1Strings.Length)];

        // Fires one day after scheduling, and the fire time is kept so CancelAll and Destroy can
        // use it.
        System.DateTime targetTime = System.DateTime.Now.AddMinutes(d1NotificationMinutes);
        day1timestamp = Util.GetTimestampFromDateTime(targetTime);

        // Send the Notification
        SendTimedNotification(targetTime, strToUse, ID_1D_NOTIFICATION);
    }

    private void Send3dNotification()
    {
        //get the string
        string strToUse = day3Strings[Random.Range(0, day3Strings.Length)];

        System.DateTime targetTime = System.DateTime.Now.AddMinutes(d3NotificationMinutes);
        day3timestamp = Util.GetTimestampFromDateTime(targetTime);

        // Send the Notification
        SendTimedNotification(targetTime, strToUse, ID_3D_NOTIFICATION);
    }

    private void Send7dNotification()
    {
        //get the string
        string strToUse = day7Strings[Random.Range(0, day7Strings.Length)];

        System.DateTime targetTime = System.DateTime.Now.AddMinutes(d7NotificationMinutes);
        day7timestamp = Util.GetTimestampFromDateTime(targetTime);

        // Send the Notification
        SendTimedNotification(targetTime, strToUse, ID_7D_NOTIFICATION);
    }

    private void SendTimedNotification(System.DateTime targetTime, string body, int id)
    {
        // The app's product name is the title of every reminder.
        string title = Application.productName;

        NotificationBuilder nBuilder = new NotificationBuilder(id, title, body);
        // The delay is the time left until targetTime, measured against a second reading of
        // DateTime.Now. The reminder is set to alert only once and to auto-cancel.
        nBuilder.setDefaults(-1).setAlertOnlyOnce(true).setAutoCancel(true).setDelay(targetTime.Subtract(System.DateTime.Now)).setTicker(body).setLargeIcon("ic_launcher").setSmallIcon("ic_stat_white_icon");
            
        AndroidNotifications.scheduleNotification(nBuilder.build());

    }

}
