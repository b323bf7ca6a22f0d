// Stand-in for UnityEngine.Resources: loads from the Resources folder beside the program
// (Engine.ResourcesRoot). A text file <path>.* is a TextAsset; a ScriptableObject type is read from
// <path>.json; textures, sounds and sprites are blank placeholders named after the path, and so are
// prefabs (an inactive template outside the scene) unless the host builds them (Engine.PrefabLoader).
// A missing text or JSON asset is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Clear() { loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null) return asset;
            asset = LoadAsset(path, systemTypeInstance);
            if (asset != null)
            {
                if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
                loaded[key] = asset;
            }
            return asset;
        }

        private static Object LoadAsset(string path, Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = Path.Combine(Engine.ResourcesRoot, path + ".json");
                return File.Exists(file) ? (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, JsonOptions) : null;
            }
            if (type == typeof(GameObject))
            {
                GameObject template = Engine.PrefabLoader == null ? null : Engine.PrefabLoader(path);
                return template ?? new GameObject(Path.GetFileName(path), false);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(8, 8);
            if (type == typeof(AudioClip) || type == typeof(Sprite)) return (Object)Activator.CreateInstance(type);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset { data = File.ReadAllBytes(file) };
            }
            return null;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(Engine.ResourcesRoot, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new JsonStringEnumConverter(), new AssetReferenceConverter() }
        };

        // A field of an asset that holds another asset (a prefab, a texture) is written as its
        // Resources path, or null.
        private class AssetReferenceConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type typeToConvert)
            {
                return typeof(Object).IsAssignableFrom(typeToConvert) && !typeof(ScriptableObject).IsAssignableFrom(typeToConvert);
            }

            public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(Reference<>).MakeGenericType(typeToConvert));
            }

            private class Reference<T> : JsonConverter<T> where T : Object
            {
                public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
                {
                    if (reader.TokenType == JsonTokenType.String) return (T)Load(reader.GetString(), typeToConvert);
                    reader.Skip();
                    return null;
                }

                public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
                {
                    writer.WriteStringValue(value == null ? null : value.name);
                }
            }
        }
    }
}
