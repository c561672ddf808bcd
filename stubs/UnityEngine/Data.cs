// Stand-in for the engine's data services: PlayerPrefs (kept in a file under the persistent data
// folder), Resources.Load (files of src/Resources copied to the output; a placeholder prefab loads
// as its component, a font as a Font), TextAsset, JsonUtility
// (public and [SerializeField] fields of [Serializable] types), Debug and SerializeField.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists (loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (loadedFrom)) : new Dictionary<string, string> ();
				}
				return values;
			}
		}

		internal static void Forget () { values = null; }

		static void Set (string key, string value)
		{
			Values[key] = value;
			// Every Set rewrites the whole file at once, so values persist without a call to Save.
			// Unity's PlayerPrefs keeps changes in memory until Save or application quit.
			Save ();
		}
		public static void Save () { File.WriteAllText (FilePath, JsonSerializer.Serialize (Values)); }
		public static void SetInt (string key, int value) { Set (key, value.ToString ()); }
		public static void SetString (string key, string value) { Set (key, value); }
		public static int GetInt (string key, int defaultValue = 0) { return Values.TryGetValue (key, out string v) && int.TryParse (v, out int i) ? i : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return Values.TryGetValue (key, out string v) ? v : defaultValue; }
	}

	public class TextAsset : Object
	{
		public TextAsset (string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		static readonly string[] imageTypes = { ".png", ".jpg", ".jpeg" };

		static string FindFile (string path)
		{
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path) ?? "");
			return Directory.Exists (folder) ? Directory.GetFiles (folder).FirstOrDefault (f => Path.GetFileNameWithoutExtension (f) == Path.GetFileName (path)) : null;
		}

		/// <summary>The asset at path: text files as TextAsset, images as Texture2D; null when missing.</summary>
		public static Object Load (string path)
		{
			string file = FindFile (path);
			if (file == null)
				return null;
			if (!imageTypes.Contains (Path.GetExtension (file).ToLowerInvariant ()))
				return new TextAsset (File.ReadAllText (file)) { name = Path.GetFileName (path) };
			var tex = new Texture2D (2, 2);
			tex.LoadImage (File.ReadAllBytes (file));
			tex.name = Path.GetFileName (path);
			return tex;
		}
		/// <summary>As Load; a placeholder loads as a Font, or as a component on an object that no scene holds.</summary>
		public static T Load<T> (string path) where T : Object
		{
			if (typeof (T) != typeof (Font) && !typeof (Component).IsAssignableFrom (typeof (T)))
				return Load (path) as T;
			if (FindFile (path) == null)
				return null;
			// For a component type, the result is a new component on a new object, with its fields
			// at their initial values. Unity returns the component on the loaded prefab asset,
			// with the field values saved in that prefab.
			if (typeof (T) == typeof (Font))
				return new Font { name = Path.GetFileName (path) } as T;
			var go = new GameObject (Path.GetFileName (path));
			Engine.objects.Remove (go);
			return go.AddComponent (typeof (T)) as T;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFieldsOnly } },
		};
		static readonly JsonSerializerOptions pretty = new JsonSerializerOptions (options) { WriteIndented = true };

		static void UnityFieldsOnly (JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
				return;
			// A field whose type is a class without [Serializable] is still written and read here,
			// because that type's public fields are kept. Unity's JsonUtility skips such fields.
			foreach (JsonPropertyInfo p in info.Properties.ToList ())
				if (!(p.AttributeProvider is FieldInfo f) || (!f.IsPublic && f.GetCustomAttribute<SerializeField> () == null) || f.IsNotSerialized)
					info.Properties.Remove (p);
		}

		public static string ToJson (object obj) { return ToJson (obj, false); }
		public static string ToJson (object obj, bool prettyPrint) { return obj == null ? "" : JsonSerializer.Serialize (obj, obj.GetType (), prettyPrint ? pretty : options); }
		public static T FromJson<T> (string json) { return (T)FromJson (json, typeof (T)); }
		public static object FromJson (string json, Type type)
		{
			try { return JsonSerializer.Deserialize (json, type, options); }
			catch (JsonException e) { throw new ArgumentException ("JSON parse error: " + e.Message, e); }
		}
	}

	public static class Debug
	{
		static void Write (string kind, object message)
		{
			if (kind != null)
				StandIn.Errors.Add (message?.ToString ());
			StandIn.Log?.WriteLine ((kind ?? "") + message);
		}
		public static void Log (object message) { Write (null, message); }
		public static void LogError (object message) { Write ("Error: ", message); }
		public static void LogException (Exception exception) { Write ("Exception: ", exception); }
	}

	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
