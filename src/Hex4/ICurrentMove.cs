
/*
 * Holds the move in progress: origin and target ints, and whether a drag has started.
 */
namespace Alsanor.Hex4
{
	public interface ICurrentMove
	{
		int origin { get; set; }
		int target { get; set; }
		bool dragStarted { get; set; }
	}
}
