namespace GalveTor
{
	/// <summary>
	/// How PolyBezierAnimator runs past the curve's end: stop there, start over, or turn back.
	/// </summary>
	public enum ClampType
	{
		Once,
		Loop,
		PingPong
	}
}
