/*
 * Builds the game's sub-views on register. The board and the tutorial view are always created,
 * while the NGUI companion, tutorial and character screens are created only when the level and
 * tutorial need them. Each view is dispatched through mediateView so it gets its own mediator.
 * OnRemove removes the NGUI views it created and detaches the game-start listener.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public class GameContextMediator : Mediator<IGameContextView>
	{
		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public GameStartedSignal gameStarted{ get; set; }

		private IMediatableView _companionView = null;
		private IMediatableView _tutorialView = null;
		private IMediatableView _companionCharacterView = null;
		
		public override void OnRegister ()
		{
			IMediatableView gameDisplay = view.CreateSubView ("Prefabs/Game/Board");
			mediateView.Dispatch (gameDisplay);
			
			mediateView.Dispatch(view.tutorialView);

			if (level.companionType != CompanionType.None) {
				_companionView = CreateNGUISubView ("Prefabs/UI/NGUI/Companion");
			}

			if (tutorial.hasSteps) {
				_tutorialView = CreateNGUISubView ("Prefabs/UI/NGUI/TutorialUIScreen");
			}

			// The character screen is created whenever a companion or tutorial screen exists.
			if(_companionView != null || _tutorialView != null) {
				_companionCharacterView = CreateNGUISubView ("Prefabs/UI/NGUI/CharacterScreen");
			}
			// AddOnce fires at most once; OnRemove also removes the listener, which covers removal
			// before the game starts.
			gameStarted.AddOnce (OnGameStarted);

			base.OnRegister ();

			Vector2 position = new Vector2 (0f, 1.4f);
			view.position = position;
		}

		private void OnGameStarted()
		{
			// Always false here, so the board shine plays whenever the view has one.
			bool editorActive = false;

			view.OnGameStarted(editorActive);
		}

		public override void OnRemove()
		{
			if(_companionView != null)
			{
				_companionView.Remove();
				_companionView = null;
			}
			if(_tutorialView != null)
			{
				_tutorialView.Remove();
				_tutorialView = null;
			}
			if(_companionCharacterView != null)
			{
				_companionCharacterView.Remove();
				_companionCharacterView = null;
			}
			gameStarted.RemoveListener (OnGameStarted);
			base.OnRemove ();
		}

		private IMediatableView CreateNGUISubView(string viewId)
		{
			// NGUI views are created under the NGUI root view, not under this context view.
			IMediatableView nguiScreen = ViewUtilitites.GetUIRootView(UIScreenTypeId.NGUI);
			IMediatableView nguiView = nguiScreen.CreateSubView (viewId);
			mediateView.Dispatch (nguiView);
			return nguiView;
		}
	}

}
