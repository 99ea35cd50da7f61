namespace Alsanor.Utils
{
	/// <summary>
	/// An easing curve: the value at time t of a change from begin by change over duration, so
	/// t = 0 gives begin and t = duration gives begin + change.
	/// </summary>
	public delegate float EquationDelegate(float t, float duration, float begin, float change);
}
