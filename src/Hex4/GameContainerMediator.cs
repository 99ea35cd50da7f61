/*
 * Removes the game when the UI moves to a screen stack that does not contain this container's
 * screen id. That id is resolved from the view id on register, and removal dispatches removeGame
 * before removing the view. The match is a substring test on the stack string.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;


namespace Alsanor.Hex4
{
	public class GameContainerMediator : Mediator<IGameContainerView>
	{
		[Inject]
		public RemoveGameSignal removeGame { get; set; }

		[Inject]
		public UITransitionSignal uiTransitionSignal { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }

		//former UIFlow awareness
		public override void OnRegister()
		{
			_screenId = uiFlow.GetScreenId(view.viewId);
			uiTransitionSignal.AddListener(HandleUITransitionSignal);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			uiTransitionSignal.RemoveListener(HandleUITransitionSignal);
			base.OnRemove();
		}
		
		private void HandleUITransitionSignal(string targetScreenStack)
		{
			if (targetScreenStack.Contains(_screenId)) return;

			removeGame.Dispatch();
			view.Remove();
		}

		private string _screenId;
	}
}
