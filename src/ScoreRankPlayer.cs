/*
 * Fills one row of the score ranking with a head sprite and a rank, shown as a crown for the top
 * three or as a number below them.
 */
using UnityEngine;

public class ScoreRankPlayer : MonoBehaviour {
	public UI2DSprite remoteHead;
	public UISprite localHead;
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel rankLabel;
	public UISprite rankCrown;
	public GameObject selfLabel;

    public void SetHead(string avatar, Sprite sp)
    {
		// Always shows the local sprite named by avatar, falling back to "1" when avatar is empty,
		// and hides the remote sprite.
		localHead.spriteName = avatar == string.Empty ? "1" : avatar;
		remoteHead.sprite2D = null;
		localHead.gameObject.SetActive (true);
		remoteHead.gameObject.SetActive (false);
    }

	public void SetRank (int rank)
	{
		// Example: rank 2 uses sprite "stage_no2_icon", while rank 7 hides the crown and shows
		// "7".
		if (rank > 3) {
			rankCrown.gameObject.SetActive (false);
			rankLabel.text = rank + "";
		}else {
			rankLabel.gameObject.SetActive (false);
			rankCrown.spriteName = "stage_no" + rank + "_icon";
		}
	}
}
