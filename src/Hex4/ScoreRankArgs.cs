/*
 * Holds options for the next score rank display; the mediator reads them, then calls Reset to
 * return them to zero and false.
 */
namespace Alsanor.Hex4
{
	public interface IScoreRankArgs {
		float delayShow {get;set;}
		bool showNPCScore { get; set;}
		bool refreshSelf { get; set;}
		void Reset ();
	}

	public class ScoreRankArgs : IScoreRankArgs
	{
		public ScoreRankArgs ()
		{
		}

		public float delayShow {get;set;}
		public bool showNPCScore { get; set;}
		public bool refreshSelf { get; set;}
		public void Reset ()
		{
			delayShow = 0;
			showNPCScore = false;
			refreshSelf = false;
		}
	}
}
