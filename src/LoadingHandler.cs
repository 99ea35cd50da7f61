/*
 * Drives the start-up sequence across two behaviours. SplashLoading fades its logo in, then loads
 * the "Loading" scene additively and holds its activation until the load nears completion.
 * LoadingHandler sets up tracking, the service SDK and error reporting in Awake. In Start it
 * checks the safe start-up marker, tells the splash to fade out and, after 0.3 seconds, plays the
 * intro. The first intro pause shows the loading view and starts the additive load of "Main";
 * CleanUp and HideLoading end this stage when called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Alsanor.Tracking;
using Alsanor.Services;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Hex4.Services;
using Alsanor.Hex4;
using Promises;

public class LoadingHandler : MonoBehaviour 
{
    private AsyncOperation _loadLevelAsyncOp = null;
	public GameObject loadingView;
    private bool isLoadingMainScene = false;

	/// <summary>
	/// Set to true when the marker file already exists at start-up; nothing here sets it back to
	/// false.
	/// </summary>
	public static bool safeMode { get; set; }
	public static LoadingHandler CurrentInstance{ get; private set;}

    void Awake()
    {
        ResourcesReloadManager.ClearAll();
        
        // Static handle to the live instance; CleanUp clears it before destroying the object.
        CurrentInstance = this;
        Application.targetFrameRate = 30;

        SetupTracking();
        SetupSbs();

        MainThreadDispatcher.Init();
    }

    void SetupTracking()
    {
        Dradeto.Alsanor.SDK.Logging.Log.OnLog += TrackingLogReceiver.Log;

        Tracking.Init("tracking.example/w", true);
        Tracking.onSessionStart = HandleSessionTrackingCalls;
        Tracking.AddParameterProvider(new BuildEnvironmentService.TrackingParameterProvider());
    }

    /// <summary>
    /// Returns false for every session start and leaves data untouched.
    /// </summary>
    bool HandleSessionTrackingCalls(Dictionary<string,object> data)
    {
        return false;
    }

    void SetupSbs()
    {
        string gameId = "YOUR_SBS_DEVELOPMENT_GAME_ID";

        // Environments other than production and staging use the development id.
        if (BuildEnvironmentService.type == BuildEnvironmentTypeId.Production)
        {
            gameId = "YOUR_SBS_PRODUCTION_GAME_ID";
        }
        else if (BuildEnvironmentService.type == BuildEnvironmentTypeId.Staging)
        {
            gameId = "YOUR_SBS_STAGING_GAME_ID";
        }

        ServiceConsts.CurrentSbsId = gameId;

        SBS.Init(gameId, true, "1.1.3");

        ErrorAnalytics.Init(gameId, 50, false);
    }

	void Start()
	{
        InitSafeStartUp();

        SplashLoading splashLoading = FindObjectOfType<SplashLoading>();

        if (splashLoading != null)
        {
            splashLoading.FadeOut();
        }

        Invoke("ShowIntro", 0.3f);
	}

    private void ShowIntro()
    {
        IntroAnimationController intro = FindObjectOfType<IntroAnimationController>();

        if (intro != null)
        {
            intro.onPause += OnAnimationPause;
            intro.Play();
        }
    }

    private void OnAnimationPause()
    {
        // The flag lets only the first pause start the load; later pauses do nothing.
        if (isLoadingMainScene == false)
        {
            isLoadingMainScene = true;

            loadingView.SetActive(true);

            SetupChartboost();

            StartCoroutine("LoadMainScene");
        }
    }

    void SetupChartboost()
    {
        ChartboostSDK.Chartboost.setAutoCacheAds(false);
        ChartboostSDK.Chartboost.setShouldPrefetchVideoContent(false);
        ChartboostSDK.Chartboost.setShouldRequestInterstitialsInFirstSession(false);
    }

    void InitSafeStartUp()
    {
        // A marker found here turns safeMode on. When it is absent, it is created and closed at
        // once, so no file handle stays open.
        string safeFile = System.IO.Path.Combine(Application.persistentDataPath, "safe_startup");

        if (System.IO.File.Exists(safeFile))
        {
            safeMode = true;

        }
        else
        {
            System.IO.File.Create(safeFile).Dispose();
            Log.Info("INIT : CREATED SAFE STARTUP FILE");
        }
    }

    IEnumerator LoadMainScene()
    {
        yield return new WaitForSeconds(.6f);

        DateTime startTime = Alsanor.ThreadSafe.Time.UtcNow();

        Log.Info("INIT : LOADING MAIN ...");
        Log.Info("INIT : OS = " + SystemInfo.operatingSystem +", ENV =  " + BuildEnvironmentService.type + ", BUNDLE VERSION = 1.1.3");

        // The additive load keeps this scene alongside Main; yielding the operation resumes once
        // it completes, so the logged time covers the load alone.
        _loadLevelAsyncOp = Application.LoadLevelAdditiveAsync("Main");

        yield return _loadLevelAsyncOp;

        Log.Info("INIT : LOADING MAIN DONE [" + Alsanor.ThreadSafe.Time.UtcNow().Subtract(startTime).TotalSeconds + " s]");
    }

	public void CleanUp()
	{
		IntroAnimationController intro = FindObjectOfType<IntroAnimationController>();

		if (intro != null)
		{
			intro.onPause -= OnAnimationPause;
		}

		CurrentInstance = null;

		GameObject.Destroy(this.gameObject);
	}

	public void HideLoading()
	{
		loadingView.SetActive(false);
	}
}

public class SplashLoading : MonoBehaviour
{
    AsyncOperation async = null;

    public UITexture logo;
    public float fadeInSpeed = 10;
    public float fadeOutSpeed = 5;

    /// <summary>
    /// 0 is fading in, 1 is resting at a target and 2 is fading out; FadeOut moves to 2.
    /// </summary>
    int fadeState = 0;

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start()
    {
        StartCoroutine("LoadLoadingScene");
    }

    IEnumerator LoadLoadingScene()
    {
        while (fadeState != 1)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        AsyncOperation async = Application.LoadLevelAdditiveAsync("Loading");
        async.allowSceneActivation = false;

        // With allowSceneActivation false, Unity holds progress at 0.9 until activation is
        // allowed, so this loop waits only for the load itself.
        while (async.progress < 0.9f)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        async.allowSceneActivation = true;
    }

    public void FadeOut()
    {
        fadeState = 2;
    }

    void Update()
    {
        if (fadeState == 0)
        {
            Color c = logo.color;
            // Each frame closes fixedDeltaTime times speed of the remaining gap, e.g. 0.02 times
            // 10 is 20 percent, so from alpha 0 it takes 11 frames to come within 0.1 of 1.
            c.a = Mathf.Lerp(c.a, 1.0f, Time.fixedDeltaTime * fadeInSpeed);
            logo.color = c;

            if (Mathf.Abs(c.a - 1.0f) < 0.1)
            {
                c = logo.color;
                c.a = 1.0f;
                logo.color = c;
                fadeState = 1;
            }
        }

        if (fadeState == 2)
        {
            Color c = logo.color;
            c.a = Mathf.Lerp(c.a, 0.0f, Time.fixedDeltaTime * fadeOutSpeed);
            logo.color = c;

            // Alpha below 0.1 snaps to zero and the whole splash object is destroyed.
            if (Mathf.Abs(c.a) < 0.1)
            {
                fadeState = 1;

                c.a = 0.0f;
                logo.color = c;

                Destroy(transform.gameObject);
            }
        }
    }
}
