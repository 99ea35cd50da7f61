namespace Alsanor.Hex4
{
    /// <summary>
    /// Progress report for missions, sent with MissionDoneSignal: missions whose goal type is type
    /// advance by num (or are set to num when setValue is true, for totals such as all stars).
    /// para is the goal parameter of the report, such as the level number or the character id.
    /// </summary>
    public class MissionVO
    {
        /// <summary>Goal type, a MissionConfigTypeID (IMissionConfig.goalType).</summary>
        public int type { get; private set; }
        public int para { get; private set; }
        public int num { get; private set; }
        public bool setValue { get; private set; }

        public MissionVO(int type, int para = 0, int num = 1, bool setValue = false)
        {
            this.type = type;
            this.para = para;
            this.num = num;
            this.setValue = setValue;
        }

        public override string ToString()
        {
            return "MissionVO(type " + type + ", para " + para + ", num " + num + (setValue ? ", set" : "") + ")";
        }
    }
}
