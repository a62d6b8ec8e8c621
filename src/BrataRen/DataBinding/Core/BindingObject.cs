/*
 * Mirrors one value that a Context holds at a dot-separated path and passes its changes on to this
 * binding's own listeners. Init subscribes OnValueChanged with the Context and caches the value it
 * returns. Later writes to the node overwrite that cache and are forwarded. Init must run before
 * SetPath or SetContext, because both deregister from targetContext first, and it is null until
 * Init sets it.
 */
using UnityEngine;
using System;

namespace BrataRen.DataBinding.Core
{
    public class BindingObject
    {
        public string path;

        private Context targetContext;
        private Action<object> OnValueChangedEvent;
        private object value;

        public bool isInited { get; private set; }

        public void Init(string path, Context context)
        {
            this.path = path;
            this.targetContext = context;
            // Subscribing through the Context already calls OnValueChanged once with the node's
            // current value, and the returned value is then cached again. If the path's first
            // segment is missing, the call logs an error and the cache becomes null.
            value = targetContext.RegisterListener(path, OnValueChanged);
            isInited = true;
        }

        public void SetPath(string path)
        {
            targetContext.DeregisterListener(this.path, OnValueChanged);
            this.path = path;
            value = targetContext.RegisterListener(this.path, OnValueChanged);
        }

        public void SetContext(Context context)
        {
            targetContext.DeregisterListener(path, OnValueChanged);
            targetContext = context;
            // The return value is not stored here. The cache still refreshes when the node exists,
            // because assigning the node's OnValueChanged calls this listener with the node's
            // current value.
            targetContext.RegisterListener(path, OnValueChanged);
        }

        public T GetValue<T>()
        {
            try
            {
                // An unset binding reads as the type's default, for example 0 for int, before any
                // conversion is tried.
                if(value == null)
                {
                    return default(T);
                }
                return (T)GetValue(typeof(T));
            }
            catch (InvalidCastException)
            {
                throw new InvalidCastException(string.Format("Can't cast value '{0}' of binding '{1}' to type '{2}'", value, path, typeof(T)));
            }
        }

        public object GetValue(System.Type type)
        {
            if(value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            try
            {
                return Convert.ChangeType(value, type);
            }
            catch (Exception e)
            {
                // A failed conversion is logged and yields the type's default rather than throwing.
                Debug.LogError(e.Message);
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }

        protected void OnValueChanged(object value)
        {
            this.value = value;

            if (OnValueChangedEvent != null)
            {
                OnValueChangedEvent(value);
            }
        }

        public void RegisterValueChangedListener(Action<object> onValueChanged)
        {
            OnValueChangedEvent += onValueChanged;
            // Every listener is called with the cached value, not just the new one, so a late
            // subscriber starts from the current state.
            if (OnValueChangedEvent != null)
            {
                OnValueChangedEvent(value);
            }
        }

        public void DeregisterValueChangedListener(Action<object> onValueChanged)
        {
            OnValueChangedEvent -= onValueChanged;
        }
    }
}
