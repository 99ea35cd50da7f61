/*
 * Applies one hit of pending Damage to an entity with hitpoints. Hit scoring is dispatched first.
 * Hitpoints drop by one, never below zero, or go straight to zero when destroy is set, and the
 * amount lost is added to RegisterObjective. At zero, the item gets Charge and ToBeScored unless
 * PreventScoring is present, and a dissolvable item is also removed and dissolved. A
 * HitpointsChanged event records the values before and after.
 */
using System;
using Entitas;

namespace Alsanor.Hex4 {
	public class ResolveDamageSystem : Hex4System {
		
		[Inject] public ResetItemSignal resetItem { get; set; }
		
		[Inject] public ScoreItemHitsSignal scoreItemHits { get; set; }
		
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		
		[Inject] public DissolveItemSignal dissolveItem { get; set; }		
		
		[Inject] public IPassiveSkillDataPerRound_Game passiveSkillDataPer_Game { get; set; }

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.Hitpoints,
				CId.Damage
			};
		}

		protected override void Process(Entity item) {
			scoreItemHits.Dispatch(item);

			Hitpoints hp = item.GetComponent<Hitpoints>(CId.Hitpoints);
			int beforeHpAmount = hp.amount;
			Damage damage = item.GetComponent<Damage>(CId.Damage);
			// Example: 3 hp becomes 2 and registers 1; with destroy set it becomes 0 and registers
			// 3.
			hp.amount = damage.destroy ? 0 : Math.Max(0, hp.amount - 1);
			item.UpdateComponent(CId.Hitpoints);

			RegisterObjective registerOb = item.EnsureComponent<RegisterObjective>(CId.RegisterObjective);
			registerOb.amount += beforeHpAmount - hp.amount;
            
			if (hp.amount <= 0) {
				// spawnItem is the opposite of destroy, so a forced destruction removes the item
				// without spawning one.
				Remove(item, !damage.destroy);
			}

			AddItemEvent(item, hp, beforeHpAmount);

			item.PreventComponent(CId.Damage);
			passiveSkillDataPer_Game.UpdateItemComponent(item);
		}

		private void Remove(Entity item, bool spawnItem) {
			item.EnsureComponent(CId.Charge);
			if (!item.HasComponent(CId.PreventScoring)) {
				// Scoring is only requested here; ScoreItemSystem does the actual scoring.
				item.EnsureComponent<ToBeScored>(CId.ToBeScored);
			}
			if (item.HasComponent(CId.Dissolvable)) {
				removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options {
					removeView = false,
					spawnItem = spawnItem
				});
				dissolveItem.Dispatch(item);
			}
		}

		private void AddItemEvent(Entity item, Hitpoints hitpoints, int hitpointsStart) {
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event damageEvt = new ItemEvents.Event {id = ItemEventId.HitpointsChanged};
			damageEvt.options["hitpointsStart"] = hitpointsStart;
			damageEvt.options["hitpoints"] = hitpoints.amount;
			damageEvt.AddBaseDelay(item);
			itemEvents.events.Add(damageEvt);
		}
	}
}
