/*
 * One activity record, all settable: an int type code, a string arg, start and over times, a
 * minVer string and an int usable, plus IUpdateable.
 */
using System;

namespace Alsanor.Hex4 {
    public interface IActivity : IUpdateable {

        string arg { get; set; }

        int type { get; set; }

        DateTime start_time { get; set; }

        DateTime over_time { get; set; }
        
        string minVer { get; set; }

        int usable { get; set; }

    }
}
