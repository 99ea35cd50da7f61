/*
 * Turns an entity carrying CreatingSuperGem into a special gem chosen by how many gems were
 * merged, places it on the items layer at the recorded index and queues an Appear event.
 */
using Entitas;
using UnityEngine;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class CreateSuperGemsSystem : Hex4System
    {
        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[] { CId.CreatingSuperGem };
        }

        protected override void Process(Entity item)
        {
            // RemoveComponent returns the removed data, so the count and index are read from it
            // after it has left the entity.
            var mergeGemData = item.RemoveComponent<CreatingSuperGem>(CId.CreatingSuperGem);
            var count = mergeGemData.count;
            var index = mergeGemData.index;

            // The first threshold met, in the order rainbow, bomb, bullet, wins; with lengths 6, 5
            // and 4, a count of 5 misses rainbow and yields a bomb. A count under every length
            // runs no Init, yet the entity is still placed and gets Appear.
            if (count >= round.GetSpecialLength(ItemTypeId.Rainbow))
            {
                itemFactory.InitRainbow(item, index);
                roundStats.rainbowsCreated += 1;
                audioService.Play(AudioId.CreateRainbow, true);
            }
            else if (count >= round.GetSpecialLength(ItemTypeId.Bomb))
            {
                itemFactory.InitBomb(item, index);
                roundStats.bombsCreated += 1;
                audioService.Play(AudioId.CreateBomb, true);
            }
            else if (count >= round.GetSpecialLength(ItemTypeId.Bullet))
            {
                itemFactory.InitBullet(item, index);
                roundStats.bulletsCreated += 1;
                audioService.Play(AudioId.CreateBullet, true);
            }

            board.SetItemAt(LayerId.Items, item, index);

            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Appear
            };
            itemEvents.events.Add(itemEvent);
        }
    }
}
