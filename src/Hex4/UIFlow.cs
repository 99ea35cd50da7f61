using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The UI flow read from the ui config (Resources/Configuration/ui.json):
	/// - "screens": screen id to { "prefab": prefab id, "root": UIScreenTypeId name (default NGUI),
	///   "overlay": true for a HUD that does not cover the screens below it }.
	/// - "transitions": managed view event to final state. The event is "Screen!Event" or
	///   "!Event"; the final state is a screen stack ("WorldMap|BottomAppHUD|AppHUD"), "+Screen"
	///   (Screen on top of the current stack; a screen already in the stack becomes the top),
	///   "-" (the screen closes: the one that sent the event, else the top screen) or "=" (the
	///   stack stays).
	/// - "defaultFinalState": the stack when closing leaves none.
	/// A screen stack lists its screens bottom first, separated by '|'. The top screen that is not
	/// an overlay is the active screen: it and the screens above it are Visible, the ones below
	/// Background, the rest Hidden.
	/// Update replaces screens and transitions; Add adds to them (later entries win). The screen
	/// stack, its history and the root views stay.
	/// </summary>
	public class UIFlow : IUIFlow
	{
		public enum ViewState
		{
			Hidden,
			Background,
			Visible
		}

		public const char SCREEN_SEPARATOR = '|';
		public const char EVENT_SEPARATOR = '!';

		public const string PUSH = "+";
		public const string CLOSE = "-";
		public const string STAY = "=";

		private const string SCREENS = "screens";
		private const string TRANSITIONS = "transitions";
		private const string DEFAULT_FINAL_STATE = "defaultFinalState";
		private const string PREFAB = "prefab";
		private const string ROOT = "root";
		private const string OVERLAY = "overlay";

		/// <summary>
		/// How many past stacks screenStackHistory keeps.
		/// </summary>
		private const int HISTORY_LENGTH = 32;

		private readonly Dictionary<string, UIScreen> _screens = new Dictionary<string, UIScreen>();
		private readonly List<UITransition> _transitions = new List<UITransition>();
		private readonly List<string> _screenStackHistory = new List<string>();
		private string _screenStack = string.Empty;

		public UIFlow()
		{
			autoTransitionsEnabled = true;
		}

		public IDictionary<string, UIScreen> screens
		{
			get { return _screens; }
		}

		public IList<UITransition> transitions
		{
			get { return _transitions; }
		}

		public string defaultFinalState { get; private set; }

		/// <summary>
		/// Setting a different stack adds it to screenStackHistory (newest last).
		/// </summary>
		public string screenStack
		{
			get { return _screenStack; }
			set
			{
				string stack = value ?? string.Empty;
				if (stack == _screenStack)
				{
					return;
				}
				_screenStack = stack;
				_screenStackHistory.Add(stack);
				if (_screenStackHistory.Count > HISTORY_LENGTH)
				{
					_screenStackHistory.RemoveAt(0);
				}
			}
		}

		public List<string> screenStackHistory
		{
			get { return _screenStackHistory; }
		}

		public IUIRootView[] uiRootViews { get; set; }

		/// <summary>
		/// False while the app catches up after coming back from the background; screens that
		/// move on by themselves wait for it.
		/// </summary>
		public bool autoTransitionsEnabled { get; set; }

		public void Update(JSONNode data)
		{
			_screens.Clear();
			_transitions.Clear();
			defaultFinalState = null;
			Add(data);
		}

		public void Add(JSONNode data)
		{
			if (data == null)
			{
				return;
			}

			defaultFinalState = data.GetString(DEFAULT_FINAL_STATE, defaultFinalState);

			JSONObject screenNodes = data.GetDictionary(SCREENS, null);
			if (screenNodes != null)
			{
				foreach (KeyValuePair<string, JSONNode> entry in screenNodes)
				{
					UIScreenTypeId rootType;
					string rootName = entry.Value.GetString(ROOT, UIScreenTypeId.NGUI.ToString());
					if (!Enum.TryParse(rootName, true, out rootType))
					{
						Log.Warning("UI FLOW : SCREEN " + entry.Key + " HAS AN UNKNOWN ROOT " + rootName);
						rootType = UIScreenTypeId.NGUI;
					}
					_screens[entry.Key] = new UIScreen(entry.Key, entry.Value.GetString(PREFAB, null), rootType,
						entry.Value.GetBoolean(OVERLAY, false));
				}
			}

			JSONObject transitionNodes = data.GetDictionary(TRANSITIONS, null);
			if (transitionNodes != null)
			{
				foreach (KeyValuePair<string, JSONNode> entry in transitionNodes)
				{
					string screenId;
					string eventId;
					SplitEvent(entry.Key, out screenId, out eventId);
					string finalState = entry.Value.AsString(null);
					if (string.IsNullOrEmpty(eventId) || finalState == null)
					{
						Log.Warning("UI FLOW : BAD TRANSITION " + entry.Key);
						continue;
					}
					_transitions.RemoveAll(t => t.Matches(screenId, eventId));
					_transitions.Add(new UITransition(screenId, eventId, finalState));
				}
			}
		}

		/// <summary>
		/// The first screen made from the prefab; a screen id passes through. Null when none.
		/// </summary>
		public string GetScreenId(string prefabId)
		{
			if (string.IsNullOrEmpty(prefabId))
			{
				return null;
			}
			foreach (UIScreen screen in _screens.Values)
			{
				if (screen.prefabId == prefabId)
				{
					return screen.id;
				}
			}
			return _screens.ContainsKey(prefabId) ? prefabId : null;
		}

		/// <summary>
		/// The screen stack that the event leads to from the current one, or null when no
		/// transition takes it. The transition is looked up for the event's screen, then for the
		/// active screen, then for the event from anywhere ("!Event").
		/// </summary>
		public string GetEventFinalState(string eventId)
		{
			string screenId;
			string name;
			SplitEvent(eventId, out screenId, out name);
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			List<string> stack = SplitStack(_screenStack);
			string active = GetActiveScreen(stack);

			UITransition transition = null;
			if (screenId.Length > 0)
			{
				transition = FindTransition(screenId, name);
			}
			if (transition == null && active != null && active != screenId)
			{
				transition = FindTransition(active, name);
			}
			if (transition == null)
			{
				transition = FindTransition(string.Empty, name);
			}
			if (transition == null)
			{
				return null;
			}
			return Resolve(transition, screenId, stack, active);
		}

		public ViewState GetViewState(string screenId)
		{
			List<string> stack = SplitStack(_screenStack);
			int index = stack.LastIndexOf(screenId);
			if (index < 0)
			{
				return ViewState.Hidden;
			}
			return index >= GetActiveIndex(stack) ? ViewState.Visible : ViewState.Background;
		}

		/// <summary>
		/// The root view of the type; else a root of type None (the headless root takes every
		/// screen); else null.
		/// </summary>
		public IUIRootView GetRootView(UIScreenTypeId type)
		{
			if (uiRootViews == null)
			{
				return null;
			}
			IUIRootView any = null;
			foreach (IUIRootView root in uiRootViews)
			{
				if (root == null)
				{
					continue;
				}
				if (root.rootType == type)
				{
					return root;
				}
				if (root.rootType == UIScreenTypeId.None && any == null)
				{
					any = root;
				}
			}
			return any;
		}

		public static List<string> SplitStack(string screenStack)
		{
			List<string> screens = new List<string>();
			if (string.IsNullOrEmpty(screenStack))
			{
				return screens;
			}
			foreach (string screen in screenStack.Split(SCREEN_SEPARATOR))
			{
				string trimmed = screen.Trim();
				if (trimmed.Length > 0)
				{
					screens.Add(trimmed);
				}
			}
			return screens;
		}

		public static string JoinStack(IList<string> screens)
		{
			return string.Join(SCREEN_SEPARATOR.ToString(), screens);
		}

		/// <summary>
		/// "Game!Won" gives "Game" and "Won"; "!Init" gives "" and "Init"; text without '!' is
		/// taken as an event from anywhere.
		/// </summary>
		public static void SplitEvent(string managedViewEvent, out string screenId, out string eventId)
		{
			screenId = string.Empty;
			eventId = null;
			if (managedViewEvent == null)
			{
				return;
			}
			int separator = managedViewEvent.IndexOf(EVENT_SEPARATOR);
			if (separator < 0)
			{
				eventId = managedViewEvent.Trim();
				return;
			}
			screenId = managedViewEvent.Substring(0, separator).Trim();
			eventId = managedViewEvent.Substring(separator + 1).Trim();
		}

		private UITransition FindTransition(string screenId, string eventId)
		{
			foreach (UITransition transition in _transitions)
			{
				if (transition.Matches(screenId, eventId))
				{
					return transition;
				}
			}
			return null;
		}

		private string Resolve(UITransition transition, string eventScreenId, List<string> stack, string active)
		{
			string finalState = transition.finalState.Trim();

			if (finalState == STAY)
			{
				return _screenStack;
			}

			if (finalState == CLOSE)
			{
				string closing = null;
				if (eventScreenId.Length > 0 && stack.Contains(eventScreenId))
				{
					closing = eventScreenId;
				}
				else if (transition.screenId.Length > 0 && stack.Contains(transition.screenId))
				{
					closing = transition.screenId;
				}
				else if (active != null && stack.IndexOf(active) > 0)
				{
					closing = active;
				}
				if (closing == null)
				{
					return _screenStack;
				}
				stack.RemoveAt(stack.LastIndexOf(closing));
				return stack.Count > 0 ? JoinStack(stack) : (defaultFinalState ?? string.Empty);
			}

			if (finalState.StartsWith(PUSH))
			{
				foreach (string screen in SplitStack(finalState.Substring(PUSH.Length)))
				{
					int index = stack.IndexOf(screen);
					if (index >= 0)
					{
						stack.RemoveRange(index + 1, stack.Count - index - 1);
					}
					else
					{
						stack.Add(screen);
					}
				}
				return JoinStack(stack);
			}

			return JoinStack(SplitStack(finalState));
		}

		/// <summary>
		/// Index of the top screen that is not an overlay; 0 when every screen is one.
		/// </summary>
		private int GetActiveIndex(List<string> stack)
		{
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				UIScreen screen;
				if (!_screens.TryGetValue(stack[i], out screen) || !screen.isOverlay)
				{
					return i;
				}
			}
			return 0;
		}

		private string GetActiveScreen(List<string> stack)
		{
			return stack.Count == 0 ? null : stack[GetActiveIndex(stack)];
		}
	}
}
