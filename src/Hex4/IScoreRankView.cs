/*
 * Declares a score ranking view with Facebook login and delete-done events and user head and name
 * strings. It offers a Facebook button toggle, a pop-in whose delay defaults to 0f, and a refresh
 * that takes players keyed by int, an image cache and an NPC score flag.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using Alsanor.Hex4;
using UnityEngine;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	public interface IScoreRankView : IWireableView, IMediatableView
	{
		event Action onLoginFacebook;
		event Action OnDeleteDone;

		string userHead { get; set; }

		string userName { get; set; }

		void ShowFBBt (bool show);

		void OnPopIn (float delay = 0f);

		void RefreshPlayerRank (IDictionary<int, PlayerScore> players, IImageCachingService imageCaching, bool isNPCScore);

		void OnDelete ();
	}
}
