/*
 * Lists six precharge statuses numbered in order; Disabled, at 0, is the default.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public enum PrechargeFeatureStatusId
    {
        Disabled,
        Enabled,
        PrefilledWithAFriend,
        FriendWithThisLevel,
        NotOfferedAnywhere,
        FriendNotPresent
    }
}
