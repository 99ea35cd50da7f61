namespace Alsanor.Utils
{
	/// <summary>
	/// Easing curves that fit EquationDelegate (t, duration, begin, change); each starts at begin
	/// and ends at begin + change. t is clamped to 0..duration and a zero duration gives the end.
	/// </summary>
	public static class Equations
	{
		private const float BackOvershoot = 1.70158f;

		public static float Linear(float t, float duration, float begin, float change)
		{
			return change * Progress(t, duration) + begin;
		}

		public static float QuadEaseIn(float t, float duration, float begin, float change)
		{
			float p = Progress(t, duration);
			return change * p * p + begin;
		}

		public static float SineEaseOut(float t, float duration, float begin, float change)
		{
			return change * (float)System.Math.Sin(Progress(t, duration) * (System.Math.PI / 2d)) + begin;
		}

		/// <summary>
		/// Overshoots the end by about 10% and settles back on it.
		/// </summary>
		public static float BackEaseOut(float t, float duration, float begin, float change)
		{
			float p = Progress(t, duration) - 1f;
			return change * (p * p * ((BackOvershoot + 1f) * p + BackOvershoot) + 1f) + begin;
		}

		private static float Progress(float t, float duration)
		{
			if (duration <= 0f)
				return 1f;
			return System.Math.Max(0f, System.Math.Min(1f, t / duration));
		}
	}
}
