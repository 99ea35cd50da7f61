/*
 * Base command for starting a boost. Execute clears the hint, deselects the current move's origin
 * and enters the activating-boost phase; subclasses add their own steps after it.
 * SetBoostSelection records one index as boost input and marks it selected.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public abstract class ActivateBoost : Command
    {
        [Inject]
        public IBoost boost { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public SetSelectionSignal setSelection { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        [Inject]
        public ICurrentMove move { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostUI { get; set; }

        public override void Execute()
        {
            resetHint.Dispatch();
            setSelection.Dispatch(move.origin, false);
            phases.Enter(PhaseType.ActivatingBoost);
        }

        /// <summary>
        /// Each call appends to the boost's input, so two calls give the boost its first and second
        /// selection in call order.
        /// </summary>
        protected void SetBoostSelection(int index)
        {
            boost.AddInput(index);
            setSelection.Dispatch(index, true);
        } 
    }
}
