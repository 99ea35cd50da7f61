/*
 * Undoes the target marking: every Tutorial-layer entity with an Opacity component is faded to
 * fully transparent and loses InputBlocking, so its cell accepts input again.
 */
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class ResetCompanionTargets : Command
    {
        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            for (int i = 0; i < board.count; i++)
            {
                Entity entity = board.GetItemAt(LayerId.Tutorial, i);
                if (entity.HasComponent(CId.Opacity))
                {
                    Opacity opacity = entity.GetComponent<Opacity>(CId.Opacity);
                    // The fade targets alpha 0 with a tween time of 0.2, and UpdateOpacity is
                    // ensured so that the new values are applied.
                    opacity.tweenTime = 0.2f;
                    opacity.alpha = 0f;
                    entity.EnsureComponent(CId.UpdateOpacity);
                    entity.RemoveComponent(CId.InputBlocking);
                }
            }
        }

    }
}
