/*
 * Applies a pending BossDamage amount to the current boss, if there is one, and removes the
 * request either way. The boss gets a Hit event and a ToBeScored with the amount, and the Boss and
 * BossHit objective counts go up. Remaining hitpoints come from the level's boss condition plus
 * the round's extra condition, minus the Boss objective count. A HitpointsChanged event reports
 * the values before and after. At zero or below, every board item with HittableBoss becomes a
 * DeadBoss, and a destruction sound is scheduled.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4 {
	public class ResolveBossDamageSystem : Hex4System {
		protected override int[] GetTypeIds() {
			return new int[] { CId.BossDamage };
		}

		[Inject] public IBoard board { get; set; }
		[Inject] public IBoss boss { get; set; }
		[Inject] public IObjectives objectives { get; set; }
		[Inject] public ILevel level { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public IPassiveSkillDataPerRound_Game passiveSkillDatePerRound { get; set; }
		[Inject] public IPassiveSkillDataPerRound passiveSkillData { get; set; }

		protected override void Process(Entity item) {
			int amount = item.GetComponent<BossDamage>(CId.BossDamage).amount;
			if (boss.currentBoss != null) {
				AddItemEventExplosion(boss.currentBoss, item, Vector3.zero);

				ToBeScored toBeScored = boss.currentBoss.AddComponent<ToBeScored>(CId.ToBeScored);
				toBeScored.amount = amount;

				int winningConditions;
				int currentCondition;
				int extraCondition;
				int hitpoints;
				int hitpointsStart;

				// TryGetValue leaves winningConditions at 0 when the level has no boss condition.
				level.typeWinningConditions.TryGetValue(ItemTypeId.Boss, out winningConditions);
				extraCondition = round.GetExtraWinningCondition(ItemTypeId.Boss);
				winningConditions += extraCondition;
				currentCondition = objectives.GetTypeCount(ItemTypeId.Boss);
				// Example: condition 10 plus extra 2 gives 12. With a count of 5 before the hit,
				// start hitpoints are 7. With amount 3 the count becomes 8, so hitpoints become 4.
				hitpointsStart = winningConditions - currentCondition;
				objectives.AddType(ItemTypeId.Boss, amount);
				objectives.AddType(ItemTypeId.BossHit, 1);
				passiveSkillData.UpdateBoss(objectives, amount);
				hitpoints = winningConditions - objectives.GetTypeCount(ItemTypeId.Boss);

				ItemEvents.Event bossItemEvent = AddItemEventDamage(boss.currentBoss, item, hitpoints, hitpointsStart);
				// The passive skill data receives the event just queued, together with the boss,
				// the objectives and the amount.
				passiveSkillDatePerRound.UpdateBoss(boss, bossItemEvent, objectives, amount);
				
				// Hitpoints go below zero when the damage exceeds what is left; any value at or
				// below zero ends the boss.
				if (hitpoints <= 0) {
					CleanUpBoss(item, boss.currentBoss);
				}

			}
			item.RemoveComponent(CId.BossDamage);
		}

		private ItemEvents.Event AddItemEventDamage(Entity item, Entity delayItem, int hitpoints, int hitpointsStart) {
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event damageEvt = new ItemEvents.Event {id = ItemEventId.HitpointsChanged};
			damageEvt.options["hitpointsStart"] = hitpointsStart;
			damageEvt.options["hitpoints"] = hitpoints;
			damageEvt.options["stunned"] = boss.isStunned;
			// The delay is taken from the entity that carries the damage, passed as delayItem, not
			// from the boss.
			damageEvt.AddBaseDelay(delayItem);
			itemEvents.events.Add(damageEvt);

			return damageEvt;
		}

		private void AddItemEventExplosion(Entity item, Entity delayItem, Vector3 offset) {
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event explosionEvent = new ItemEvents.Event {id = ItemEventId.Hit};
			explosionEvent.options["offset"] = offset;
			explosionEvent.AddBaseDelay(delayItem);
			itemEvents.events.Add(explosionEvent);
		}

		private void CleanUpBoss(Entity item, Entity bossPivot) {
			// Clearing currentBoss first means any later BossDamage requests fall through the null
			// check in Process and are simply removed.
			boss.currentBoss = null;

			PlaySound sound = bossPivot.EnsureComponent<PlaySound>(CId.PlaySound);
			sound.audioId = AudioId.BossDestroyed;
			if (item.HasComponent(CId.ItemEventsBaseDelay)) {
				sound.delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}
			// The sound plays 1.2 after the damage entity's base delay, or after 1.2 alone when
			// there is none.
			sound.delay += 1.2f;

			IEnumerable<Entity> bossItems = board.FindItemsWithComponent(LayerId.Items, CId.HittableBoss);
			foreach (Entity boardItem in bossItems) {
				// Boss components are stripped from every boss cell and DeadBoss is added.
				// RemoveDeadBossSystem then replaces those cells with empty items.
				boardItem.RemoveComponent(CId.HittableBoss);
				boardItem.RemoveComponent(CId.Boss);
				boardItem.RemoveComponent(CId.BossPivot);
				boardItem.EnsureComponent(CId.DeadBoss);
			}
		}
	}
}
