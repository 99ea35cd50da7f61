/*
 * Attaches a level item data record to a scene object, hidden from the inspector.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class StartBuffItem : MonoBehaviour{
		[HideInInspector]
		public Custem_Level_Item itemData;
	}
}
