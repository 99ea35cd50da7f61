/*
 * Attaches an avatar item to a scene object, plus where its tip and arrow sit.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ItemData : MonoBehaviour
	{

		[HideInInspector]
		public AvatarItem itemData;
		public Vector3 tipPositon;
        public Vector3 tipArrowPosition;
        public Vector3 tipArrowScale;
	}

}
