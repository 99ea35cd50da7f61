/*
 * Keeps two weighted buff tables and picks entries from them by a roll. Update stores the dice
 * table with each weight replaced by a running total. UpdateBonus keeps raw bonus weights and sums
 * four pool totals, which GetRandomBonusBuff uses as its roll range. Each loader clears only its
 * own list.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	public class DiceBuffDic:IUpdateable,IDiceBuffDic
	{
		public DiceBuffDic (){}

		private List<IDiceBuff> _diceBuffList = new List<IDiceBuff> ();
		public List<IDiceBuff> diceBuffList
		{
			get
			{
				return _diceBuffList;
			}
		}

		private List<IDiceBuff> _bonusBuffList = new List<IDiceBuff> ();
		public List<IDiceBuff> bonusBuffList
		{
			get
			{
				return _bonusBuffList;
			}
		}

		private int silver_percent;
		private int gold_percent;
		private int silver_all_percent;
		private int gold_all_percent;

		/// <summary>
		/// Expects the running totals written by Update: weights 30, 50, 20 become 30, 80, 100, so
		/// percent 55 returns the second entry. A roll past the last total falls back to the first
		/// entry.
		/// </summary>
		public IDiceBuff GetDiceBuff(int percent)
		{
			for(int i=0;i<diceBuffList.Count;i++)
			{
				IDiceBuff diceBuff=diceBuffList[i];
				if(diceBuff.percent>=percent)
				{
					return diceBuff;
				}
			}
			return diceBuffList[0];
		}

		/// <summary>
		/// bonusBuffList holds raw weights, not running totals, so they are summed during the walk
		/// to make a cumulative draw.
		/// </summary>
		public IDiceBuff GetBonusBuff(int percent)
		{
			int totalPercent=0;
			for(int i=0;i<bonusBuffList.Count;i++)
			{
				IDiceBuff diceBuff=bonusBuffList[i];
				totalPercent+=diceBuff.percent;
				if(totalPercent>=percent)
				{
					return diceBuff;
				}
			}
			return bonusBuffList[0];
		}

		// 获得随机的BonusBuff
		private const int GOLD_RARE = 3;			// 3来自 表buff_dice - rare_type （1.Silver  3.Gold)
		/// <summary>
		/// Gold draws only entries with rare_type of at least 3, silver those with at least 1.
		/// Without a boss, boss-only entries are skipped, and the pool total that excludes them is
		/// used as the range.
		/// </summary>
		public IDiceBuff GetRandomBonusBuff (bool is_gold, bool hasBoss)
		{
			int firstNum;  // 轮盘总数
			int rare = is_gold ? GOLD_RARE : (GOLD_RARE-2);  
			if (is_gold)
			{
				firstNum = !hasBoss ? gold_percent : gold_all_percent;
			}else{
				firstNum = !hasBoss ? silver_percent : silver_all_percent;
			}
			// Range excludes its upper bound, so the roll runs from 0 to total minus one, and the
			// strict test below gives each entry its weight. For example, gold weights 10 and 30
			// with roll 25 pass 10 and stop at 40 on the second entry.
			int percent = UnityEngine.Random.Range (0, firstNum);  // 确定 轮盘的指针位置  rare_type !=0
			int totalPercent = 0; // 轮盘遍历计算几率的遍历总数
			for (int i = 0; i < bonusBuffList.Count; i++) {
				IDiceBuff diceBuff = bonusBuffList [i];
				if (diceBuff.rare_type < rare) {
					continue;
				}
				if (!hasBoss && diceBuff.boss_only) {
					continue;
				}
				totalPercent += diceBuff.percent;
				if (percent < totalPercent) {
					return diceBuff;
				}
			}
			UnityEngine.Debug.LogWarning ("WRONG IN GetRandomBonusBuff");
			return bonusBuffList [0];
		}
		
		public void Update(JSONNode data)
        {
            diceBuffList.Clear();
            JSONArray contentArray=data.GetCollection("content");
			int allPercent = 0;
            foreach (JSONNode node in contentArray)
            {
				IDiceBuff diceBuff = new DiceBuff ();
                diceBuff.Update(node);
				// Each weight is overwritten with the running sum so that GetDiceBuff can compare
				// against it directly.
				allPercent += diceBuff.percent;
				diceBuff.percent=allPercent;
                diceBuffList.Add(diceBuff);
            }
		}

		public void UpdateBonus (JSONNode data)
		{
			bonusBuffList.Clear ();
			JSONArray contentArray = data.GetCollection ("content");
			silver_percent = gold_percent = 0;
			silver_all_percent = gold_all_percent = 0;
			foreach (JSONNode node in contentArray)
			{
				IDiceBuff diceBuff = new DiceBuff ();
				diceBuff.Update (node);
				// ----  记录各个等级的概率基数
				if (!diceBuff.boss_only) {
					silver_percent += diceBuff.percent;
				}
				silver_all_percent += diceBuff.percent;
				if (diceBuff.rare_type >= GOLD_RARE) {
					if (!diceBuff.boss_only) {
						gold_percent += diceBuff.percent;
					}
					gold_all_percent += diceBuff.percent;
				}
				bonusBuffList.Add (diceBuff);
			}
		}
	}
}
