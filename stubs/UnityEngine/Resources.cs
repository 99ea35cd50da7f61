// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset, ScriptableObject): Load reads
// <EngineLoop.ResourcesRoot>/<path>.json or .txt as a TextAsset, and a ScriptableObject asset from
// <path>.json (its serialized fields, as the engine keeps them), a prefab (or the component on its
// root) from <path>.prefab (see Prefabs.cs); LoadAll reads every such asset of the folder <path>, by
// name. Every other asset (sprites, textures, sounds) is not there, so Load returns null, as the
// engine does for a missing asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_textExtensions = { ".json", ".txt" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
				return LoadScriptableObject(path, systemTypeInstance);
			bool component = typeof(Component).IsAssignableFrom(systemTypeInstance);
			GameObject prefab = component || systemTypeInstance.IsAssignableFrom(typeof(GameObject)) ? Prefabs.Load(path) : null;
			if (prefab != null)
				return component ? prefab.GetComponent(systemTypeInstance) : prefab;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			foreach (string ext in s_textExtensions)
			{
				string file = Path.Combine(EngineLoop.ResourcesRoot, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllText(file));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> assets = new List<T>();
			string folder = Path.Combine(EngineLoop.ResourcesRoot, path);
			if (Directory.Exists(folder))
			{
				string[] files = Directory.GetFiles(folder);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					T asset = Load<T>(path + "/" + Path.GetFileNameWithoutExtension(file));
					if (asset != null)
						assets.Add(asset);
				}
			}
			return assets.ToArray();
		}

		static Object LoadScriptableObject(string path, Type type)
		{
			string file = Path.Combine(EngineLoop.ResourcesRoot, path + ".json");
			if (!File.Exists(file))
				return null;
			var asset = (ScriptableObject)Activator.CreateInstance(type);
			Newtonsoft.Json.JsonConvert.PopulateObject(File.ReadAllText(file), asset);
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		string m_text;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_text = text ?? ""; }

		public string text { get { return m_text; } }

		public override string ToString() { return m_text; }
	}

	// Base of data assets, read from their .json file by Resources.Load.
	public class ScriptableObject : Object
	{
	}
}
