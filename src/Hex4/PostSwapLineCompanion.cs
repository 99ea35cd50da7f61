/*
 * After each swap, counts down the delay on every item-layer item with DelayMovesShooting. When an
 * item's delay reaches zero, it restores the components that ReplaceSkillLineCompanion_S and _RS
 * stripped, so the item can again be swapped, eaten, merged and shot.
 */
using Alsanor.Hex4;
using Entitas;

namespace Alsanor.Hex4
{
    class PostSwapLineCompanion : PostSwapCompanion
    {
        public override void Execute()
        {
            base.Execute();
            var line_items = board.FindItemsWithComponent(LayerId.Items, CId.DelayMovesShooting);
            foreach (var line in line_items)
            {
                if (line != null)
                {
                    var delayShooting = line.GetComponent<DelayMovesShooting>(CId.DelayMovesShooting);
                    // The guard stops a delay that is already 0 from going negative; an item that
                    // arrives with 0 is released on this same pass.
                    if (delayShooting.deltaMoves > 0)
                    {
                        // Example: a delay of 3 becomes 2, then 1, then 0 on the third swap, which
                        // releases the item.
                        delayShooting.deltaMoves--;
                    }
                    if (delayShooting.deltaMoves == 0)
                    {
						// Removing DelayMovesShooting first means later swaps no longer find the
						// item, so it is restored only once; Triggered is added along with the ten
						// components the replace skills removed.
						line.RemoveComponent(CId.DelayMovesShooting);
						line.AddComponent(CId.Triggered);
						line.AddComponent(CId.Swappable);
						line.AddComponent(CId.AlwaysSwappable);
						line.AddComponent(CId.Eatable);
						line.AddComponent(CId.Activatable);
						line.AddComponent(CId.AutoMerging);
						line.AddComponent(CId.BulletShooting);
						line.AddComponent(CId.Dissolvable);
						line.AddComponent(CId.ActivateOnceOnHit);
						line.AddComponent(CId.ToActivateOnceOnHit);
						line.AddComponent(CId.DissolveAfterActivation);
                    }
                }
            }
        }
    }
}
