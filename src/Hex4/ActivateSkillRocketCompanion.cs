/*
 * Fires a companion skill that shoots rockets at cells chosen to advance the level's remaining
 * objectives. ProcessBoost fills two shared lists: primary targets from unmet color and type
 * goals, and low-priority fallback cells. HitItems tops the primary list up in stages until it
 * reaches the skill's hit count: first the fallbacks, then colored cells, then cells with
 * hitpoints. It then cuts the list to the hit count, hits each cell, queues staggered rocket and
 * hit events, and passes the cells to the boss damage signal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The Skill Rocket Companion will take the current objectives and try to find matching tiles on the board. 
    /// If some Objectives are not represented on the board,
    /// additional indices will be collected and shot down
    /// </summary>
    public class ActivateSkillRocketCompanion : ActivateCompanion
    {
        /// <summary>
        /// Primary targets filled by the objective collectors; HitItems shuffles them and keeps
        /// them ahead of every fallback.
        /// </summary>
        private List<int> _hitableIndices = new List<int>();
        /// <summary>
        /// Fallback targets from the alternative-target scan and from cells below droppables; they
        /// are appended only when the primary list is shorter than the hit count.
        /// </summary>
        private List<int> _lowPriorityHitableIndices = new List<int>();

		public ActivateSkillRocketCompanion (){}

		[Inject]
		public IItemFactory itemFactory { set; get; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { set; get; }

		[Inject]
		public IGamePhases gamePhases { set; get; }

		[Inject]
		public ILevel level { set; get; }

		[Inject]
		public IItemHelper itemHelper { set; get; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { set; get; }

		[Inject]
		public ISkillDic skillDic { set; get; }

		[Inject]
		public HitBossSignal hitBoss { set; get; }

		[Inject]
		public IEntityCache cache { set; get; }

		/// <summary>
		/// The Activate Skill Rocket Companion Skill.  This is a very complicated method
		/// that tries to find Colors & Items on the board to target for any Objectives left.
		/// </summary>
		public override void Execute(){
			// When the activated cell fails CanPlaceSpecial, no entity is created and the phase is
			// not changed.
			if(CanPlaceSpecial (activatedIndex)){
				this.skillType = CompanionTypeId.S_ActivateRocket;
                // A fresh entity becomes the companion's boost item, and PlayAnimation later adds
                // one Appear event to it per target.
                companion.item = cache.CreateEntity();
				itemFactory.InitBoostItem (companion.item);
				ActivatedCompanion ();
                // The rocket and target events are all queued during ProcessBoost, before the
                // boost animation phase is entered.
                ProcessBoost();
                gamePhases.Enter(PhaseType.RenderBoostAnimation);
			}

			
		}
        protected void ProcessBoost()
        {
            // Clearing both lists keeps targets from an earlier run of this instance out of this
            // activation.
            _hitableIndices.Clear();
            _lowPriorityHitableIndices.Clear();
            // reduce objectives
            IDictionary<ColorId, int> objectiveColors = objectives.colors;
            IDictionary<ItemTypeId, int> objectiveTypes = objectives.types;

            if (objectiveColors.Count > 0)
                CollectIndicesForColorObjectives(objectiveColors);
            if (objectiveTypes.Count > 0)
                CollectIndicesForTypesObjectives(objectiveTypes);

            ISkill skill = skillDic.getSkillByID(companion.skillID);
            // param_1 of the skill sets how many cells are hit in total.
            int hitCount = skill.param_1;

            HitItems(hitCount);
            audioService.Play(AudioId.BoostKittyRockets, true);
        }

        /// <summary>
        /// Returns each index whose items-layer entity has a color, in board order; HitItems uses
        /// this as its second fallback.
        /// </summary>
        private List<int> CollectIndicesForColor()
        {
            var ownIndices = new List<int>();
            for (int i = 0; i < board.count; i++)
            {
                Entitas.Entity item = board.GetItemAt(LayerId.Items, i);
                if (item != null && item.HasComponent(CId.ItemColor))
                    ownIndices.Add(i);
            }
            return ownIndices;
        }

        /// <summary>
        /// Groups colored cells by color, then for each color of each color condition adds up to
        /// (amount minus progress) random cells of that color.
        /// </summary>
        private void CollectIndicesForColorObjectives(IDictionary<ColorId, int> objectiveColors)
        {
            //build up da list
            Dictionary<ColorId, IList<int>> ownColors = new Dictionary<ColorId, IList<int>>();
            for (int i = 0; i < board.count; i++)
            {
                Entitas.Entity item = board.GetItemAt(LayerId.Items, i);
                if (item != null && item.HasComponent(CId.ItemColor))
                {
                    ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
                    IList<int> colorIndices;
                    if (!ownColors.TryGetValue(color, out colorIndices))
                    {
                        colorIndices = new List<int>();
                        ownColors[color] = colorIndices;
                    }
                    colorIndices.Add(i);
                }
            }

            for (int c = 0, c_count = level.colorWinningConditions.Count; c < c_count; c++)
            {
                ColorWinningCondition cond = level.colorWinningConditions[c];
                for (int i = 0, j_count = cond.colors.Count; i < j_count; i++)
                {
                    ColorId id = cond.colors[i];
                    IList<int> ownColors_id;
                    if (ownColors.TryGetValue(id, out ownColors_id))
                    {
                        // Shuffling before taking the first numToAdd entries picks a random subset
                        // of that color's cells.
                        ownColors_id.Shuffle();
                        // Example: amount 20 with progress 17 and eight red cells adds three
                        // random red indices. Progress at or above the amount gives zero or less,
                        // and nothing is added.
                        int fin = cond.amount - objectiveColors[id];
                        int numToAdd = Math.Min(ownColors_id.Count, fin);
                        for (int j = 0; j < numToAdd; j++)
                        {
                            int index = ownColors_id[j];
                            _hitableIndices.Add(index);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// For each type condition, the goal is the level amount plus the round's extra for that
        /// type. Wheel goals switch to a board-wide alternative-target scan. Other types take up to
        /// the remaining count of their indices, either directly or, for droppable types, through
        /// the cells below each one.
        /// </summary>
        private void CollectIndicesForTypesObjectives(IDictionary<ItemTypeId, int> types)
        {
            foreach (var pair in level.typeWinningConditions)
            {
                var type = pair.Key;

                int goal = pair.Value + round.GetExtraWinningCondition(type);

                int amount = 0;
                // When the type has no entry, amount stays 0, so the whole goal counts as
                // remaining.
                types.TryGetValue(type, out amount);

                if (amount < goal)
                {
                    if (type == ItemTypeId.Wheel)
                        CollectAlternativeTargets();
                    else
                    {
                        var indices = itemHelper.GetIndices(type);
                        var isDroppable = itemHelper.IsDroppable(type);

                        // Example: goal 5, amount 3 and six indices means only the first two
                        // indices, in itemHelper's order, are used.
                        for (int i = 0, c = Math.Min(indices.Count, goal - amount); i < c; i++)
                        {
                            var index = indices[i];
                            if (isDroppable)
                                CollectIndicesForDroppable(index);
                            else if (!_hitableIndices.Contains(index))
                                _hitableIndices.Add(index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A cell with any item carrying AlternativeHailstormTarget becomes a primary target. Any
        /// other cell becomes low-priority when its second listed item is dissolvable and colored.
        /// </summary>
        private void CollectAlternativeTargets()
        {
            foreach (var i2 in board.allIndices)
            {
                var items = board.GetItemsAt(i2);

                bool hasAdded = false;
                foreach (var item in items)
                {
                    if (item.HasComponent(CId.AlternativeHailstormTarget))
                    {
                        _hitableIndices.Add(i2);
                        hasAdded = true;
                        break;
                    }
                }
                if (!hasAdded)
                {
                    var itemsJewel = items[1];
                    if (itemsJewel.HasComponent(CId.Dissolvable) &&
                        itemsJewel.HasComponent(CId.ItemColor))
                        _lowPriorityHitableIndices.Add(i2);
                }
            }
        }

        /// <summary>
        /// Scans the droppable's column from the next row to the last one. Destructible blockers
        /// become primary targets, and other hitpoint items that cannot explode become
        /// low-priority; an index already in the matching list is not added again.
        /// </summary>
        private void CollectIndicesForDroppable(int droppableIndex)
        {
            int col = board.GetGridX(droppableIndex);
            int row = board.GetGridY(droppableIndex);

            for (int j = row + 1; j < board.height; j++)
            {
                var i2 = board.GetIndex(col, j);
                var underDroppable = board.GetItemAt(LayerId.Items, i2);

                if (itemHelper.IsDestructableBlocker(i2) && !_hitableIndices.Contains(i2))
                    _hitableIndices.Add(i2);
                else if (underDroppable != null && underDroppable.HasComponent(CId.Hitpoints)
                         && !_lowPriorityHitableIndices.Contains(i2) &&
                         !underDroppable.HasComponent(CId.CanExploding))
                    _lowPriorityHitableIndices.Add(i2);
            }
        }

        private void HitItems(int hitCount)
        {
            // Each fallback stage appends after the earlier entries, so the final cut drops
            // fallbacks before primary targets, and this shuffle makes the kept primary subset
            // random. Example: hit count 5, two primary and four low-priority cells gives six
            // entries, cut to both primaries plus three shuffled fallbacks.
            _hitableIndices.Shuffle();

            // get items from low priority list
            if (_hitableIndices.Count < hitCount)
            {
                _lowPriorityHitableIndices.Shuffle();
                _hitableIndices.AddRange(_lowPriorityHitableIndices);
            }

            // get random items
            if (_hitableIndices.Count < hitCount)
            {
                var ownIndices = CollectIndicesForColor();
                ownIndices.Shuffle();
                _hitableIndices.AddRange(ownIndices);
            }

            // get random items with hitpoints
            // This fills down to the hit count.  This could lead to destroying Items that are not needed.
            if (_hitableIndices.Count < hitCount)
            {
                var otherValidIndices = new List<int>();
                for (int i = 0; i < board.count; i++)
                {
                    var item = board.GetItemAt(LayerId.Items, i);
                    // This last stage skips indices already chosen and only considers items that
                    // have hitpoints.
                    if (item != null && item.HasComponent (CId.Hitpoints) && !_hitableIndices.Contains (i)) {
                            otherValidIndices.Add(i);
                        }
                }
                otherValidIndices.Shuffle ();
                _hitableIndices.AddRange (otherValidIndices);
            }

            // throw away leftover indices
            if (_hitableIndices.Count > hitCount)
            {
                _hitableIndices.RemoveRange(hitCount, _hitableIndices.Count - hitCount);
            }

            // Sorting fixes the launch order, because PlayAnimation staggers each rocket by its
            // position in this list.
            _hitableIndices.Sort();

            for (int i = 0; i < _hitableIndices.Count; i++)
            {
                int index = _hitableIndices[i];
                hitAllLayers.Dispatch(index, false);
                PlayAnimation(index, i);
            }
            
            //Deal boss damage based on existing item amount
            ISkill skill = skillDic.getSkillByID(companion.skillID);
            // The boss signal receives the final cut list, so its damage is tied to the cells
            // actually hit.
            hitBoss.Dispatch(_hitableIndices, skill.bossDamage, true);
        }

        /// <summary>
        /// Used for targets already marked Activated: it moves their existing Activated event to
        /// the rocket's arrival time instead of adding a Hit event. Nothing happens without
        /// ItemEvents or without such an event.
        /// </summary>
        private void DelayActivate(Entitas.Entity item, float delayTime) {
			ItemEvents itemEvents = item.GetComponent<ItemEvents> (CId.ItemEvents);
			if (itemEvents != null) {
				ItemEvents.Event ev = itemEvents.GetEventByID(ItemEventId.Activated);
				if (ev != null)
					ev.delay = delayTime;
			}
		}

        /// <summary>
        /// The count argument sets the timing. Position 0 appears at 0.5 s and its target reacts at
        /// 2.1 s; position 3 appears at 0.98 s (0.5 + 3 × 0.16) and its target reacts at 2.58 s.
        /// </summary>
        private void PlayAnimation(int targetIndex, int count)
        {
            Vector3 targetPosition = board.GetScreenPos(targetIndex);

            // Entity that will play the animation
            var activateSakuraItem = companion.item;

			// Animate the Rocket
            ItemEvents itemEvents = activateSakuraItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event ev = new ItemEvents.Event {id = ItemEventId.Appear}; 
			ev.delay = 0.5f + count * 0.16f;
			ev.options.Add ("targetPosition", targetPosition);
			ev.options.Add ("type", ProjectileType.Rocket);
			// The board index itself is passed as the depth value for sorting.
			ev.options.Add ("targetDepth", targetIndex); // For Z sorting
            itemEvents.events.Add(ev);

            Entitas.Entity targetItem = board.GetItemAt(LayerId.Items, targetIndex);
			float delay = 0.5f + count * 0.16f + 1.6f;

			if (targetItem.HasComponent (CId.Activated)) {
				DelayActivate (targetItem, delay);
			} else {
				itemEvents = targetItem.EnsureComponent<ItemEvents> (CId.ItemEvents);
				ev = new ItemEvents.Event{ id = ItemEventId.Hit }; 
				ev.delay = delay;
				itemEvents.events.Add (ev);
			}
        }

        /// <summary>
        /// When the skill needs a selection (selection &gt; 0), the cell must hold a colored
        /// non-climbing item and no swap blocker. Otherwise, any cell that is not blocking or glued
        /// is accepted.
        /// </summary>
        protected virtual bool CanPlaceSpecial(int index)
		{
			int skillId = companion.skillID;
			var skill = skillDic.getSkillByID(skillId);
			if (skill.selection > 0)
			{
				var items = board.GetItemsAt(index);
				bool containsSwapBlocker = false;
				bool containsColoredItem = false;
				foreach (var item in items)
				{
					containsSwapBlocker = containsSwapBlocker || (item.HasComponent(CId.SwapBlocking));
					containsColoredItem = containsColoredItem || (item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing));
				}
				if (containsSwapBlocker)
					return false;
				return containsColoredItem;
			}

			if (itemHelper.IsBlockingOrGlue(index))
				return false;

			return true;
		}
    }
}
