/*
 * Holds one node of a path-addressed value tree. Each node keeps an optional value, its children
 * by name, and one multicast callback that fires on every write. FindDataNode walks a
 * dot-separated path one segment per level. Assigning OnValueChanged, including through += and -=,
 * replays the current value to every subscriber, and this is how a new subscriber receives its
 * starting state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.DataBinding.Core
{
    public class DataNode
    {
        Type type;
        string name;
        object value;
        DataNode parent;

        /// <summary>
        /// Keys are single path segments compared case-sensitively. Context lower-cases the paths
        /// it loads, but direct callers must match case themselves.
        /// </summary>
        Dictionary<string, DataNode> submembers = new Dictionary<string, DataNode>();
        Action<object> OnValueChangedEvent;

        public string FullPath
        {
            get {
                if(parent != null)
                {
                    return parent.FullPath+ "."+name;
                }
                else
                {
                    return name;
                }
            }
        }

        public DataNode(string name, DataNode parent)
        {
            this.name = name;
            this.parent = parent;
        }

        public DataNode FindDataNode(string path)
        {
            // Only the first dot splits the path, so "a.b.c" looks up "a" here and passes "b.c"
            // down.
            int separator = path.IndexOf('.');
            string currentName = separator >= 0 ? path.Substring(0, separator) : path;
            if (submembers.ContainsKey(currentName))
            {
                DataNode sub = submembers[currentName];
                return separator >= 0 ? sub.FindDataNode(path.Substring(separator + 1)) : sub;
            }
            else
            {
                // A missing intermediate segment is not created: "a.b" returns null when "a" does
                // not exist.
                if (separator >= 0)
                {
                    return null;
                }
                else
                {
                    // The path here has no dot, so exactly one child is created and then returned.
                    return CreateDataNodeFromPath(path);
                }
            }
        }

        DataNode CreateDataNodeFromPath(string path)
        {
            int separator = path.IndexOf('.');
            string currentName = separator >= 0 ? path.Substring(0, separator) : path;

            DataNode newNode = new DataNode(currentName, this);
            submembers.Add(currentName, newNode);

            return separator >= 0 ? newNode.CreateDataNodeFromPath(path.Substring(separator + 1)) : newNode;
        }

        public void ClearStore()
        {
            type = null;
            // Clearing does not notify listeners and leaves the children untouched.
            value = null;
        }

        public Type GetDataType()
        {
            return type;
        }

        public Action<object> OnValueChanged
        {
            get { return OnValueChangedEvent;}
            // Any assignment fires the callback, so -= replays the value to the listeners that
            // remain. Removing the last listener leaves null and calls nothing.
            set {
                OnValueChangedEvent = value;
                if (OnValueChangedEvent != null)
                {
                    OnValueChangedEvent(this.value);
                }
            }
        }

        public void SetValue(object value)
        {
            // There is no equality check, so writing the same value again notifies again.
            this.value = value;
            if (OnValueChangedEvent != null)
            {
                OnValueChangedEvent(value);
            }
        }

        public T GetValue<T>()
        {
            try
            {
                return (T)GetValue(typeof(T));
            }
            catch (InvalidCastException)
            {
                throw new InvalidCastException(String.Format("Can't cast value '{0}' to type '{1}'", value, typeof(T)));
            }
        }

        public object GetValue()
        {
            return value;
        }

        /// <summary>
        /// A null value gives the type's default, for example 0 for int. A failed conversion is
        /// logged and gives the same default.
        /// </summary>
        public object GetValue(Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            try
            {
                return Convert.ChangeType(value, type);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }

        public void RegisterValueChangedListener(Action<object> onValueChanged)
        {
            OnValueChangedEvent += onValueChanged;
            // Existing listeners and the new one each receive the current value once.
            OnValueChangedEvent(value);
        }

        public void DeregisterValueChangedListener(Action<object> onValueChanged)
        {
            OnValueChangedEvent -= onValueChanged;
        }
    }
}
