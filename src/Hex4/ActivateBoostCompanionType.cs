/*
 * Starts a boost with the base steps, then dispatches a request to mark the companion targets for
 * the boost's type.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class ActivateBoostCompanionType : ActivateBoost
    {
        [Inject]
        public BoostMarkCompanionTargetsSignal boostMmarkCompanionTargets { get; set; }

        public override void Execute()
        {
            base.Execute();
            boostMmarkCompanionTargets.Dispatch(boost.type);
        }
    }
}
