// Stands in for Unity's asset side: Resources.Load (text, placeholders, ScriptableObjects, prefabs), serialized-field wiring and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        // A missing file answers null, as Unity does for a missing asset.
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object cached) && !cached.destroyed) return cached;
            Object result;
            // Any type not handled below gives a blank object named after the last path segment
            // whether or not a matching file exists, unlike Unity, which returns null for a
            // missing asset.
            if (type == typeof(GameObject))
                result = Engine.LoadPrefab(path);
            else if (type == typeof(TextAsset))
            {
                // Only .json and .txt files are read for a TextAsset, while Unity also accepts
                // other text extensions such as .xml, .csv and .bytes.
                string text = ReadText(path, ".json") ?? ReadText(path, ".txt");
                result = text is null ? null : new TextAsset(text) { name = LastSegment(path) };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
                result = ReadText(path, ".json") is string json ? Engine.LoadScriptableObject(type, LastSegment(path), json) : null;
            else
                result = Engine.Blank(type, LastSegment(path));
            if (result is not null) cache[(path, type)] = result;
            return result;
        }

        // Blank assets named by the JSON array of names in <path>.json, else one named after the path.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string json = ReadText(path, ".json");
            // With no JSON file this still returns one blank asset, while Unity's LoadAll returns
            // an empty array for a path that holds no assets.
            string[] names = json is null ? new[] { LastSegment(path) } : JsonConvert.DeserializeObject<string[]>(json);
            return names.Select(n => (T)Engine.Blank(typeof(T), n)).ToArray();
        }

        static string ReadText(string path, string extension)
        {
            string file = Path.Combine(UnityHost.resourcesPath, path + extension);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);
    }

    internal static partial class Engine
    {
        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
        static GameObject prefabRoot;

        internal static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new SerializedFieldsResolver(),
            Converters = { new UnityValueConverter() },
        });

        internal static Object Blank(Type type, string name)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                return so;
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static ScriptableObject LoadScriptableObject(Type type, string name, string json)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = name;
            using (var reader = new JsonTextReader(new StringReader(json))) serializer.Populate(reader, so);
            // Null object references in the loaded asset are filled with blank assets here, though
            // GameObject and Component fields stay null because there is no owner object; Unity
            // leaves every unassigned object reference null.
            WireFields(so, type, null, 0);
            Send(so, "Awake");
            Send(so, "OnEnable");
            return so;
        }

        // Builds a template (not in the scene, no messages) from Resources/<path>.prefab.
        internal static GameObject LoadPrefab(string path)
        {
            string file = Path.Combine(UnityHost.resourcesPath, path + ".prefab");
            if (!File.Exists(file)) return null;
            JObject json = JObject.Parse(File.ReadAllText(file));
            bool oldMode = templateMode;
            GameObject oldRoot = prefabRoot;
            templateMode = true;
            try
            {
                var fields = new List<(Component, JObject)>();
                GameObject root = BuildNode(json, fields, path);
                prefabRoot = root;
                foreach ((Component component, JObject values) in fields) SetFields(component, values, path);
                foreach (Component component in root.Hierarchy().SelectMany(go => go.components).ToList()) Wire(component);
                return root;
            }
            finally
            {
                templateMode = oldMode;
                prefabRoot = oldRoot;
            }
        }

        static GameObject BuildNode(JObject node, List<(Component, JObject)> fields, string path)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject");
            go.tag = (string)node["tag"] ?? "Untagged";
            if (node["layer"] is JToken layer) go.layer = LayerMask.NameToLayer((string)layer);
            if (node["position"] is JToken position) go.transform.localPosition = position.ToObject<Vector3>(serializer);
            if (node["scale"] is JToken scale) go.transform.localScale = scale.ToObject<Vector3>(serializer);
            foreach (JObject entry in node["components"] ?? new JArray())
            {
                Type type = FindComponentType((string)entry["type"]);
                if (type is null)
                {
                    Debug.LogError($"Prefab {path}: no component type {(string)entry["type"]}");
                    continue;
                }
                Component component = go.AddComponent(type);
                if (entry["fields"] is JObject values) fields.Add((component, values));
            }
            foreach (JObject child in node["children"] ?? new JArray())
                BuildNode(child, fields, path).transform.SetParent(go.transform, false);
            if (node["active"] is JToken active && !(bool)active) go.SetActive(false);
            return go;
        }

        static Type FindComponentType(string name)
        {
            if (name is null) return null;
            if (componentTypes.TryGetValue(name, out Type found)) return found;
            IEnumerable<Type> types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t is not null); }
            }).Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
            found = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
            return componentTypes[name] = found;
        }

        // Plain JSON values onto fields (any visibility) or settable properties.
        static void SetFields(Component component, JObject values, string path)
        {
            Type type = component.GetType();
            foreach (JProperty value in values.Properties())
            {
                FieldInfo field = AllFields(type).FirstOrDefault(f => f.Name == value.Name);
                PropertyInfo property = field is null ? type.GetProperty(value.Name) : null;
                if (field is null && property?.SetMethod is null)
                {
                    Debug.LogError($"Prefab {path}: {type.Name} has no field {value.Name}");
                    continue;
                }
                if (field is not null) field.SetValue(component, value.Value.ToObject(field.FieldType, serializer));
                else property.SetValue(component, value.Value.ToObject(property.PropertyType, serializer));
            }
        }

        // "@" is the prefab root, "@A/B" a descendant.
        internal static object ResolveReference(string text, Type type)
        {
            if (prefabRoot is null || !text.StartsWith("@")) return null;
            GameObject go = text.Length == 1 ? prefabRoot : prefabRoot.transform.Find(text.Substring(1))?.gameObject;
            if (go is null || type == typeof(GameObject)) return go;
            return go.GetComponent(type);
        }

        // Instance fields (any visibility), base classes included.
        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t is not null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // The fields Unity's serializer keeps: public or [SerializeField], not [NonSerialized], not readonly.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type) =>
            AllFields(type).Where(f => !NotSerialized(f) && !f.IsInitOnly && !f.IsLiteral &&
                (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));

        static bool NotSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) &&
            !t.IsGenericType && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // Component types being wired, outermost first: a blank of one of them is not made again.
        static readonly List<Type> wiring = new List<Type>();

        // Wiring: each still-null serialized field gets a blank object, as if set in the editor.
        internal static void Wire(Component component)
        {
            Type type = component.GetType();
            if (component.destroyed || type.Assembly == typeof(Object).Assembly || wiring.Contains(type)) return;
            wiring.Add(type);
            try
            {
                WireFields(component, type, component.gameObject, 0);
            }
            finally
            {
                wiring.RemoveAt(wiring.Count - 1);
            }
        }

        static void WireFields(object target, Type type, GameObject owner, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (field.GetValue(target) is not null) continue;
                object blank = MakeBlank(field.FieldType, field.Name, owner, depth);
                if (blank is not null) field.SetValue(target, blank);
            }
        }

        static object MakeBlank(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (IsList(t)) return Activator.CreateInstance(t);
            if (t.IsAbstract || t.IsInterface || wiring.Contains(t)) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (owner is null) return null;
                // A null GameObject or Component field gets a new child object named after the
                // field, parented under the owner, while in Unity an unassigned reference stays
                // null.
                var child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return child;
                Component component = child.AddComponent(t);
                Wire(component);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Blank(t, name);
            if (!IsSerializableClass(t) || depth >= 10) return null;
            object instance = Activator.CreateInstance(t, true);
            WireFields(instance, t, owner, depth + 1);
            return instance;
        }

        // Clones a hierarchy with its components and serialized fields; references inside point at the clone.
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be cloned here, because any other Object fails
            // this cast with an InvalidCastException; Unity's Instantiate also copies other
            // objects such as ScriptableObjects.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;

            var map = new Dictionary<Object, Object>();
            bool oldMode = templateMode;
            templateMode = false;
            int start = held.Count;
            hold++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform;
                if (parent is not null && !worldPositionStays)
                {
                    t.SetParent(parent, false);
                }
                else
                {
                    t.localPosition = source.transform.position;
                    t.localRotation = source.transform.rotation;
                    if (parent is not null) t.SetParent(parent, true);
                }
            }
            finally
            {
                hold--;
                templateMode = oldMode;
            }
            Release(start);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            if (source.transform is RectTransform) go.UseRectTransform();
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components.Skip(1).Where(c => !c.destroyed))
                map[component] = go.AddComponent(component.GetType());
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in AllFields(from.GetType()))
            {
                if (NotSerialized(field) || field.IsInitOnly || field.IsLiteral) continue;
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false) && field.DeclaringType.Assembly != typeof(Object).Assembly) continue;
                if (TryCopy(field.GetValue(from), field.FieldType, map, 0, out object value)) field.SetValue(to, value);
            }
        }

        // Copies a serialized value as Unity's serializer would; false for what it does not keep.
        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out Object mapped)) copy = mapped;
                return true;
            }
            if (type.IsValueType || type == typeof(string)) return true;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                if (value is null) return true;
                Type element = type.GetElementType();
                var source = (Array)value;
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    if (!TryCopy(source.GetValue(i), element, map, depth + 1, out object item)) return false;
                    array.SetValue(item, i);
                }
                copy = array;
                return true;
            }
            if (IsList(type))
            {
                if (value is null) return true;
                Type element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    if (!TryCopy(item, element, map, depth + 1, out object itemCopy)) return false;
                    list.Add(itemCopy);
                }
                copy = list;
                return true;
            }
            if (IsSerializableClass(type) && depth < 10)
            {
                if (value is null) return true;
                object instance = Activator.CreateInstance(type, true);
                foreach (FieldInfo field in SerializedFields(type))
                    if (TryCopy(field.GetValue(value), field.FieldType, map, depth + 1, out object fieldCopy))
                        field.SetValue(instance, fieldCopy);
                copy = instance;
                return true;
            }
            return false;
        }
    }

    // Newtonsoft contract for serialized fields only (public or [SerializeField]), as Unity's serializer sees them.
    internal class SerializedFieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
            Engine.SerializedFields(objectType).Cast<MemberInfo>().ToList();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }

    // Reads Unity values from asset JSON: vectors as [x,y(,z)], colours as {r,g,b,a}, asset names
    // as blank assets, "@" references inside a prefab, any Gradient as a blank one.
    internal class UnityValueConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type t) =>
            t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Gradient) ||
            typeof(Object).IsAssignableFrom(t);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if (t == typeof(Gradient)) return new Gradient();
            if (token.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                float[] v = token.Select(x => (float)x).ToArray();
                var vector = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
                return t == typeof(Vector2) ? (Vector2)vector : vector;
            }
            if (t == typeof(Color))
                return new Color((float?)token["r"] ?? 0, (float?)token["g"] ?? 0, (float?)token["b"] ?? 0, (float?)token["a"] ?? 1);
            if (token.Type != JTokenType.String) return null;
            string text = (string)token;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return Engine.ResolveReference(text, t);
            return Resources.Load(text, t) ?? Engine.Blank(t, text);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
