namespace Alsanor.Hex4
{
    /// <summary>
    /// Mission goal types: the goal_type of the mission config (IMissionConfig.goalType) that a
    /// MissionVO reports progress for. Callers also pass the numbers 9, 10 and 11 directly
    /// (GachaMediator, RankMediator, CompanionMediator), so these are int constants rather than an
    /// enum. The numbers below 9 are not fixed by anything in the sources.
    /// </summary>
    public class MissionConfigTypeID
    {
        public const int ACCOMPLISH_LEVEL = 1;
        public const int ACCOMPLISH_BOSS_LEVEL = 2;
        public const int ACCOMPLISH_LEVEL_COUNT = 3;
        public const int COLLECT_STAR = 4;
        public const int COLLECT_SUPERCOIN = 5;
    }
}
