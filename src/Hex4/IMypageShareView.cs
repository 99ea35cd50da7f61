/*
 * Share dialog that raises cancel or one event for each share target.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{

	public interface IMypageShareView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;

		event Action onLine;
		event Action onTwitter;
		event Action onFacebook;
	}
}
