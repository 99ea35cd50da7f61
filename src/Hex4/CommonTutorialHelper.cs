/*
 * Runs the toNextStep callback, if one is set, when clicked, then removes this component.
 */
using System;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class CommonTutorialHelper : MonoBehaviour
	{
		public Action toNextStep { get; set; }

		void OnClick()
		{
			if (toNextStep != null) {
				toNextStep();
			}
			Destroy(this);
		}
	}
}
