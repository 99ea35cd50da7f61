/*
 * Game context view. It creates the GameContext and exposes the tutorial, background, board shine
 * and debugger objects assigned in the Inspector through its interface properties. Setting
 * position moves it locally, and the BoardShine animation plays when the game starts with the
 * editor inactive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using SceneId = Alsanor.Patterns.SceneTransition.SceneId;

namespace Alsanor.Hex4
{
	public class GameContextView : ContextView, IGameContextView
	{

		public TutorialView thisTutorialView;
		public ITutorialView tutorialView
		{
			get{ return thisTutorialView; }
		}

		public Vector2 position 
		{ 
			set{ transform.localPosition = value; }
		}

		public BackgroundView gameBackgroundView;
		public IMediatableView backgroundView
		{
			get{ return gameBackgroundView;}
		}

		public GameObject boardShine;  
		public GameObject BoardShine {
			get {
				return boardShine;
			}
		}

		public override IHex4Context GetContext() {
			return new GameContext (this);
		}

		public void OnGameStarted(bool editorActive)
		{
			if(BoardShine != null && !editorActive)
			{
				// Needs an Animation component with a clip named BoardShine on that object.
				BoardShine.GetComponent<Animation>().Play("BoardShine");
			}
		}

		public DebugConnectorView debugger;
		public IDebugConnectorView debugView{
			get {
				return debugger;
			}
		}

		public override void ContextStarted()
		{
		}
	}
}
