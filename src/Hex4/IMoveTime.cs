/*
 * Float delay and duration pair used to time a move.
 */
namespace Alsanor.Hex4
{
	public interface IMoveTime
	{
		float delay { get; set; }
		float duration { get; set; }
	}
}
