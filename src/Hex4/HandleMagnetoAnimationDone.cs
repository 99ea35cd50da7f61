/*
 * Dispatches a single combo search-and-dissolve pass, with its flag argument set to true, and does
 * nothing else.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class HandleMagnetoAnimationDone : Command
    {

        [Inject]
        public FindAndDissolveCombosSignal findAndDissolveCombos { get; set; }

        public override void Execute()
        {
            findAndDissolveCombos.Dispatch(true);
        }

    }
}
