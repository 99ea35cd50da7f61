/*
 * When the companion reports that it should charge, charges it by its required amount and marks it
 * ready; otherwise the companion is left unchanged.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class BoostActivateCompanionCharge : Command
    {
        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public EnterReceivingInputSignal enterReceivingInput { get; set; }

        public override void Execute()
        {
            if (companion.ShouldCharge())
            {
                companion.Charge(companion.requiredCharge);
                companion.state = CompanionState.Ready;
            }
        }
    }
}
