/*
 * Holds a language code and keeps its on and off objects showing opposite states whenever isToggle
 * is assigned.
 */
using UnityEngine;

public class LangToggleSetButton : MonoBehaviour
{
    public string lang;
    public GameObject on;
    public GameObject off;

    private bool _isToggle;
    public bool isToggle
    {
        get
        {
            return _isToggle;
        }
        set
        {
            _isToggle = value;
            on.SetActive(value);
            off.SetActive(!value);
        }
    }
}
