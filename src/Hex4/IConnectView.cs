/*
 * Declares a connect view that exposes title and caption localization keys and accepts the
 * matching title and caption texts.
 */
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IConnectView : IMediatableView
	{
		string titleLocalizationKey { get; }
		string captionLocalizationKey { get; }
		
		string titleText { set; }
		string captionText  { set; }

	}
}
