namespace Alsanor.Hex4
{
    /// <summary>
    /// Options of InitItemSignal. initFromLevelData: take hitpoints and options from the level
    /// layers instead of the defaults.
    /// </summary>
    public class InitItemOptionsVO
    {
        public bool initFromLevelData;
    }
}
