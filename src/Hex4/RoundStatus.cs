namespace Alsanor.Hex4
{
    /// <summary>
    /// DefeatMediator compares IRoundStats.result, a RoundStats.Result, with RoundStatus.Defeat;
    /// a defeat is a lost round.
    /// </summary>
    public static class RoundStatus
    {
        public const RoundStats.Result Defeat = RoundStats.Result.Lost;
    }
}
