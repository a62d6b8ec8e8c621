/*
 * Owns a tree of DataNodes under a lazily created root and reads, writes and subscribes to values
 * by dot-separated path. Every lookup goes through Root.FindDataNode, which creates a node only
 * for a missing final segment and returns null when an earlier segment is absent.
 * LoadObjectIntoContext flattens an object's public fields into lower-cased paths and spreads
 * non-string enumerables into numbered children.
 */
using UnityEngine;
using System;
using System.Collections;

namespace BrataRen.DataBinding.Core
{
    [Serializable]
    public class Context : MonoBehaviour
    {
        [SerializeField] string contextName;
        DataNode root;

        public string ContextName { get { return contextName; } }
        public DataNode Root
        {
            get
            {
                // The root's name is never part of a lookup path, only of FullPath. With
                // contextName "hud", a child "score" reports "context.hud.score".
                if (root == null) root = new DataNode("context." + contextName, null);
                return root;
            }
        }

        public void Init()
        {

        }

        public DataNode GetDataNode(string path)
        {
            return Root.FindDataNode(path);
        }

        public virtual void SetValue(string path, object value)
        {
            DataNode node = Root.FindDataNode(path);
            // A missing intermediate segment makes FindDataNode return null, so the write is
            // dropped without a log.
            if (node == null) return;
            node.SetValue(value);
        }

        public virtual T GetValue<T>(string path)
        {
            DataNode node = Root.FindDataNode(path);
            if (node == null) return default(T);
            return node.GetValue<T>();
        }

        public virtual object GetValue(string path)
        {
            DataNode node = Root.FindDataNode(path);
            if (node == null) return null;
            return node.GetValue();
        }

        public virtual object RegisterListener(string path, Action<object> onValueChanged)
        {
            var node = Root.FindDataNode(path);
            if (node == null)
            {
                Debug.LogError("Error: Can't bind listener as data object doesn't exist.");
                return null;
            }
            // The += runs the node's OnValueChanged setter, which calls all subscribed listeners,
            // the new one included, with the current value.
            node.OnValueChanged += onValueChanged;
            return node.GetValue();
        }

        public virtual void DeregisterListener(string path, Action<object> onValueChange)
        {
            var node = Root.FindDataNode(path);
            if (node == null)
            {
                Debug.LogError("Error: Can't unbind listener as data object doesn't exist.");
                return;
            }
            // The -= also goes through that setter, so the listeners that remain are called once
            // more with the current value.
            node.OnValueChanged -= onValueChange;
        }

        public void LoadObjectsIntoContext(string path, object[] objects)
        {
            for (var i = 0; i < objects.Length; i++)
            {
                // Elements go under numbered children: path "items" with index 1 gives "items.1".
                LoadObjectIntoContext(path + "." + i, objects[i]);
            }
        }

        public void LoadObjectIntoContext(string path, object data)
        {
            System.Type type = data.GetType();
            System.Reflection.FieldInfo[] fields = type.GetFields();

            for (int i = 0; i < fields.Length; i++)
            {
                object value = fields[i].GetValue(data);
                if (value == null) continue;

                // The whole path is lower-cased, prefix included, so "Hero" with field "Gold"
                // gives "hero.gold".
                string fieldPath = (path + "." + fields[i].Name).ToLower();
                // A string is excluded because it is an IEnumerable of char and would otherwise be
                // split into one node per character.
                if (!value.GetType().IsPrimitive && value is IEnumerable && !(value is string))
                {
                    StoreEnumerableInContext(fieldPath, value, fields[i]);
                }
                else
                {
                    StoreFieldInContext(fieldPath, value);
                }
            }
        }

        void StoreFieldInContext(string path, object data)
        {
            SetValue(path, data);
        }

        void StoreEnumerableInContext(string path, object data, System.Reflection.FieldInfo fieldInfo)
        {
            var i = 0;
            foreach (var element in data as IEnumerable)
            {
                // Elements are stored as values and are not expanded by field. A list [3, 7] at
                // "hero.stats" sets "hero.stats.0" to 3 and "hero.stats.1" to 7.
                StoreFieldInContext(path + "." + i, element);
                i++;
            }
        }
    }
}
