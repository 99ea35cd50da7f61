namespace Alsanor.Hex4
{
    /// <summary>
    /// One reward row of the share screen: the reward, the friend count or level it needs (num)
    /// and whether it can be claimed. isDirty tells ShareAwardView to redraw the row.
    /// </summary>
    public class ShareAward
    {
        public enum State
        {
            /// <summary>Not reached yet.</summary>
            No,
            /// <summary>Reached and claimable.</summary>
            Ok,
            /// <summary>Claimed.</summary>
            Done
        }

        public IReward award { get; set; }
        public int num { get; set; }
        public State state { get; set; }
        public bool isDirty { get; set; }
    }
}
