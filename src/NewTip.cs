/*
 * A badge that is hidden on Awake, shown through SetState, and hidden again when NGUI reports a
 * press.
 */
using UnityEngine;
public class NewTip: MonoBehaviour 
{
    public GameObject newTip;

    public void SetState(bool visible)
    {
        newTip.SetActive(visible);
    }

    void Awake()
    {   
        newTip.SetActive(false);
    }

    void OnPress(bool isDown)
    {
        SetState(false);
    }
}
