using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Keeps the background on the world of the current level (the worlds config's background,
	/// changed with the level), tinted as the board asks (SetBackgroundColorSignal), with the
	/// last hurrah animation from its start until the game ends, and the editor grid while the
	/// level editor is on.
	/// </summary>
	public class BackgroundMediator : Mediator<IBackgroundView>
	{
		[Inject]
		public IWorlds worlds { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

		[Inject]
		public SetBackgroundColorSignal setBackgroundColor { get; set; }

		[Inject]
		public EditorModeChangedSignal editorModeChanged { get; set; }

		[Inject]
		public StartLastHurrahSignal startLastHurrah { get; set; }

		[Inject]
		public GameEndedSignal gameEnded { get; set; }

		[Inject]
		public RemoveGameSignal removeGame { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			currentLevelIndexChanged.AddListener(RefreshBackground);
			setBackgroundColor.AddListener(OnSetBackgroundColor);
			editorModeChanged.AddListener(OnEditorModeChanged);
			startLastHurrah.AddListener(OnStartLastHurrah);
			gameEnded.AddListener(StopLastHurrah);
			removeGame.AddListener(StopLastHurrah);
			RefreshBackground();
		}

		public override void OnRemove()
		{
			currentLevelIndexChanged.RemoveListener(RefreshBackground);
			setBackgroundColor.RemoveListener(OnSetBackgroundColor);
			editorModeChanged.RemoveListener(OnEditorModeChanged);
			startLastHurrah.RemoveListener(OnStartLastHurrah);
			gameEnded.RemoveListener(StopLastHurrah);
			removeGame.RemoveListener(StopLastHurrah);
			base.OnRemove();
		}

		private void RefreshBackground()
		{
			World world = worlds.GetWorldFor(levelList.currentLevelIndex);
			if (world != null && !string.IsNullOrEmpty(world.background))
			{
				view.SetBackground(world.background);
			}
		}

		private void OnSetBackgroundColor(Vector4<float> color)
		{
			view.SetBackgroundColor(color);
		}

		private void OnEditorModeChanged(bool activated)
		{
			view.SwitchToEditorMode(activated);
		}

		private void OnStartLastHurrah()
		{
			view.SetLastHurrahBackgroundAnimation(true);
		}

		private void StopLastHurrah()
		{
			view.SetLastHurrahBackgroundAnimation(false);
		}
	}
}
