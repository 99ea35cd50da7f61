/*
 * Declares a head picker view with a close event and an int confirm event, three write-only texts,
 * the current head id and a settable audio service. Its init call takes a list of head data and an
 * image cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ISelectHeadView: IWireableView, IMediatableView
	{
		event Action onClose;
		event Action<int> onConfirm;



		string titleText { set; }
		string askText { set; }
		string selectAllText { set; }

		int userHeadID { get; set; }

		void InitHeads (List<HeadData> friendList, IImageCachingService imageCache);

		IAudioService audioService { get; set; }
	}
}
