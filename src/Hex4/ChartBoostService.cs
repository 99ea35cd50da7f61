/*
 * A MonoBehaviour with two iOS string constants, an empty constructor and an empty OnEnable.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ChartBoostService : MonoBehaviour
	{
		const string CB_APP_ID_IOS = "YOUR_CHARTBOOST_APP_ID";
		const string CB_APP_SIG_IOS = "YOUR_CHARTBOOST_APP_SIGNATURE";

		public ChartBoostService()
		{
		}

		void OnEnable ()
		{ 
		}
	}
}
