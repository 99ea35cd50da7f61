/*
 * Carries out one boss attack unless the boss is stunned. It picks an attack, either by the
 * injected index or by weighted chance. For each unit of ammo it draws a random targetable cell,
 * clears that cell's item on the ammo's layer, creates a bullet at the boss cell and flies it to
 * the target. Each bullet's movement delay and throw-event delay grow by
 * settings.bossItemSpawnDelay, so the shots leave one after another, and each shot also queues a
 * Triggered event on the boss item. If any bullet was fired the game enters the BossAction phase;
 * otherwise, as when stunned, prepareNextMove is dispatched directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;
using Entitas;
using Alsanor.Utils;
using Equations = Alsanor.Utils.Equations;

namespace Alsanor.Hex4 {
    public class ActivateBossAction : Command {
        /// <summary>
        /// Flight time in seconds handed to moveItemTo for every bullet.
        /// </summary>
        const float DURATION = 0.8f;

        [Inject]
        public int attackIndex { get; set; }
        [Inject]
        public IGamePhases phases { get; set; }
        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }
        [Inject]
        public IEntityCache entityCache { get; set; }
        [Inject]
        public ILevel level { get; set; }
        [Inject]
        public IItemFactory itemFactory { get; set; }
        [Inject]
        public IBoard board { get; set; }
        [Inject]
        public ResetItemSignal resetItem { get; set; }
        [Inject]
        public PrepareNextMoveSignal prepareNextMove { get; set; }
        [Inject]
        public IBoss boss { get; set; }
        [Inject]
        public ISettings settings { get; set; }

        public override void Execute() {
            // A stunned boss skips the whole attack and play moves on to the next move.
            if (boss.isStunned) {
                prepareNextMove.Dispatch();
                return;
            }

            BossData currentBoss = boss.currentBossData;
            var itemCount = 0;
            // Targets are drawn from this list without replacement, so no cell is hit twice in one
            // attack and the total number of shots can never exceed the list's size.
            IList<int> potentialTargets = FindPotentialTargets();

            AttackData attack;
            if (attackIndex > -1) {
                // Example: with 3 attacks and attackIndex 4, 4 % 3 selects attack 1.
                attack = currentBoss.attacks[attackIndex % currentBoss.attacks.Count];
            } else {
                attack = ChooseRandomAttack(currentBoss);
            }

            var delay = 0f;
            for (int i = 0; i < attack.ammo.Count; i++) {
                AmmoData data = attack.ammo[i];
                for (int j = 0; j < data.amount; j++) {
                    // Once targets run out the inner loop stops; the outer loop still visits the
                    // remaining ammo entries, but each of them breaks at once.
                    if (potentialTargets.Count == 0) {
                        break;
                    }

                    int index = UnityEngine.Random.Range(0, potentialTargets.Count);
                    int target = potentialTargets[index];
                    potentialTargets.RemoveAt(index);

                    itemCount++;

                    // The boss's first item on the Items layer is the launch cell for each bullet.
                    int sourceIndex = board.FindFirstItemIndexWithComponent(LayerId.Items, CId.Boss);
                    LayerId layer = data.layer;

                    Entity shootingItem = board.GetItemAt(LayerId.Items, sourceIndex);
                    ItemEvents bossEvents = shootingItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
                    bossEvents.events.Add(new ItemEvents.Event {
                        id = ItemEventId.Triggered
                    });

                    Entity targetItem = board.GetItemAt(layer, target);
                    // The target's current item on the ammo's layer is reset and taken off the
                    // board before the bullet is created, so the bullet arrives at a vacated slot.
                    resetItem.Dispatch(targetItem);
                    board.RemoveItem(layer, target);

                    Entity bullet = InitItems(data.type, sourceIndex, target, data.hitpoints);
                    moveItemTo.Dispatch(bullet, target, DURATION, false);

                    Moving movingComponent = bullet.GetComponent<Moving>(CId.Moving);
                    // This delay holds the bullet back so that shots depart in sequence rather
                    // than all at once.
                    movingComponent.delay = delay;
                    movingComponent.equation = Equations.SineEaseOut;

                    ItemEvents bulletEvents = bullet.EnsureComponent<ItemEvents>(CId.ItemEvents);
                    var toss = new ItemEvents.Event {
                        id = ItemEventId.Throw
                    };
                    // The throw event gets the same delay as the movement, so its effect starts
                    // together with the bullet.
                    toss.delay = delay;
                    bulletEvents.events.Add(toss);

					// Example: with bossItemSpawnDelay 0.1, the first three bullets leave at 0,
					// 0.1 and 0.2 seconds.
					delay += settings.bossItemSpawnDelay;
                }
            }

            // itemCount counts the bullets actually fired, which can be fewer than the attack's
            // total ammo when targets run short.
            if (itemCount > 0) {
                phases.Enter(PhaseType.BossAction);
            } else {
                prepareNextMove.Dispatch();
            }
        }

        /// <summary>
        /// Weighted pick over running totals. Example: weights 2, 5 and 3 give ranges 2, 7 and 10;
        /// a roll of 6 in [0,10) is not below 2 but is below 7, so attack 1 is returned. When every
        /// weight is zero the roll is 0, which is below no total, so null comes back.
        /// </summary>
        static AttackData ChooseRandomAttack(BossData currentBoss) {
            var probableRange = new int[currentBoss.attacks.Count];
            var probabilities = 0;
            for (int i = 0; i < currentBoss.attacks.Count; i++) {
                probabilities += currentBoss.attacks[i].probability;
                probableRange[i] = probabilities;
            }

            int prob = UnityEngine.Random.Range(0, probabilities);
            for (int i = 0; i < currentBoss.attacks.Count; i++) {
                if (prob < probableRange[i]) {
                    return currentBoss.attacks[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new entity at the boss cell and sets it up through the item factory according
        /// to the ammo type code; a code matching no case returns the entity without any factory
        /// setup.
        /// </summary>
        Entity InitItems(string type, int sourceIndex, int targetIndex, int hitpoints) {
            Entity item = entityCache.CreateEntity();
            switch (type) {
                case "=":
                    itemFactory.InitLayeredItem(item, sourceIndex, false, hitpoints);
                    break;
                case "d":
                    itemFactory.InitDirtGem(item, sourceIndex, false, hitpoints);
                    break;
                case "V":
                    itemFactory.InitViralItem(item, sourceIndex);
                    break;
                case "W":
                    itemFactory.InitViralFactoryItem(item, sourceIndex);
                    break;
                case "#":
                    itemFactory.InitCagedCover(item, sourceIndex, false, hitpoints);
                    break;
                // Besides building the bullet, this type immediately replaces the Items-layer item
                // at the target with a window gem.
                case "C":
                    itemFactory.InitCreatorFields(item, sourceIndex, false, hitpoints);

                    Entity targetItem = board.GetItemAt(LayerId.Items, targetIndex);
                    resetItem.Dispatch(targetItem);
                    board.RemoveItem(LayerId.Items, targetIndex);
                    
                    Entity instaGem = entityCache.CreateEntity();
                    itemFactory.InitWindowGem(instaGem, targetIndex);
                    board.SetItemAt(LayerId.Items, instaGem, targetIndex);
                    break;
            }
            return item;
        }

        /// <summary>
        /// Starts from every Items-layer cell carrying TargetableByBoss, then drops any cell where
        /// some item on any layer is swap-blocking or prevents boss targeting.
        /// </summary>
        IList<int> FindPotentialTargets() {
            List<int> potentialTargets =
                board.FindItemIndicesWithComponent(LayerId.Items, CId.TargetableByBoss);

            // Walking backwards means RemoveAt never shifts an entry that has not yet been
            // visited.
            for (int i = potentialTargets.Count - 1; i >= 0; i--) {
                IList<Entity> items = board.GetItemsAt(potentialTargets[i]);

                for (int j = 0; j < items.Count; j++) {
                    if (items[j].HasComponent(CId.SwapBlocking) || items[j].HasComponent(CId.PreventBossTargeting)) {
                        potentialTargets.RemoveAt(i);
                        break;
                    }
                }
            }
            return potentialTargets;
        }
    }
}
