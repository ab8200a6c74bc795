// Stand-in for Unity's UnityEngine.JsonUtility, through System.Text.Json with Unity's rules: the fields that Unity
// serialises (public, or private with [SerializeField]; not [NonSerialized], readonly or UnityEngine.Object ones), no
// properties.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Options = Options(false);
        private static readonly JsonSerializerOptions s_Pretty = Options(true);

        private static JsonSerializerOptions Options(bool indented) => new JsonSerializerOptions
        {
            WriteIndented = indented,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFields } }
        };

        private static void SerializedFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            for (Type t = info.Type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Object).IsAssignableFrom(f.FieldType)
                        || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    property.Get = f.GetValue;
                    property.Set = f.SetValue;
                    info.Properties.Add(property);
                }
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, s_Options);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonTypeInfo info = s_Options.GetTypeInfo(objectToOverwrite.GetType());
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty value in document.RootElement.EnumerateObject())
                {
                    foreach (JsonPropertyInfo property in info.Properties)
                    {
                        if (property.Name == value.Name)
                        {
                            property.Set(objectToOverwrite, value.Value.Deserialize(property.PropertyType, s_Options));
                        }
                    }
                }
            }
        }
    }
}
