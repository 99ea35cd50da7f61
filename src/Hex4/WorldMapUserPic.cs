/*
 * Drives a user marker built from a frame, an arrow and a picture sprite. It can toggle the arrow,
 * stack the three renderers by a depth value, and scale a new picture to fit inside the frame.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class WorldMapUserPic : MonoBehaviour
	{
		public GameObject arrow;

		public GameObject frame;

		public SpriteRenderer userImage;

		public static readonly Vector3 FRIEND_PICTURE_OFFSET = new Vector3(0.1f, -0.1f);

		static private readonly float FRIEND_PICTURE_FRAME_RELATION = 0.85f;

		public void SetArrow(bool active)
		{
			arrow.SetActive(active);
		}

		public void SetDepth(int depth)
		{
			// Depth 0 gives the frame order 100, the arrow 101 above it and the picture 99 below
			// it; depth 1 gives 90, so deeper markers draw beneath shallower ones.
			int index = 100 - 10 * depth;
			frame.GetComponent<Renderer>().sortingOrder = index;
			arrow.GetComponent<Renderer>().sortingOrder = index + 1;
			userImage.sortingOrder = index - 1;
		}

		public void SetSprite(Sprite sprite)
		{
			// Reset first because renderer bounds are in world space and include this scale, so
			// the measurement below must start from unit scale.
			userImage.transform.localScale = Vector3.one;
			if (userImage.sprite != sprite)
			{
				userImage.sprite = sprite;
			}
				
			var spriteBounds = ((SpriteRenderer)frame.GetComponent<Renderer>()).bounds;

			// Makes the picture 85% of the frame width, e.g. frame 2 units wide and picture 1 unit
			// wide gives scale 1.7.
			float scale = spriteBounds.size.x * FRIEND_PICTURE_FRAME_RELATION / userImage.GetComponent<Renderer>().bounds.size.x;

			userImage.transform.localScale = new Vector3(scale, scale, scale);
			userImage.transform.localPosition = frame.transform.localPosition;
		}
	}
}
