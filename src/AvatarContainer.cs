/*
 * Drives one avatar slot in a selection list. SetAvatar fills in the name, the loaded portrait and
 * the theme background. SetItemNum lights the collected-item dots and the full-set flag. SetState
 * shows or hides the selection highlight. The enable property and SetState share _state, and while
 * enable is false SetState ignores every request, so the enable setter has to order its calls
 * around that flag.
 */
using UnityEngine;


public class AvatarContainer : MonoBehaviour {
    public enum AvatarState
    {
        None,
        Selected,
        Normal,
        Disabled
    }
    /// <summary>
    /// Starts as None, so the first SetState call to any other state is always applied.
    /// </summary>
    private AvatarState _state;

    public UITexture avatarTexture;
    public GameObject selectedObj;
    public UILabel avatarName;
    public UISprite avatarThemeBg;
    public GameObject[] gotItemDot;
    public GameObject fullSetFlag;

    private bool _enable = true;

    public bool enable
    {
        get
        {
            return _enable;
        }
        set
        {
            if (_enable != value)
            {
                // Disabled is applied before _enable is cleared, and Normal only after it is set,
                // because SetState returns early whenever enable is false.
                if (!value)
                {
                    SetState(AvatarState.Disabled);
                }
                _enable = value;
                if (_enable)
                {
                    SetState(AvatarState.Normal);
                }
            }
        }

    }

    public AvatarState GetState()
    {
        return _state;
    }

    void OnDisable()
    {
    }

    public void SetAvatar(string avatarNameStr, string textrueStr, string goodatIcon, int themeID)
    {
        avatarName.text = avatarNameStr;
        NGUITools.LoadNGUITexture("AvatarShadow/" + textrueStr, avatarTexture);
        avatarThemeBg.spriteName = "avatar_theme_" + themeID;
    }

    public void SetItemNum(int num)
    {
        // The flag turns on once num reaches the dot count. With 3 dots, num 3 turns on the flag
        // and all three dots, while num 1 turns on only the first dot. A zero or negative num
        // leaves every dot off.
        if (num >= gotItemDot.Length)
        {
            fullSetFlag.SetActive(true);
        }
        else
        {
            fullSetFlag.SetActive(false);
        }
        for (int i = 0; i < gotItemDot.Length; i++)
        {
            if (i < num)
            {
                gotItemDot[i].SetActive(true);
            }
            else
            {
                gotItemDot[i].SetActive(false);
            }
        }
    }

    public void SetState(AvatarState state)
    {
        if (!enable)
        {
            return;
        }

        // A repeated call with the current state changes nothing. Disabled and Normal both hide
        // the highlight, and None updates _state without touching it.
        if (_state != state)
        {
            _state = state;

            switch (state)
            {

                case AvatarState.Disabled:
                    selectedObj.gameObject.SetActive(false);
                    break;
                case AvatarState.Normal:
                    selectedObj.gameObject.SetActive(false);
                    break;
                case AvatarState.Selected:
                    selectedObj.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
