using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Moves the UI flow on a managed view event ("!Event" or "Screen!Transition"): the ui config
	/// gives the next screen stack (uiFlow.GetEventFinalState). The change is logged, the stack
	/// set, a view is created for each screen that enters the stack and has none yet (through the
	/// root view of its type, then mediated), and UITransitionSignal tells every managed mediator
	/// to show or hide its view. An event with no transition is logged and changes nothing.
	/// Without root views yet (no InitManagedViews, as in the headless app) the context view's are
	/// used; a headless root creates no views, and the flow still keeps its stack.
	/// </summary>
	public class HandleManagedViewEvent : Command
	{
		[Inject]
		public string managedViewEvent { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }

		[Inject]
		public IContextView contextView { get; set; }

		[Inject]
		public MediateViewSignal mediateView { get; set; }

		[Inject]
		public UITransitionSignal uiTransition { get; set; }

		public override void Execute()
		{
			if (uiFlow.uiRootViews == null)
			{
				uiFlow.uiRootViews = InitManagedViews.WithContextView(GetContextRootViews(), contextView);
				Log.Info("UI FLOW : " + uiFlow.uiRootViews.Length + " ROOT VIEWS FROM THE CONTEXT VIEW");
			}

			string from = uiFlow.screenStack ?? string.Empty;
			string to = uiFlow.GetEventFinalState(managedViewEvent);
			if (to == null)
			{
				Log.Warning("UI FLOW : NO TRANSITION FOR " + managedViewEvent + " IN [" + from + "]");
				return;
			}
			if (to == from)
			{
				Log.Info("UI FLOW : " + managedViewEvent + " KEEPS [" + from + "]");
				return;
			}

			Log.Info("UI FLOW : " + managedViewEvent + " [" + from + "] -> [" + to + "]");
			uiFlow.screenStack = to;

			List<string> before = UIFlow.SplitStack(from);
			foreach (string screenId in UIFlow.SplitStack(to))
			{
				if (!before.Contains(screenId))
				{
					CreateView(screenId);
				}
			}

			// A mediator registered above may already have moved the flow on; that event sent its
			// own transition.
			if (uiFlow.screenStack == to)
			{
				uiTransition.Dispatch(to);
			}
		}

		private IUIRootView[] GetContextRootViews()
		{
			HeadlessContextView headless = contextView as HeadlessContextView;
			return headless != null ? headless.GetUIRootViews() : ViewUtilitites.GetUIRootViews();
		}

		/// <summary>
		/// A screen whose root view already holds its prefab's view keeps that view: its mediator
		/// shows it on the transition.
		/// </summary>
		private void CreateView(string screenId)
		{
			UIScreen screen;
			if (!uiFlow.screens.TryGetValue(screenId, out screen))
			{
				Log.Warning("UI FLOW : UNKNOWN SCREEN " + screenId);
				return;
			}
			if (string.IsNullOrEmpty(screen.prefabId))
			{
				return;
			}
			IUIRootView root = uiFlow.GetRootView(screen.rootType);
			if (root == null)
			{
				Log.Warning("UI FLOW : NO " + screen.rootType + " ROOT VIEW FOR SCREEN " + screenId);
				return;
			}

			IDictionary<string, IMediatableView> attached = root.attachedPrefabs;
			IMediatableView view;
			if (attached != null && attached.TryGetValue(screen.prefabId, out view) && view != null)
			{
				return;
			}

			view = root.CreateSubView(screen.prefabId);
			if (view == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(view.viewId))
			{
				view.viewId = screen.prefabId;
			}
			if (attached != null)
			{
				string prefabId = screen.prefabId;
				IMediatableView created = view;
				attached[prefabId] = created;
				created.cleanUp += () =>
				{
					IMediatableView current;
					if (attached.TryGetValue(prefabId, out current) && current == created)
					{
						attached.Remove(prefabId);
					}
				};
			}
			mediateView.Dispatch(view);
		}
	}
}
