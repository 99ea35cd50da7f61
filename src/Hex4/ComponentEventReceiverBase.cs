/*
 * Default item-event receiver that ignores events and reports zero duration.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ComponentEventReceiverBase : MonoBehaviour
	{
        public virtual float OnEvent(ItemEvents.Event itemEvent)
		{	
			return 0;
		}
	}
}
