/*
 * Applies one hit to the boss. The given indices are scanned in order, and at the first
 * Items-layer item that is a hittable boss a BossDamage of the injected amount is added. A random
 * hit sound is also set, delayed by the item's base event delay when it has one, and the stun flag
 * is ORed into the boss state.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Hex4 {
	public class HitBoss : Command {
		public HitBoss() {}
        private static AudioId[] _bossHitAudio = new AudioId[] {
            AudioId.BossHit1,
            AudioId.BossHit2,
            AudioId.BossHit3
        };

        [Inject]
		public IList<int> indices { get; set; }
		[Inject]
		public int damage { get; set; }
        [Inject]
        public bool stun { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public IBoss boss { get; set; }

		public override void Execute() {
            foreach (int index in indices) {
                Entity item = board.GetItemAt(LayerId.Items, index);
                if (item.HasComponent(CId.HittableBoss)) {
                    BossDamage bossDamage = item.AddComponent<BossDamage>(CId.BossDamage);
                    bossDamage.amount = damage;

                    PlaySound bossHitSound =
                        item.EnsureComponent<PlaySound>(CId.PlaySound);
                    // SeededRandom picks one of the three hit sounds.
                    bossHitSound.audioId = _bossHitAudio[SeededRandom.NextInt(_bossHitAudio.Length)];
                    if (item.HasComponent(CId.ItemEventsBaseDelay)) {
                        bossHitSound.delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
                    }

                    // ORing keeps an existing stun in place; a hit without stun cannot clear it.
                    boss.isStunned |= stun;
                    // Only the first matching cell is hit, so a boss that covers several of the
                    // indices takes the damage once.
                    break;
                }
            }
		}
	}
}
