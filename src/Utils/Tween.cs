namespace Alsanor.Utils
{
	/// <summary>
	/// Easing names for the curves in Equations (the game only names EasingId).
	/// </summary>
	public class Tween
	{
		public enum EasingId
		{
			Linear,
			QuadEaseIn,
			SineEaseOut,
			BackEaseOut
		}
	}
}
