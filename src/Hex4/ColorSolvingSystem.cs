/*
 * Resolves an activated colour-solving item: it hits the item's cell, removes ColorSolving, has
 * the solve-colours signal fill a list of affected cells for the activation colour, and shows a
 * lightning effect from the item to those cells with the Rainbow sound.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class ColorSolvingSystem : ColorHandlingSystem
    {
        [Inject]
        public SolveColorsSignal solveColors { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ShowLightningBoltEffectSignal showLightningBoltEffectSignal { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.BoardPosition, CId.ColorSolving, CId.Activated };
        }

        protected override void Process(Entity item)
        {
            HitItem(item);
            item.RemoveComponent(CId.ColorSolving);
            var color = GetColorId(item);

            var indices = new List<int>();
            ReturnValue<ColorId> colorRef = new ReturnValue<ColorId> { value = color };
            solveColors.Dispatch(colorRef, indices);
            // The colour is read back from the wrapper after dispatch, so if a listener changed
            // it, the effect uses the changed value.
            color = colorRef.value;

            showLightningBoltEffectSignal.Dispatch(ItemEventId.Activated, item, indices, color);

            var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
            playSound.audioId = AudioId.Rainbow;
        }
    }
}
