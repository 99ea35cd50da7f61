// Stand-in for the Unity engine (UnityEngine Application, Screen, SleepTimeout, SystemInfo, Input,
// Debug, PlayerPrefs, Social and their enums; UnityEngine.SceneManagement.SceneManager;
// UnityEngine.SocialPlatforms.ILocalUser): plain values of a headless player. Quit and scene loads
// only set flags that the start reads (EngineLoop.QuitRequested, EngineLoop.RequestedScene);
// OpenURL only logs; there is no input; the social platform is not signed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
		Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown,
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		PageUp = 280, PageDown = 281,
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public static class Application
	{
		/// <summary>
		/// Fixed at LinuxPlayer whatever the host system is, unlike Unity, which reports the
		/// platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get { return EngineLoop.SaveFolder; } }
		/// <summary>
		/// The folder the program runs from, not the player's data folder that Unity gives.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineLoop.QuitRequested = true;
		}

		/// <summary>
		/// Recorded just as SceneManager.LoadScene records a scene, while Unity would add the scene
		/// beside those already loaded.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Debug.Log("Application.LoadLevelAdditiveAsync: " + levelName);
			EngineLoop.RequestedScene = levelName;
			return new AsyncOperation();
		}
	}

	// Nothing is loaded in the background here: an operation is done when it is made.
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 pixels, while Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		/// <summary>
		/// Only stored here, while in Unity setting it turns the screen.
		/// </summary>
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return "Headless"; } }

		// Made once and kept in the save folder, so the device keeps its id across restarts.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(EngineLoop.SaveFolder, "device_id.txt");
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	// Writes to standard output; warnings and errors carry a prefix.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	// Kept in <EngineLoop.SaveFolder>/PlayerPrefs.json, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_strings;

		static string FilePath { get { return Path.Combine(EngineLoop.SaveFolder, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Strings
		{
			get
			{
				if (s_strings == null)
				{
					s_strings = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return s_strings;
			}
		}

		internal static void Unload() { s_strings = null; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Strings[key] = value ?? "";
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Strings));
		}
	}

	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		/// <summary>
		/// Opens nothing, while Unity shows the platform's achievements screen.
		/// </summary>
		public static void ShowAchievementsUI() { }

		class LocalUser : ILocalUser
		{
			public string id { get { return ""; } }
			public string userName { get { return ""; } }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// No scene is loaded: the name is left for the start in EngineLoop.RequestedScene.
		public static void LoadScene(string sceneName)
		{
			Debug.Log("SceneManager.LoadScene: " + sceneName);
			EngineLoop.RequestedScene = sceneName;
		}
	}
}
