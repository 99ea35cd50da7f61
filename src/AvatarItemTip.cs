/*
 * Places and fills a floating tip for an avatar item. Every setter except SetTipPostion writes to
 * one optional widget and skips it when that widget is unassigned.
 */
using UnityEngine;

public class AvatarItemTip : MonoBehaviour {
    public UISprite arrow;
    public UILabel tipLabel;
    public UISprite item_sprite;
    public UILabel item_name;

    public void SetTipLabel(string txt)
    {
        if (tipLabel != null)
        {
            tipLabel.text = txt;
        }
    }

    /// <summary>
    /// Sets the position relative to the tip's parent transform.
    /// </summary>
    public void SetTipPostion(Vector3 pos)
    {
        this.transform.localPosition = pos;
    }

    public void SetTipArrowPosition(Vector3 pos)
    {
        if (arrow != null)
        {
            // Negative and positive x are applied the same way. An x of exactly zero leaves the
            // arrow where it was.
            if (pos.x < 0)
            {
                arrow.transform.localPosition = pos;
            }
            else if (pos.x > 0)
            {
                arrow.transform.localPosition = pos;
            }
        }
        
    }

    public void SetTipArrowScale(Vector3 scale)
    {
        if (arrow != null)
        {
            arrow.transform.localScale = scale;
        }
    }

    public void SetTipName(string nameParam)
    {
        if (item_name != null)
        {
            item_name.text = nameParam;
        }
    }

    public void SetTipSprite(string spriteName)
    {
        if (item_sprite != null)
        {
            item_sprite.spriteName = spriteName;
        }
    }


}
