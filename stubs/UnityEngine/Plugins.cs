// Stands in for the plug-ins Lean Touch (Lean), Area730 Android notifications, Prime31 Google billing info and RSG promises.
using System;
using System.Collections.Generic;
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
        public int Index;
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

    public class NotificationInstance
    {
        public int id;
        public string title;
        public string body;
        public string ticker;
        public string smallIcon;
        public string largeIcon;
        public TimeSpan delay;
        public int defaults;
        public bool autoCancel;
        public bool alertOnlyOnce;
    }

    public class NotificationBuilder
    {
        readonly NotificationInstance notification;

        public NotificationBuilder(int id, string title, string body)
        {
            notification = new NotificationInstance { id = id, title = title, body = body };
        }

        public NotificationBuilder setDefaults(int defaults) { notification.defaults = defaults; return this; }
        public NotificationBuilder setAlertOnlyOnce(bool alertOnlyOnce) { notification.alertOnlyOnce = alertOnlyOnce; return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { notification.autoCancel = autoCancel; return this; }
        public NotificationBuilder setDelay(TimeSpan delay) { notification.delay = delay; return this; }
        public NotificationBuilder setTicker(string ticker) { notification.ticker = ticker; return this; }
        public NotificationBuilder setLargeIcon(string icon) { notification.largeIcon = icon; return this; }
        public NotificationBuilder setSmallIcon(string icon) { notification.smallIcon = icon; return this; }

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
    public interface IPromise<PromisedT>
    {
        IPromise<PromisedT> Then(Action<PromisedT> onResolved);
        IPromise<PromisedT> Catch(Action<Exception> onRejected);
    }

    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        readonly List<Action<PromisedT>> resolveHandlers = new List<Action<PromisedT>>();
        readonly List<Action<Exception>> rejectHandlers = new List<Action<Exception>>();
        bool resolved, rejected;
        PromisedT value;
        Exception error;

        public Promise(Action<Action<PromisedT>, Action<Exception>> resolver)
        {
            try
            {
                resolver(Resolve, Reject);
            }
            catch (Exception e)
            {
                Reject(e);
            }
        }

        void Resolve(PromisedT result)
        {
            if (resolved || rejected) return;
            resolved = true;
            value = result;
            foreach (Action<PromisedT> handler in resolveHandlers) handler(result);
        }

        void Reject(Exception e)
        {
            if (resolved || rejected) return;
            rejected = true;
            error = e;
            foreach (Action<Exception> handler in rejectHandlers) handler(e);
        }

        public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
        {
            if (resolved) onResolved(value);
            else if (!rejected) resolveHandlers.Add(onResolved);
            return this;
        }

        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            if (rejected) onRejected(error);
            else if (!resolved) rejectHandlers.Add(onRejected);
            return this;
        }
    }
}
