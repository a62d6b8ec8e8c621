// Stands in for the plug-ins Lean Touch (Lean), Area730 Android notifications, Prime31 Google billing info and RSG promises.
using System;
using UnityEngine;

namespace Lean
{
    // The host raises these static events with a LeanFinger, as the touch screen would.
    public class LeanTouch : MonoBehaviour
    {
        public static Action<LeanFinger> OnFingerDown;
        public static Action<LeanFinger> OnFingerUp;
        public static Action<LeanFinger> OnFingerDrag;
        public static Action<LeanFinger> OnFingerSwipe;
        public static Action<LeanFinger> OnFingerHeldDown;
        public static Action<LeanFinger> OnFingerHeldUp;

        internal static void Clear()
        {
            OnFingerDown = OnFingerUp = OnFingerDrag = OnFingerSwipe = OnFingerHeldDown = OnFingerHeldUp = null;
        }
    }

    public class LeanFinger
    {
        public Vector2 ScreenPosition;
        public bool IsOverGui;

        public Vector3 GetWorldPosition(float distance, Camera camera = null)
        {
            camera = camera != null ? camera : Camera.main;
            return camera.ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance));
        }
    }
}

namespace Area730.Notifications
{
    // No device here: scheduling, cancelling and clearing are logged.
    public static class AndroidNotifications
    {
        public static void scheduleNotification(NotificationInstance notification) =>
            Debug.Log($"Notification scheduled: id {notification.id}, delay {notification.delay}, title \"{notification.title}\", text \"{notification.body}\"");

        public static void cancelNotification(int id) => Debug.Log($"Notification cancelled: id {id}");

        public static void clearAll() => Debug.Log("Notifications cleared");
    }

    // What the log shows of a notification; the builder's other settings change nothing here.
    public class NotificationInstance
    {
        public int id;
        public string title;
        public string body;
        public TimeSpan delay;
    }

    public class NotificationBuilder
    {
        readonly NotificationInstance notification;

        public NotificationBuilder(int id, string title, string body)
        {
            notification = new NotificationInstance { id = id, title = title, body = body };
        }

        public NotificationBuilder setDelay(TimeSpan delay) { notification.delay = delay; return this; }
        public NotificationBuilder setDefaults(int defaults) => this;
        public NotificationBuilder setAlertOnlyOnce(bool alertOnlyOnce) => this;
        public NotificationBuilder setAutoCancel(bool autoCancel) => this;
        public NotificationBuilder setTicker(string ticker) => this;
        public NotificationBuilder setLargeIcon(string icon) => this;
        public NotificationBuilder setSmallIcon(string icon) => this;

        public NotificationInstance build() => notification;
    }
}

namespace Prime31
{
    public class GoogleSkuInfo
    {
        public string productId { get; set; }
        public string price { get; set; }
        public string priceCurrencyCode { get; set; }
    }
}

namespace RSG
{
    public interface IPromise<PromisedT> { }

    // Runs its resolver at once; nothing here asks for the outcome.
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        public Promise(Action<Action<PromisedT>, Action<Exception>> resolver) => resolver(value => { }, error => { });
    }
}
