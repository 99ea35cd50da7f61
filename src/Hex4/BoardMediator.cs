using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the board view: the player's taps and drags go to the game as HandleTapInputSignal
	/// (the tapped cell) and HandleDragInputSignal (the cell the drag started on and the cell it
	/// went to), while the board accepts input. The board makes the views of the board's entities
	/// (AddViewComponentSignal), their touch areas (AddTouchColliderSignal) and stops taking input
	/// for a while on LockBoardTapAndDrag.
	/// </summary>
	public class BoardMediator : Mediator<IBoardView>
	{
		[Inject]
		public HandleTapInputSignal handleTapInput { get; set; }

		[Inject]
		public HandleDragInputSignal handleDragInput { get; set; }

		[Inject]
		public AddViewComponentSignal addViewComponent { get; set; }

		[Inject]
		public AddTouchColliderSignal addTouchCollider { get; set; }

		[Inject]
		public LockBoardTapAndDrag lockBoardTapAndDrag { get; set; }

		[Inject]
		public ICurrentMove move { get; set; }

		private int _lockCount;

		public override void OnRegister()
		{
			view.onTapped += OnTapped;
			view.onDragStarted += OnDragStarted;
			view.onDragged += OnDragged;
			addViewComponent.AddListener(OnAddViewComponent);
			addTouchCollider.AddListener(OnAddTouchCollider);
			lockBoardTapAndDrag.AddListener(OnLockTapAndDrag);
			view.acceptingInput = true;
			base.OnRegister();
		}

		public override void OnRemove()
		{
			view.onTapped -= OnTapped;
			view.onDragStarted -= OnDragStarted;
			view.onDragged -= OnDragged;
			addViewComponent.RemoveListener(OnAddViewComponent);
			addTouchCollider.RemoveListener(OnAddTouchCollider);
			lockBoardTapAndDrag.RemoveListener(OnLockTapAndDrag);
			base.OnRemove();
		}

		private void OnTapped(int index)
		{
			if (view.acceptingInput)
			{
				handleTapInput.Dispatch(index);
			}
		}

		private void OnDragStarted(int index)
		{
			if (view.acceptingInput)
			{
				move.dragStarted = true;
			}
		}

		private void OnDragged(int fromIndex, int toIndex)
		{
			move.dragStarted = false;
			if (view.acceptingInput)
			{
				handleDragInput.Dispatch(new PairData(fromIndex, toIndex));
			}
		}

		/// <summary>The view made for an entity is kept on its ViewComponent, where the render systems find it.</summary>
		private void OnAddViewComponent(ViewComponent component, string name)
		{
			component.view = view.CreateViewComponent(component.prefabId, name);
		}

		private void OnAddTouchCollider(float x, float y, int index)
		{
			view.AddTouchCollider(x, y, index);
		}

		/// <summary>Locks that overlap keep the board locked until the last one ends.</summary>
		private void OnLockTapAndDrag(float duration)
		{
			_lockCount++;
			view.acceptingInput = false;
			Loom.QueueOnMainThread(Unlock, duration);
		}

		private void Unlock()
		{
			_lockCount--;
			if (_lockCount <= 0)
			{
				_lockCount = 0;
				view.acceptingInput = true;
			}
		}
	}
}
