/*
 * Drives the intro's corner loader and one of two centre animators, choosing the Japanese animator
 * when the font container's language, or else the system language, is "jp". Play shows that
 * animator, sets the corners to state 0 and calls onPause after 2.5 s for Japanese or 3 s
 * otherwise. PlayToEnd sets state 1 on the corners and the same centre animator.
 */
using System;
using System.Collections;
using UnityEngine;

public class IntroAnimationController : MonoBehaviour
{
	public Action onPause;
	public Animator loader_corners;
	public Animator center_jp;
	public Animator center_en;

	public void PlayToEnd()
	{
		loader_corners.SetInteger("state", 1);
		string lang = LocalFontContainer.Instance != null ? LocalFontContainer.Instance.language : string.Empty;
		if (string.IsNullOrEmpty(lang))
		{
			lang = Alsanor.Utils.Language.SystemLanguageISOCode(Application.systemLanguage);
		}
		bool isJP = lang.Equals("jp");
		if (isJP)
		{
			center_jp.SetInteger("state", 1);
		} else
		{
			center_en.SetInteger("state", 1);
		}
	}

	public void Play()
	{
		StopAllCoroutines ();
		StartCoroutine (DelayPlay());
	}

	IEnumerator DelayPlay()
	{
		string lang = LocalFontContainer.Instance != null ? LocalFontContainer.Instance.language : string.Empty;
		if (string.IsNullOrEmpty(lang))
		{
			lang = Alsanor.Utils.Language.SystemLanguageISOCode(Application.systemLanguage);
		}
		bool isJP = lang.Equals("jp");
		if (isJP)
		{
			center_jp.gameObject.SetActive (true);
			
		} else
		{
			center_en.gameObject.SetActive (true);
		}
		loader_corners.SetInteger ("state", 0);
		Invoke ("OnPause", isJP ? 2.5f : 3f);

		yield break;
	}

	private void OnPause()
	{
		if (onPause != null)
		{
			onPause();
		}
	}
}
