/*
 * Shows, hides and enables the companion activate button, and counts seconds while the button is
 * enabled; that count returns to zero whenever the object is enabled or disabled.
 */
using UnityEngine;
using Alsanor.Hex4;

public class CompanionButtonView : MonoBehaviour {

	public UIButton activateButton;

    float activeTime = 0.0f;
    const float MAX_BLINK_SPEED = 3.0f;
    const float MAX_BLINK_SECONDS = 10.0f;

    void OnDisable()
    {
        activeTime = 0;
    }

    void OnEnable()
    {
        activeTime = 0;
    }

	public void ShowButton(bool vis)
	{
		activateButton.isEnabled = vis;
	}

    void FixedUpdate()
    {
        if (activateButton.isEnabled)
        {
            // Time.deltaTime read inside FixedUpdate gives the fixed timestep, so this sums fixed
            // steps.
            activeTime += Time.deltaTime;
        }
    }

    public void Hide()
    {
         NGUITools.SetActive (gameObject, false);
    }


    public void Show()
    {
        NGUITools.SetActive(gameObject, true);
    }
}
