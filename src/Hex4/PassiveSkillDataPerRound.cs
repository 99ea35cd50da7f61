/*
 * Applies a shared list of passive skill buff IDs to round, board, score, companion charge, free
 * boost and boss objective state. Each public method walks passiveSkillID in order, looks each ID
 * up through buffDic, switches on the buff type and acts only on the types it handles, skipping
 * the rest. Callers fill passiveSkillID before calling these methods, and Clear empties it
 * together with bonusItem. Most buff values are read as percentages out of 100, so a param of 25
 * means a quarter.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    /// <summary>
    /// 每轮上限的被动技能数据（因为上限技能的作用是每round一次，且每round都要检测下一轮的item。
    /// 遵照单一职责原则，将这部分逻辑与其他检测部分单独分开）
    /// </summary>
    public class PassiveSkillDataPerRound : IPassiveSkillDataPerRound
    {
        /// <summary>
        /// Percentage divisor for ADD_SCORE. The product is formed before dividing in integer math,
        /// so 7 points with a param_1 of 30 gives 7 * 30 / 100 = 2.
        /// </summary>
        private const int BASE = 100; 
        /// <summary>
        /// Buff IDs that every method below loops over. An ID listed twice is applied twice.
        /// </summary>
        private List<int> _passiveSkillID = new List<int>();
        public List<int> passiveSkillID { get { return _passiveSkillID; }}
        public Custem_Level_Item bonusItem { get; set; }
        public bool isGoldBonus { get; set; }
        public bool firstLuckyBonus { get; set; }
        [Inject] public IBuffDic buffDic { get; set; }
        public IBoard _board { get; set; }
        public InitItemSignal _initItemSignal { get; set; }
        public UpdateGameUISignal _updateGameUi { get; set; }
        public IRound _round { get; set; }
        
        
        [Inject] public IUser user { get; set; }
        
        // 其他自己会用到的模型
        [Inject] public IGameConfig gameConfig { get; set; }
        [Inject] public ILevelList levelList { get; set; }
        [Inject] public ICustomLevelDic customLevelDic { get; set; } 
        [Inject] public ISkillDic skillDic { get; set; }
        public ICompanion _companion { get; set; }
        public IObjectives _objective { get; set; }
        public IBoss _boss { get; set; }


        /// <summary>
        /// 清理数据（其实每轮只有这两个数据会发生改变）
        /// </summary>
        public void Clear()
        {
            // Only these two are reset. isGoldBonus, firstLuckyBonus and the model references keep
            // their values.
            bonusItem = null;
            passiveSkillID.Clear();
        }
        /// <summary>
        /// 初始化回合级的被动技能数据
        /// 每回合更新一次
        /// </summary>
        /// <param name="round"></param>
        public void InitRound(IRound round)
        {
            // Every ADD_MOVE buff adds its own amount, so two buffs of 3 raise maxMoves by 6.
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                switch ((BuffTypeID) buff.buff_type)
                {
                   //增加一定的行动次数
                    case BuffTypeID.ADD_MOVE:
                        AddMoves(round, buff);
                        break;
                }
            }
        }


        /// <summary>
        /// 增加一定的行动次数
        /// </summary>
        /// <param name="round"></param>
        /// <param name="buff"></param>
        private void AddMoves(IRound round, IBuff buff)
        {
            // Non-positive values are skipped, so this path can only raise the limit: maxMoves 20
            // with param_1 5 becomes 25.
            if (buff.param_1 > 0)
            {
                round.maxMoves = round.maxMoves + buff.param_1;
            }
        }

        /// <summary>
        /// 初始化棋盘被动技能数据
        /// 每round更新一次
        /// </summary>
        /// <param name="board"></param>
        /// <param name="initItem"></param>
        public void InitBaord(IBoard board, InitItemSignal initItem)
        {
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                switch ((BuffTypeID) buff.buff_type)
                {
                    //随机将炸弹或火箭或电弹放在棋盘上
                    case BuffTypeID.INIT_BOMB:
                        InitBomb(board, initItem, buff);
                        break;
                }
            }
        }
        
        /// <summary>
        /// 随机将炸弹或火箭或电弹放在棋盘上
        /// </summary>
        /// <param name="board"></param>
        /// <param name="initItem"></param>
        /// <param name="buff"></param>
        private void InitBomb(IBoard board, InitItemSignal initItem, IBuff buff)
        {
            // Asks for one random entity on the Items layer. The loop handles whatever the map
            // holds, and an empty map places nothing.
            var itemList = board.FindRandomItemWithComponent(LayerId.Items, 1);
            foreach (var pointIndex in itemList.Keys)
            {
                // param_3 carries the item type name. initFromLevelData marks the replacement as
                // if it came from level data.
                var itemTypeName = buff.param_3;
                var item = itemList[pointIndex];
                initItem.Dispatch(item, itemTypeName, pointIndex, new InitItemOptionsVO(){initFromLevelData = true});
            }
        }
        
        
        /// <summary>
        /// 增加扫除获得的分数
        /// </summary>
        /// <param name="score"></param>
        public void AddScore(IScore score)
        {
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                int addNum;
                switch ((BuffTypeID) buff.buff_type)
                {
                    case BuffTypeID.ADD_SCORE:
                        if (score.amount > 0)
                        {
                            // addNum is read from score.amount after earlier ADD_SCORE buffs have
                            // raised it, so bonuses compound: 100 with two 50 percent buffs
                            // becomes 150, then 225.
                            addNum = score.amount;
                            score.amount = score.amount + addNum * buff.param_1 / BASE;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 增加每次扫除获得的分数
        /// </summary>
        /// <param name="oldValue"></param>
        /// <returns></returns>
        public int GetRTScore(int oldValue)
        {
            int newValue = oldValue;
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                switch ((BuffTypeID) buff.buff_type)
                {
                    case BuffTypeID.ADD_SCORE:
                        if (oldValue > 0)
                        {
                            // Each bonus is taken from oldValue, not the running total, so bonuses
                            // add up: 100 with two 50 percent buffs gives 200. Zero or negative
                            // input is returned unchanged.
                            newValue = newValue + oldValue * buff.param_1 / BASE;
                        }
                        break;
                }
            }

            return newValue;
        }
        /// 初始化绝杀充能
        public void InitCharge(ICompanion companion)
        {
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                int paramNum = 0;
                switch ((BuffTypeID) buff.buff_type)
                {
                    case BuffTypeID.INIT_SKILL_CHARGE:
                        paramNum = buff.param_1;
                        //每round初始化时，如果companion尚未充满，则按相应百分比充能。
                        if (paramNum > 0 && companion.state != CompanionState.Ready)
                        {
                            // The charge is a share of the full meter: requiredCharge 200 with
                            // param_1 25 gives 50.
                            float chargeNum = companion.requiredCharge * paramNum / 100.0f;
                            // Companions already Ready are skipped, so a full meter is left as it
                            // is. Others are put into Charging before the charge is added.
                            companion.state = CompanionState.Charging;
                            companion.Charge(chargeNum);
                        }
                        break;
                    // Its start charge works like INIT_SKILL_CHARGE on param_1. The same buff's
                    // param_2 is read by AddCharge for the per-charge bonus.
                    case BuffTypeID.INIT_ADD_SKILL_CHARGE:
                        paramNum = buff.param_1;
                        if (paramNum > 0 && companion.state != CompanionState.Ready)
                        {
                            float chargeNum = companion.requiredCharge * paramNum / 100.0f;
                            companion.state = CompanionState.Charging;
                            companion.Charge(chargeNum);
                        }
                        break;
                }
            }
        }
        
        
        /// <summary>
        /// 增加绝杀充能
        /// </summary>
        /// <param name="companion"></param>
        /// <param name="chargeNum"></param>
        public void AddCharge(ICompanion companion, float chargeNum)
        {
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                int paramNum = 0;
                switch ((BuffTypeID) buff.buff_type)
                {
                    case BuffTypeID.ADD_SKILL_CHARGE:
                        paramNum = buff.param_1;
                        if (paramNum > 0)
                        {
                            // Only the bonus is added here, as Charge adds the charge itself; each
                            // buff's bonus is taken from the same charge: 10 with two 50 percent
                            // buffs adds 5 and 5.
                            companion.currentCharge = companion.currentCharge + chargeNum * paramNum / 100.0f;
                        }
                        break;
                    case BuffTypeID.INIT_ADD_SKILL_CHARGE:
                        // Unlike InitCharge, this buff type reads param_2 here, so one buff can
                        // give both a start charge and an ongoing bonus.
                        paramNum = buff.param_2;
                        if (paramNum > 0)
                        {
                            companion.currentCharge = companion.currentCharge + chargeNum * paramNum / 100.0f;
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// 更新技能连击数据
        /// </summary>
        public void UpdateBoost()
        {
            //重置所有技能的数据
            foreach (BoostData itemData in user.boosts.Values)
            {
                // Resets every boost first, so only buffs in the current list grant free uses.
                itemData.freeAmount = 0;
            }
            //调用技能的使用次数
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                switch ((BuffTypeID) buff.buff_type)
                {
                    case BuffTypeID.FREE_BOOST:
                        FreeBoost(user, buff);
                        break;
                }
            }
        }

        /// <summary>
        /// 更新技能
        /// </summary>
        /// <param name="user"></param>
        /// <param name="buff"></param>
        private void FreeBoost(IUser user, IBuff buff)
        {
            // An empty param_3 grants no free boost.
            if (!string.IsNullOrEmpty(buff.param_3))
            {
                ISkill skill = null;
                int currRound = levelList.currentLevelIndex;
                ICustomLevel level = customLevelDic.GetItemByLevel(currRound);
                List<Custem_Level_Item> itemList = level.stageItem;
                Custem_Level_Item currLevelItem = null;
                // param_3 lists 1-based positions in the level's stageItem, split on '|'. "2|4"
                // picks stageItem[1] and stageItem[3]. The loop stops at whichever of the two
                // lists is shorter.
                string[] itemListString = buff.param_3.Trim().Split('|');
                for (int i = 0; i < itemListString.Length && i < itemList.Count; i++)
                {
                    // int.Parse throws FormatException on a non-numeric entry. A position of 0, or
                    // one past the list, throws ArgumentOutOfRangeException on the next line.
                    int itemId = int.Parse(itemListString[i]);
                    currLevelItem = itemList[itemId -1];
                    skill = skillDic.getSkillByID(currLevelItem.item_id);
                    // The value is set to 1, not incremented, so two entries that map to the same
                    // boost type still give one free use.
                    user.boosts[(BoostType)skill.skill_type].freeAmount = 1;
                }
            }
        }
        


        /// <summary>
        /// 开局时更新boss的各种信息
        /// </summary>
        /// <param name="board"></param>
        /// <param name="boss"></param>
        /// <param name="objectives"></param>
        public void UpdateBossAtStart(IBoard board, IBoss boss, IObjectives objectives)
        {
            // Only BOSS_DAMAGE_AT_START acts here. Other buff types fall to default and change
            // nothing.
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                switch ((BuffTypeID) buff.buff_type)
                {
                    case BuffTypeID.BOSS_DAMAGE_AT_START:
                        BossDamageAtStart(objectives, buff);
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// 更新boss的各种信息
        /// </summary>
        /// <param name="objectives"></param>
        /// <param name="damage"></param>
        public void UpdateBoss(IObjectives objectives, int damage)
        {
            for (int i = 0; i < passiveSkillID.Count; i++)
            {
                int id = passiveSkillID[i];
                var buff = buffDic.getBuffById(id);
                switch ((BuffTypeID) buff.buff_type)
                {
                    // Each ADD_BOSS_HURT buff adds its own bonus and its own hit count for the
                    // same damage.
                    case BuffTypeID.ADD_BOSS_HURT:
                        AddBossHurt(objectives, damage, buff);
                        break;
                }
            }
        }
        
        
        /// <summary>
        /// 开局使boss眩晕
        /// </summary>
        /// <param name="board"></param>
        /// <param name="boss"></param>
        /// <param name="buff"></param>
        private void BossStunnedAtStart(IBoard board, IBoss boss, IBuff buff)
        {
            
            // The BossPivot item is passed on as the delay source for the queued event. If there
            // is no such item or no current boss, nothing changes.
            Entity delayItem = board.FindFirstItemWithComponent(LayerId.Items, CId.BossPivot);
            if (delayItem != null && boss.currentBoss != null)
            {
                var hpEvent = AddItemEventDamage(boss,boss.currentBoss, delayItem, 0, 0);
                boss.isStunned = true;
                // STUNNED_NUM is read from param_2 and stored in the options of the event just
                // queued on the boss entity.
                hpEvent.options["STUNNED_NUM"] = buff.param_2;
            }          
        }
        
        /// <summary>
        /// Makes sure the entity has an ItemEvents component and queues a HitpointsChanged event
        /// flagged as stunned, timed after delayItem. It returns the event so callers can add more
        /// options, and it also sets boss.isStunned.
        /// </summary>
        private ItemEvents.Event AddItemEventDamage(IBoss boss, Entity item, Entity delayItem, int hitpoints, int hitpointsStart)
        {
            boss.isStunned = true;
            
            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents); // 确保持有该组件
            var options = new ItemEvents.Event();
            options.id = ItemEventId.HitpointsChanged;
            options.options["hitpointsStart"] = hitpointsStart;
            options.options["hitpoints"] = hitpoints;
            options.options["stunned"] = true;
            options.AddBaseDelay(delayItem);
            itemEvents.events.Add(options);
            return options;
            
        }
        
        /// <summary>
        /// 开局对boss造成伤害
        /// </summary>
        /// <param name="objectives"></param>
        /// <param name="buff"></param>
        private void BossDamageAtStart(IObjectives objectives, IBuff buff)
        {
            ILevel level = levelList.level;

            // Levels without a boss name, or whose name has no BossData in the config, get no
            // start damage.
            if (!string.IsNullOrEmpty(level.bossName))
            {
                BossData bossInfo = gameConfig.GetBoss(level.bossName);
                if (bossInfo != null)
                {
                    // Damage is only added when Boss is among the level's winning condition types.
                    List<ItemTypeId> levelBossConditionTypeId = new List<ItemTypeId>(level.typeWinningConditions.Keys);
                        foreach (var typeId in levelBossConditionTypeId)
                        {
                            if (typeId == ItemTypeId.Boss)
                            {
                                int bosshp = bossInfo.hitpoints;
                                // The result is truncated: hitpoints 1000 with param_2 15 gives
                                // 150, and hitpoints 99 with param_2 10 gives 9.
                                int damage = (bosshp * buff.param_2) / 100;
                                objectives.AddType(ItemTypeId.Boss, damage);
                                // The start damage counts as one boss hit.
                                objectives.AddType(ItemTypeId.BossHit, 1);
                            }
                        }
                    }
            }
        
        }


        /// <summary>
        /// 伤害增加
        /// </summary>
        /// <param name="objectives"></param>
        /// <param name="damage"></param>
        /// <param name="buff"></param>
        private void AddBossHurt(IObjectives objectives, int damage, IBuff buff)
        {
            float newDamage = (float)damage;
            // The bonus is kept as a float, so 37 damage with param_1 20 adds 7.4, on top of one
            // more hit counted on the next line.
            objectives.AddTypeFloat(ItemTypeId.Boss, buff.param_1 * newDamage / 100.0f);
            objectives.AddType(ItemTypeId.BossHit, 1);

        }


    }
}
