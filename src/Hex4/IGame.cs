/*
 * Holds a single settable loaded flag.
 */
namespace Alsanor.Hex4
{
	public interface IGame
	{
		bool loaded { get; set; }
	}
}
