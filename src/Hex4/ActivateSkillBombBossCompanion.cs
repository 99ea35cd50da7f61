/*
 * Places a configured number of bombs, each of a randomly chosen type, on eligible tiles, and
 * prefers tiles next to a boss. InitSpecial reads the count from param_1 and the bomb types from
 * param_3 of the companion's skill data. A tile is a candidate when its coloured item sits over a
 * Special-typed Covers item and it has no typed Fields item. With a boss, boss neighbours are
 * taken first and the rest are drawn at random. Without a boss, all are drawn at random.
 * AddFlyAnimation swaps in the bombs.
 */
using Entitas;
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class ActivateSkillBombBossCompanion : SkillPlaceSpecialCompanion
    {
        protected override void AddSpecial(int index)
        {
            // The arguments passed here are not read by InitSpecial, which picks its own tiles.
            InitSpecial(null, 0);
            skillType = CompanionTypeId.S_BombBoss;
        }
        protected override void InitSpecial(Entity entity, int index)
        {

            ISkill skillData = skillDic.getSkillByID(companion.skillID);
            var count = skillData.param_1; //放置炸弹的数量
            // param_3 holds bomb type names separated by '|'. Whitespace around the whole string
            // is trimmed before splitting.
            string[] bomb_str = skillData.param_3.Trim().Split('|');//随机几种炸弹的类型

            var normalItems = board.FindItemsWithComponent(LayerId.Items, CId.ItemColor);

            List<int> normal_list = new List<int>();

            foreach (var e in normalItems) {
                var boardPos = e.GetComponent<BoardPosition>(CId.BoardPosition);
                if (boardPos != null) {
                    ItemType typeCheckInfo_1 = null;
                    ItemType typeCheckInfo_2 = null;

                    var specialItem = board.GetItemAt(LayerId.Covers, boardPos.index);
                    if (specialItem != null) {
                        typeCheckInfo_1 = specialItem.GetComponent<ItemType>(CId.ItemType);
                    }
                    var specialItem_2 = board.GetItemAt(LayerId.Fields, boardPos.index);
                    if (specialItem_2 != null)
                    {
                        typeCheckInfo_2 = specialItem_2.GetComponent<ItemType>(CId.ItemType);
                    }
                    // The tile qualifies only if its Covers item is of type Special and its Fields
                    // layer holds no item with an ItemType.
                    if (typeCheckInfo_1 != null && typeCheckInfo_1.id == ItemTypeId.Special && typeCheckInfo_2 == null) {
                        normal_list.Add(boardPos.index);
                    }
                }
            }

            int randomIndex = 0;

            if (level.hasBoss)
            {
                List<int> boss_list = new List<int>();
                var bossItems = board.FindItemsWithComponent(LayerId.Items, CId.HittableBoss);
                var enough = false;

                foreach (var e in bossItems)
                {
                    var boardPos = e.GetComponent<BoardPosition>(CId.BoardPosition);
                    if (boardPos != null)
                    {
                        IList<int> indices = board.GetNeighborIndices(boardPos.index);
                        for (int i = 0; i < indices.Count; i++)
                        {
                            // Tiles that are not candidates or are already chosen are skipped.
                            // Removing a chosen tile from normal_list keeps the random fill below
                            // from picking it again.
                            if (normal_list.Contains(indices[i]) == false || boss_list.Contains(indices[i])) {
                                continue;
                            }
                            boss_list.Add(indices[i]);
                            normal_list.Remove(indices[i]);
                            // Stops as soon as count tiles are chosen. With count 3 and a boss
                            // that has 5 candidate neighbours, only the first 3 in neighbour order
                            // are used.
                            if (boss_list.Count >= count) {
                                enough = true;
                                break;
                            }
                        }
                        if (enough) {
                            break;
                        }
                    }
                }
                // If boss neighbours supplied fewer than count tiles, the rest are drawn at random
                // from the remaining candidates until count is reached or none are left.
                if (boss_list.Count < count) {
                    while (normal_list.Count > 0) {
                        randomIndex = Random.Range(0, normal_list.Count);
                        var target = normal_list[randomIndex];
                        boss_list.Add(target);
                        normal_list.Remove(target);
                        if (boss_list.Count >= count) {
                            break;
                        }
                    }
                }
                AddFlyAnimation(boss_list, bomb_str);
            }
            else {
                List<int> index_1 = new List<int>();
                // Draws without replacement. With fewer candidates than count, every candidate
                // gets a bomb. Because the limit is checked after adding, a count of 0 still
                // places one bomb when a candidate exists.
                while (normal_list.Count > 0)
                {
                    randomIndex = Random.Range(0, normal_list.Count);
                    var target = normal_list[randomIndex];
                    index_1.Add(target);
                    normal_list.Remove(target);
                    if (index_1.Count >= count)
                    {
                        break;
                    }
                }
                AddFlyAnimation(index_1, bomb_str);
            }
        }

        /// <summary>
        /// For each chosen index, removes the item there and initialises a new bomb of a random
        /// type that starts at GetMoveStartIndex. The bomb moves to the index with a delay based on
        /// its position i in the list and is marked Activated.
        /// </summary>
        private void AddFlyAnimation(List<int> flyIndex,string[] bomb_str)
        {
            int index = 0;
            for (int i = 0; i < flyIndex.Count; i++)
            {
                index = flyIndex[i];
                var newItem = RemoveItem(index);
                initItem.Dispatch(newItem, GetRandomBomb(bomb_str), GetMoveStartIndex(), new InitItemOptionsVO() { initFromLevelData = false });
                AddMoveAnimation(newItem, index, GetMoveDelay(i));

                newItem.EnsureComponent<Activated>(CId.Activated);
            }
        }

        /// <summary>
        /// Picks uniformly from the split names. Random.Range with int arguments excludes the upper
        /// bound, so every entry can be chosen.
        /// </summary>
        private string GetRandomBomb(string[] bombs)
        {
            int index = Random.Range(0, bombs.Length);
            return bombs[index];
        }

        /// <summary>
        /// Enters RenderBoostAnimation directly instead of dispatching enterHandleItems.
        /// </summary>
        protected override void EnterHandleItemsPhase()
        {
            phases.Enter(PhaseType.RenderBoostAnimation);
        }
    }

}
