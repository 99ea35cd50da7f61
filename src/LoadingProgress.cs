/*
 * Progress bar for the loading screen, reachable through a static Instance set in Start.
 * SetProgress maps a 0–100 value onto the sprite's fill amount, ignores calls made before Start or
 * after the object is disabled, and moves the bar only when the value is above the previous call's
 * value.
 */
using UnityEngine;
using Alsanor.Hex4;

public class LoadingProgress : MonoBehaviour {

    public UISprite progressBar;
    public bool isInitialized = false;
    float lastValue = 2;

    static LoadingProgress _instance;

    public static LoadingProgress Instance
    {
        get
        {
            return _instance;
        }
    }

    float BASE = 100;
    // Use this for initialization
    void Start() {
        _instance = this;
        isInitialized = true;
        lastValue = 0;
    }

    private void OnDisable()
    {
        isInitialized = false;
    }

    public void SetProgress(float value)
    {
        if (!isInitialized)
            return;
        if (value > lastValue)
        {
            progressBar.fillAmount = value / BASE;
        }
        // lastValue is updated even when the bar is not, so each call is compared with the
        // previous call rather than with the highest value shown; e.g. 50, then 30, then 40 sets
        // the fill to 0.5, leaves it, then sets it to 0.4.
        lastValue = value;
    }
}
