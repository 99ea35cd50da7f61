/*
 * UGUI item setup: InitItems takes ID and icon lists with buffs and board, and onInitItem reports
 * an Entitas entity with an int.
 */
using System;
using Alsanor.Strange.Mediators;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    public interface IUIAnimation_UGUI : IMediatableView
    {
        event Action<Entitas.Entity,int> onInitItem;
        void InitItems(List<int> itemIDs, List<string> itemIcons, IBuffDic buffDic, IBoard board);
    }
}
