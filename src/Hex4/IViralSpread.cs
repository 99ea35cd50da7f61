/*
 * Spread state: a settable isSpreading flag and a count of movesWithoutSpread.
 */
namespace Alsanor.Hex4
{
	public interface IViralSpread
	{
		bool isSpreading { get; set; }
		int movesWithoutSpread { get; set; }
	}
}
