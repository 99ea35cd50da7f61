/*
 * Gives each refilled board item a new random colour from the round, unless it lacks a colour or a
 * board position or carries a tutorial colour; the Refilled marker is removed in every case.
 */
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class AdjustRefilledColorsSystem : Hex4System
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public ITutorial tutorial { get; set; }

        [Inject]
        public IColors colors { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.Refilled };
        }

        protected override void Process(Entity item)
        {
            if (item.HasComponents(CId.ItemColor, CId.BoardPosition) &&
                !item.HasComponent(CId.TutorialColor))
            {
                var color = item.GetComponent<ItemColor>(CId.ItemColor).id;

                var randomColor = round.GetRandomColor();
                // A view update is requested only when the roll differs from the current colour.
                if (color != randomColor)
                {
                    item.GetComponent<ItemColor>(CId.ItemColor).id = randomColor;
                    item.EnsureComponent(CId.UpdateViewColor);
                }
            }
             
            item.RemoveComponent(CId.Refilled);
        }
    }
}
