using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Gives the UI flow the scene's root views (InitApp sends ViewUtilitites.GetUIRootViews()).
	/// The app's context view is a root view too (it holds the "Game" screen) and is added when
	/// missing.
	/// </summary>
	public class InitManagedViews : Command
	{
		[Inject]
		public IUIRootView[] rootViews { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }

		[Inject]
		public IContextView contextView { get; set; }

		public override void Execute()
		{
			uiFlow.uiRootViews = WithContextView(rootViews, contextView);

			List<string> types = new List<string>();
			foreach (IUIRootView root in uiFlow.uiRootViews)
			{
				types.Add(root.rootType.ToString());
			}
			Log.Info("UI FLOW : ROOT VIEWS " + string.Join(", ", types));
		}

		/// <summary>
		/// The root views without nulls, plus the context view when it is a root view not among
		/// them.
		/// </summary>
		public static IUIRootView[] WithContextView(IUIRootView[] rootViews, IContextView contextView)
		{
			List<IUIRootView> roots = new List<IUIRootView>();
			if (rootViews != null)
			{
				foreach (IUIRootView root in rootViews)
				{
					if (root != null && !roots.Contains(root))
					{
						roots.Add(root);
					}
				}
			}
			IUIRootView contextRoot = contextView as IUIRootView;
			if (contextRoot != null && !roots.Contains(contextRoot))
			{
				roots.Add(contextRoot);
			}
			return roots.ToArray();
		}
	}
}
