namespace GalveTor
{
	/// <summary>
	/// Whether PolyBezierAnimator's pace comes from its speed (curves per second) or its duration
	/// (seconds per curve).
	/// </summary>
	public enum Timing
	{
		Speed,
		Duration
	}
}
