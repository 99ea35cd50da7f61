using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediator of a view that may be held by an orientated container: view is the container's
	/// current view (a WireableView is its own container). OnRegister wires up to the view and
	/// OnRemove tears down. When the container raises wireUp (its current view changed, e.g.
	/// after an orientation change) the mediator tears down, takes the new view, wires up again
	/// and refreshes it.
	/// </summary>
	public abstract class OrientatedMediator<T> : Mediator<T>, IOrientatedMediator where T : class, IWireableView
	{
		protected IOrientatedView _orientatedView;

		private bool _wired;

		public override void SetView(IMediatableView view)
		{
			_orientatedView = view as IOrientatedView;
			IMediatableView current = _orientatedView != null && _orientatedView.currentView != null ? _orientatedView.currentView : view;
			base.SetView(current);
			if (this.view != null && _orientatedView != null && !ReferenceEquals(this.view, _orientatedView))
			{
				this.view.orientatedView = _orientatedView;
			}
		}

		public override void OnRegister()
		{
			if (_orientatedView != null)
			{
				_orientatedView.wireUp += OnWireUp;
			}
			_wired = true;
			WireUp();
			base.OnRegister();
		}

		public override void OnRemove()
		{
			if (_orientatedView != null)
			{
				_orientatedView.wireUp -= OnWireUp;
			}
			if (_wired)
			{
				_wired = false;
				TearDown();
			}
			base.OnRemove();
		}

		/// <summary>
		/// Adds the mediator's handlers to the view and signals.
		/// </summary>
		protected virtual void WireUp()
		{
		}

		/// <summary>
		/// Removes what WireUp added.
		/// </summary>
		protected virtual void TearDown()
		{
		}

		/// <summary>
		/// Brings the view up to date; by default the view's own Refresh.
		/// </summary>
		public virtual void RefreshView()
		{
			if (view != null)
			{
				view.Refresh();
			}
		}

		private void OnWireUp()
		{
			T current = _orientatedView.currentView as T;
			if (current == null)
			{
				return;
			}
			if (_wired)
			{
				TearDown();
			}
			view = current;
			if (!ReferenceEquals(view, _orientatedView))
			{
				view.orientatedView = _orientatedView;
			}
			_wired = true;
			WireUp();
			RefreshView();
		}
	}
}
