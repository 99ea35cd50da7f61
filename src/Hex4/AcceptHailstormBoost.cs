/*
 * Applies the hailstorm boost. ProcessBoost gathers board indices that would advance unmet level
 * objectives, picks up to three of them and hits each one, then damages the boss at those indices
 * and shows the companion. Colour objectives and item-type objectives both fill the shared
 * _hitableIndices list, while droppable and wheel objectives can also fill
 * _lowPriorityHitableIndices. HitItems tops the shortlist up from the low-priority list and then
 * from any item with hitpoints, trims it to the hit count, and dispatches one hit and one rocket
 * animation per index. Both lists are fields reused across calls, so ProcessBoost clears them
 * first.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class AcceptHailstormBoost : AcceptBoost
    {
        /// <summary>
        /// Number of cells the boost hits; HitItems tops up or trims its target list to exactly
        /// this size when enough candidates exist.
        /// </summary>
        private const int HIT_COUNT = 3;

        /// <summary>
        /// Indices that advance an unmet objective; the collectors fill it and HitItems consumes
        /// it, shuffling and trimming it.
        /// </summary>
        private List<int> _hitableIndices = new List<int>();
        /// <summary>
        /// Fallback targets, used only when _hitableIndices holds fewer than HIT_COUNT entries.
        /// </summary>
        private List<int> _lowPriorityHitableIndices = new List<int>();

        [Inject]
        public IObjectives objectives { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public ShowCompanionCharacterSignal showCompanionAtPositionSignal { get; set; }

        [Inject]
        public SetCompanionCharacterStateSignal setCompanionCharacterStateSignal { get; set; }

        [Inject]
        public HitBossSignal hitBoss { get; set; }

        [Inject]
        public ISkillDic skillDic { get; set; }

        protected override BoostType boostType { get { return BoostType.Hailstorm; } }

        protected override bool ProcessBoost()
        {
            // Both lists live on the instance, so entries left from an earlier run are dropped
            // before collecting.
            _hitableIndices.Clear();
            _lowPriorityHitableIndices.Clear();

            IDictionary<ColorId, int> objectiveColors = objectives.colors;
            IDictionary<ItemTypeId, int> types = objectives.types;

            // The colour and type passes both append to the same list; HitItems shuffles it
            // afterwards, so this order does not decide which targets are hit.
            if (objectiveColors.Count > 0)
            {
                CollectIndicesForColorObjectives(objectiveColors);
            }

            if (types.Count > 0)
            {
                CollectIndicesForTypesObjectives(types);
            }

            // The boost reports success whatever number of targets was found.
            HitItems(HIT_COUNT);
            audioService.Play(AudioId.BoostKittyRockets, true);
            return true;
        }

        /// <summary>
        /// Buckets every coloured item on the item layer by colour. Then, for each colour of each
        /// colour winning condition, it takes a random sample of that colour's indices sized to the
        /// amount still missing. Example: amount 10, 7 already collected and 5 items of that colour
        /// on the board gives min(5, 3) = 3 indices. When the amount is already met, the difference
        /// is zero or negative and the inner loop adds nothing.
        /// </summary>
        private void CollectIndicesForColorObjectives(IDictionary<ColorId, int> objectiveColors)
        {
            Dictionary<ColorId, IList<int>> indicesByColors = new Dictionary<ColorId, IList<int>>();

            for (int i = 0; i < board.count; i++)
            {
                var item = board.GetItemAt(LayerId.Items, i);
                if (item != null && item.HasComponent(CId.ItemColor))
                {
                    ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
                    IList<int> indices;
                    if (!indicesByColors.TryGetValue(color, out indices))
                    {
                        indices = new List<int>();
                        indicesByColors[color] = indices;
                    }
                    indices.Add(i);
                }
            }

            for (int i = 0, n = level.colorWinningConditions.Count; i < n; i++)
            {
                ColorWinningCondition colorCond = level.colorWinningConditions[i];
                for (int j = 0, m = colorCond.colors.Count; j < m; j++)
                {
                    ColorId color = colorCond.colors[j];
                    IList<int> indices;
                    if (indicesByColors.TryGetValue(color, out indices))
                    {
                        // Shuffling before taking the first itemsCount entries makes the pick
                        // random among all cells of that colour.
                        indices.Shuffle();
                        int items = colorCond.amount - objectives.GetColorCount(color);
                        int itemsCount = Math.Min(indices.Count, items);
                        for (int k = 0; k < itemsCount; k++)
                        {
                            int itemIndex = indices[k];
                            _hitableIndices.Add(itemIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each type winning condition, adds the round's extra requirement to the required
        /// count and compares the sum with the collected count. Targets are gathered only when the
        /// collected count is short. A type missing from the objectives dictionary counts as zero,
        /// because TryGetValue leaves count at its default.
        /// </summary>
        private void CollectIndicesForTypesObjectives(IDictionary<ItemTypeId, int> types)
        {
            foreach (KeyValuePair<ItemTypeId, int> typeId in level.typeWinningConditions)
            {
                ItemTypeId element = typeId.Key;
                int needed = typeId.Value + round.GetExtraWinningCondition(element);

                int count = 0;
                types.TryGetValue(element, out count);

                if (count < needed)
                {
                    // Wheel objectives are not hit directly; their targets come from entities
                    // marked as alternative hailstorm targets or from dissolvable coloured items.
                    if (element == ItemTypeId.Wheel)
                    {
                        CollectAlternativeTargets();
                    }
                    else
                    {
                        List<int> indices = itemHelper.GetIndices(element);
                        bool droppable = itemHelper.IsDroppable(element);
                        // Only as many items as are still missing are considered. Example: needed
                        // 4, count 1 and 6 indices on the board gives 3, taken in the order
                        // itemHelper returns them.
                        int count2 = Math.Min(indices.Count, needed - count);

                        for (int i = 0; i < count2; i++)
                        {
                            int index = indices[i];
                            // A droppable item is advanced by clearing cells further along its
                            // column rather than by hitting the item itself.
                            if (droppable)
                            {
                                CollectIndicesForDroppable(index);
                            }
                            else if (!_hitableIndices.Contains(index))
                            {
                                _hitableIndices.Add(index);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans every index. A cell holding an entity with the alternative-target component goes
        /// straight to the high-priority list. Otherwise the entity at position 1 of that cell's
        /// list is checked, and the cell becomes a low-priority target if that entity is
        /// dissolvable and coloured.
        /// </summary>
        private void CollectAlternativeTargets()
        {
            foreach (int i in board.allIndices)
            {
                IList<Entitas.Entity> entitiesAtIndex = board.GetItemsAt(i);
                bool handled = false;
                foreach (Entitas.Entity item in entitiesAtIndex)
                {
                    if (item.HasComponent(CId.AlternativeHailstormTarget))
                    {
                        _hitableIndices.Add(i);
                        handled = true;
                        break;
                    }
                }
                if (!handled)
                {
                    // the second layer can contain one or more helper items for some special input selection
                    // if the second layer has no such item then the 1. entity (in the list) must be a col-dissolve or all-dissolve item
                    Entitas.Entity item = entitiesAtIndex[1];
                    if (item.HasComponent(CId.Dissolvable) && item.HasComponent(CId.ItemColor))
                    {
                        _lowPriorityHitableIndices.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the cells with the same x and a larger y than the droppable item, up to the
        /// board's last row. Destructable blockers become high-priority targets and other items
        /// with hitpoints become low-priority ones. The Contains checks keep repeats out of each
        /// list when several droppables share a column.
        /// </summary>
        private void CollectIndicesForDroppable(int droppableIndex)
        {
            int gridX = board.GetGridX(droppableIndex);
            int gridY = board.GetGridY(droppableIndex);

            for (int y = (gridY + 1); y < board.height; y++)
            {
                int index = board.GetIndex(gridX, y);
				Entitas.Entity item = board.GetItemAt(LayerId.Items, index);
                if (itemHelper.IsDestructableBlocker(index) && !_hitableIndices.Contains(index))
                {
					_hitableIndices.Add(index);
                }
				else if (item != null && item.HasComponent(CId.Hitpoints) && !_lowPriorityHitableIndices.Contains(index))
                {
					_lowPriorityHitableIndices.Add(index);
                }
            }
        }

        /// <summary>
        /// Builds the final targets in three shuffled tiers: objective targets, then low-priority
        /// targets, then any other item with hitpoints. A later tier is appended only while the
        /// list is still shorter than hitCount, and the list is then cut to hitCount. Example: 1
        /// objective target and 4 low-priority ones gives 5 entries, trimmed to the objective
        /// target plus the first 2 shuffled low-priority ones. If too few items have hitpoints,
        /// fewer than hitCount cells are hit.
        /// </summary>
        private void HitItems(int hitCount)
        {
            _hitableIndices.Shuffle();
            if (_hitableIndices.Count < hitCount)
            {
                _lowPriorityHitableIndices.Shuffle();
                _hitableIndices.AddRange(_lowPriorityHitableIndices);
            }
			if (_hitableIndices.Count < hitCount)
			{
				List<int> allIndices = new List<int>();
				for (int i = 0; i < board.count; i++)
				{
					var item = board.GetItemAt(LayerId.Items, i);
					// Indices already listed are skipped, so this tier cannot add a second hit on
					// a cell it has already chosen.
					if (item != null && item.HasComponent(CId.Hitpoints) && !_hitableIndices.Contains(i))
					{
						allIndices.Add(i);
					}
				}
				allIndices.Shuffle();
				_hitableIndices.AddRange(allIndices);
			}

            if (_hitableIndices.Count > hitCount)
            {
                // Appended tiers sit at the end of the list, so trimming drops the later tiers
                // before the earlier ones.
                _hitableIndices.RemoveRange(hitCount, _hitableIndices.Count - hitCount);
            }

            // The loop position i is passed on so each projectile starts 0.1 seconds after the
            // previous one.
            for (int i = 0; i < _hitableIndices.Count; i++)
            {
                int index = _hitableIndices[i];
                hitAllLayers.Dispatch(index, false);
                PlayAnimation(index, i);
            }

			// Boss damage comes from the skill entry looked up by this id. The same index list is
			// passed on, so the boss handler receives the cells that were hit.
			ISkill skill = skillDic.getSkillByID(102);
            int damage = skill.bossDamage;
			hitBoss.Dispatch(_hitableIndices, damage, true);
            showCompanionAtPositionSignal.Dispatch(CharacterPosition.middle, 0.0f, null);
            setCompanionCharacterStateSignal.Dispatch(CharacterState.boost_launch, true);
            round.createPossibleMove = true;
        }

        /// <summary>
        /// Queues an Appear event on the boost's own item, carrying the target's screen position
        /// and the rocket projectile type. The delay is 0.5 seconds plus 0.1 per earlier target, so
        /// the third rocket starts at 0.7 seconds.
        /// </summary>
        private void PlayAnimation(int targetIndex, int count)
        {
            UnityEngine.Vector3 targetPos = board.GetScreenPos(targetIndex);

            ItemEvents itemEvents = boost.item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event()
            {
                id = ItemEventId.Appear,
                delay = 0.5f + count * 0.1f
            };
            itemEvent.options.Add("targetPosition", targetPos);
            itemEvent.options.Add("type", ProjectileType.Rocket);

            itemEvents.events.Add(itemEvent);
        }
    }
}
