/*
 * Lists seventeen implicitly numbered tracking call kinds, from AppInstalls at 0 to Puzzle at 16;
 * reordering them renumbers them.
 */
namespace Alsanor.Hex4
{
    public enum TrackingCallId
    {
        AppInstalls,
        AppLogins,
        SessionEnd,
        StartOfRound,
        EndOfRound,
        Funnel,
        PayTransaction,
		Facebook,
		RequestSend,
		RequestResponded,
        HardCurrencyTransaction,
		Gacha,
        Payment,
        Boosts,
		Mission,
		Force_Update,
		Puzzle
    }
}
