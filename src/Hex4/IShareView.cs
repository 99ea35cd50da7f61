/*
 * Declares a share view with cancel, rank and four channel events and two int-carrying award
 * events. It holds award lists by friend count and by level, a progress text, a float progress and
 * an invite-data flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IShareView : IWireableView, IMediatableView
	{
		event Action onCancel;
		event Action<int> onGetLevelAward;
		event Action<int> onGetNumAward;
		event Action onFaceBook;
		event Action onLine;
		event Action onTwitter;
		event Action onMessage;

		event Action onRank;

		List<ShareAward> friendNumAward { get; }
		List<ShareAward> friendLevelAward { get; }

		string progressText { get; set;}
		float progress { get; set; }
		bool isInviteDataOK { get; set; }
	}
}
