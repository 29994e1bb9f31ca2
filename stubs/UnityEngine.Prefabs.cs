/*
 * Stand-in for Unity's prefab assets and Resources: a prefab here is a blank placeholder built
 * from a component type (each serialized reference field gets a blank child of the field's type,
 * arrays get one, fields named "...Prefab..." get a separate placeholder prefab), unless the start
 * registered something for that path or type. Instantiate clones a prefab's tree and its
 * serialized fields. Not Unity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Prefabs
    {
        internal static bool building;
        static readonly Dictionary<Type, Action<Component>> facts = new Dictionary<Type, Action<Component>>();
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Registers what a placeholder of T carries beyond its blank fields.</summary>
        public static void Fact<T>(Action<T> fact) where T : Component
        {
            facts[typeof(T)] = c => fact((T)c);
        }

        public static void Register(string path, Object prefab)
        {
            registered[path] = prefab;
        }

        public static T Make<T>() where T : Component
        {
            return (T)Make(typeof(T), null, 0);
        }

        public static Component Make(Type type, Transform parent, int depth)
        {
            bool wasBuilding = building;
            building = true;
            try
            {
                var go = new GameObject(type.Name);
                if (parent != null) go.transform.SetParent(parent);
                var c = type == typeof(GameObject) ? go.transform : go.AddComponent(type);
                if (depth < 4) Fill(c, depth);
                Action<Component> fact;
                if (facts.TryGetValue(type, out fact)) fact(c);
                return c;
            }
            finally
            {
                building = wasBuilding;
            }
        }

        static void Fill(Component c, int depth)
        {
            foreach (var field in SerializedFields(c.GetType()))
            {
                var type = field.FieldType;
                var element = type.IsArray ? type.GetElementType() : type;
                if (!typeof(Object).IsAssignableFrom(element) || element.IsAbstract || field.GetValue(c) != null) continue;
                object value;
                if (typeof(Component).IsAssignableFrom(element) || element == typeof(GameObject))
                {
                    bool prefab = field.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                    var made = Make(element, prefab ? null : c.transform, depth + 1);
                    if (!prefab) made.name = field.Name;
                    value = element == typeof(GameObject) ? (object)made.gameObject : made;
                }
                else
                {
                    value = Activator.CreateInstance(element, true);
                }
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, 1);
                    array.SetValue(value, 0);
                    value = array;
                }
                field.SetValue(c, value);
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized) yield return f;
                }
            }
        }

        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            building = true;
            try
            {
                var copy = CloneTree(original, null, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
                return copy;
            }
            finally
            {
                building = false;
            }
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name);
            go.tag = original.tag;
            go.SetActive(original.activeSelf);
            if (parent != null) go.transform.SetParent(parent);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.rotation = original.transform.rotation;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                map[c] = go.AddRaw(c.GetType());
            }
            foreach (var child in original.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                var value = field.GetValue(from);
                Object mapped;
                if (value is Object && map.TryGetValue((Object)value, out mapped))
                {
                    value = mapped;
                }
                else if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
                {
                    var array = (Array)((Array)value).Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        var item = array.GetValue(i) as Object;
                        if (item != null && map.TryGetValue(item, out mapped)) array.SetValue(mapped, i);
                    }
                    value = array;
                }
                field.SetValue(to, value);
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// A path with nothing registered or cached still gives a new placeholder for any T but
        /// TextAsset, unlike Unity, which returns null for a missing asset; each result is cached
        /// per path, so later loads return the same object.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object obj;
            if (Prefabs.registered.TryGetValue(path, out obj) || loaded.TryGetValue(path, out obj)) return obj as T;
            if (typeof(T) == typeof(TextAsset))
            {
                var dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                obj = file == null ? null : new TextAsset(File.ReadAllBytes(file));
            }
            else
            {
                obj = typeof(T) == typeof(GameObject) ? (Object)Prefabs.Make(typeof(GameObject), null, 0).gameObject : Prefabs.Make(typeof(T), null, 0);
            }
            if (obj != null) loaded[path] = obj;
            return obj as T;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }
    }
}
