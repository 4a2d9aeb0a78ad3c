// Stand-in for the engine's Resources: loads "Resources/<path>.json" under the program's folder.
// The JSON holds the serialized fields by name; a field of an engine object type holds the path of
// another resource; a game object (a prefab) is {"name", "tag", "layer", "components": [...]}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out var cached) && cached) return cached;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using var json = JsonDocument.Parse(File.ReadAllText(file));
            var root = json.RootElement;
            var received = new List<ISerializationCallbackReceiver>();
            Object obj;
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                var go = new GameObject(root.GetProperty("name").GetString(), false);
                if (root.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
                if (root.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
                if (root.TryGetProperty("components", out var components))
                    foreach (var component in components.EnumerateArray())
                        Serializer.Fill(go.AddComponentInternal(Serializer.FindType(component.GetProperty("type").GetString())), component, received);
                obj = go;
            }
            else
            {
                obj = (Object)Activator.CreateInstance(type, true);
                obj.name = path.Substring(path.LastIndexOf('/') + 1);
                Serializer.Fill(obj, root, received);
            }
            loaded[path] = obj;
            if (obj is ISerializationCallbackReceiver receiver) received.Add(receiver);
            foreach (var r in received) r.OnAfterDeserialize();
            if (obj is ScriptableObject) obj.Send("OnEnable");
            return obj;
        }
    }

    /// <summary>
    /// The engine's serialization rules: public fields and non-public ones marked [SerializeField],
    /// never [NonSerialized], static or readonly ones.
    /// </summary>
    internal static class Serializer
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Unlike the engine, a field's type is not checked here: a public field of a
            // dictionary or of a class without [Serializable] is still filled from the JSON and
            // built.
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsInitOnly && (field.Attributes & FieldAttributes.NotSerialized) == 0 && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        yield return field;
        }

        /// <summary>
        /// As the engine's serializer does for a new component: null strings, arrays, lists and
        /// serializable classes in serialized fields become empty ones.
        /// </summary>
        internal static void SetDefaults(object target)
        {
            foreach (var field in Fields(target.GetType()))
            {
                var type = field.FieldType;
                if (field.GetValue(target) != null || typeof(Object).IsAssignableFrom(type) || type.IsValueType) continue;
                if (type == typeof(string)) field.SetValue(target, "");
                else if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsDefined(typeof(SerializableAttribute), false) || IsList(type))
                    field.SetValue(target, Create(type));
            }
        }

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        static object Create(Type type) =>
            type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);

        internal static Type FindType(string fullName) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null)
            ?? throw new TypeLoadException("No type " + fullName);

        internal static void Fill(object target, JsonElement json, List<ISerializationCallbackReceiver> received)
        {
            foreach (var field in Fields(target.GetType()))
                if (json.TryGetProperty(field.Name, out var value))
                    field.SetValue(target, Read(value, field.FieldType, received));
        }

        static object Read(JsonElement json, Type type, List<ISerializationCallbackReceiver> received)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(json.GetString(), type);
            if (type == typeof(string)) return json.GetString();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type.IsArray || IsList(type))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = json.EnumerateArray().Select(item => Read(item, elementType, received)).ToList();
                if (!type.IsArray)
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in items) list.Add(item);
                    return list;
                }
                var array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var obj = Create(type);
            Fill(obj, json, received);
            if (obj is ISerializationCallbackReceiver receiver) received.Add(receiver);
            return obj;
        }
    }
}
