/*
 * Screen-flow model refreshed from JSON, holding screens keyed by ID, transitions, final states, a
 * screen stack with its history, and root views found by screen type.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IUIFlow : IUpdateable
	{
		IDictionary<string, UIScreen> screens { get; }
		IList<UITransition> transitions { get; }

		string defaultFinalState { get; }
		string screenStack { get;  set;}
		List<string> screenStackHistory{ get; }
		IUIRootView[] uiRootViews { get; set; }
		bool autoTransitionsEnabled { get; set; }

		string GetScreenId(string prefabId);
		string GetEventFinalState(string eventId);
		/// <summary>
		/// Returns the nested UIFlow.ViewState type for a given screen ID.
		/// </summary>
		UIFlow.ViewState GetViewState(string screenId);
		void Add(JSONNode data);
		IUIRootView GetRootView(UIScreenTypeId type);
	}
}
