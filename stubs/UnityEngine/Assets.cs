// Stand-in for the Unity engine's asset loading (Resources) and asset types. There is no art: textures, clips,
// atlases and fonts are blank placeholders named after their path. Prefabs and text come from
// <EngineHost.Root>/Resources/<path>.json.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>A prefab template from its description; a blank texture where there is none.</summary>
		public static Object Load(string path)
		{
			if (File.Exists(FileOf(path))) return Load(path, typeof(GameObject));
			if (!path.StartsWith("Sprites/")) Debug.Log("Resources.Load: missing " + path);
			return Load(path, typeof(Texture));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o)) return o;
			if (systemTypeInstance == typeof(GameObject)) {
				if (!File.Exists(FileOf(path))) {
					Debug.Log("Resources.Load: missing " + path);
					return null;
				}
				JsonData desc = JsonMapper.ToObject(File.ReadAllText(FileOf(path)));
				o = new GameObject(path.Substring(path.LastIndexOf('/') + 1), desc) { source = FileOf(path) };
			} else if (systemTypeInstance == typeof(TextAsset)) {
				if (!File.Exists(FileOf(path))) return null;
				o = new TextAsset { name = path, text = File.ReadAllText(FileOf(path)) };
			} else {
				o = (Object)Activator.CreateInstance(systemTypeInstance);
				o.name = path;
			}
			cache[key] = o;
			return o;
		}

		/// <summary>Drops the cached assets; they are read again on the next Load.</summary>
		public static void UnloadUnusedAssets()
		{
			cache.Clear();
		}

		internal static string FileOf(string path)
		{
			return Path.Combine(EngineHost.Root, "Resources", path + ".json");
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		byte[] data;

		/// <summary>The size is taken from the image given to LoadImage.</summary>
		public Texture2D(int width, int height)
		{
		}

		/// <summary>Keeps the encoded image; true when there was one.</summary>
		public bool LoadImage(byte[] data)
		{
			this.data = data;
			return data != null && data.Length > 0;
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>A sound device that plays nothing: each sound is one log line.</summary>
	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("[sound] " + (clip == null ? "null" : clip.name));
		}
	}
}
