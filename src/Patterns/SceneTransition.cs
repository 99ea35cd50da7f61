namespace Alsanor.Patterns
{
	/// <summary>
	/// Names the app's scenes. The game only names SceneId (an alias in GameContextView); the
	/// members are the scenes the code loads by name.
	/// </summary>
	public class SceneTransition
	{
		public enum SceneId
		{
			Loading,
			Main,
			Restart
		}
	}
}
