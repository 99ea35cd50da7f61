/*
 * After the base post-swap step, counts down the delay on every item that carries
 * DelayMovesShooting. Once the delay reaches zero, the item loses it and gets back the full set of
 * bomb behavior components, plus Triggered.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    class PostSwapBombCompanion : PostSwapCompanion
    {
        public override void Execute()
        {
            base.Execute();

            foreach (Entity entity in board.FindItemsWithComponent(LayerId.Items, CId.DelayMovesShooting))
            {
                if (entity != null)
                {
                    var component = entity.GetComponent<DelayMovesShooting>(CId.DelayMovesShooting);
                    // The counter never goes below zero. Example: an item set to 3 by
                    // ReplaceSkillBombCompanion_RS reaches 0 on the third run of this command.
                    if (component.deltaMoves > 0)
                        component.deltaMoves -= 1;
                    if(component.deltaMoves == 0)
                    {
                        entity.RemoveComponent(CId.DelayMovesShooting);

                        // These are the components ReplaceSkillBombCompanion_RS strips when it
                        // places the item, so the item becomes swappable and activatable again,
                        // now with Triggered added.
                        entity.AddComponent(CId.Triggered);
                        entity.AddComponent(CId.Swappable);
                        entity.AddComponent(CId.AlwaysSwappable);
                        entity.AddComponent(CId.Eatable);
                        entity.AddComponent(CId.Activatable);
                        entity.AddComponent(CId.AutoMerging);
                        entity.AddComponent(CId.BulletShooting);
                        entity.AddComponent(CId.Dissolvable);
                        entity.AddComponent(CId.ActivateOnceOnHit);
                        entity.AddComponent(CId.ToActivateOnceOnHit);
                        entity.AddComponent(CId.DissolveAfterActivation);
                    }      
                }

            }
        }
    }
}
