/*
 * Holds a single settable shouldSpawn flag as its whole state.
 */
namespace Alsanor.Hex4
{
	public interface IDropping
	{
		bool shouldSpawn { get; set; }
	}
}
