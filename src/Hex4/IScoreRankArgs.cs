/*
 * Declares an argument holder with a float show delay, two bool flags and Reset.
 */
namespace Alsanor.Hex4
{
	public interface IScoreRankArgs
	{
		float delayShow { get; set; }

		bool showNPCScore { get; set; }

		bool refreshSelf { get; set; }

		void Reset ();
	}
}
