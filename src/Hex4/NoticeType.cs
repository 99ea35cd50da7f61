/*
 * Declares a single notice type, checkIn, fixed at 1001; 0 names no member.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public enum NoticeType
    {
        checkIn	 = 1001
    };
}
