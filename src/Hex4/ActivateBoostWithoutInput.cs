/*
 * Starts a boost with only the inherited base steps, adding no selection or marking.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class ActivateBoostWithoutInput : ActivateBoost
    {
    }
}
