using UnityEngine;
using Alsanor.Utils;

/// <summary>
/// Holds the game's display language (an iso code such as "en", "jp", "zh_hant"): the one the
/// player chose in the settings, kept in PlayerPrefs, else the device's language. The texts
/// and fonts of that language are shown; a change takes effect when the game restarts. The
/// container is the scene's, made on first use when the scene has none.
/// </summary>
public class LocalFontContainer : MonoBehaviour
{
	private const string LANGUAGE_KEY = "LocalFontContainer.language";

	private static LocalFontContainer _instance;

	public static LocalFontContainer Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LocalFontContainer>();
			}
			if (_instance == null)
			{
				GameObject go = new GameObject("LocalFontContainer");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<LocalFontContainer>();
			}
			return _instance;
		}
	}

	public string language
	{
		get
		{
			string saved = PlayerPrefs.GetString(LANGUAGE_KEY, string.Empty);
			return string.IsNullOrEmpty(saved) ? Language.SystemLanguageISOCode(Application.systemLanguage) : saved;
		}
		set
		{
			PlayerPrefs.SetString(LANGUAGE_KEY, value ?? string.Empty);
		}
	}

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
