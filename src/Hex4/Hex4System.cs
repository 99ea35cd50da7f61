/*
 * Base system. After injection, Init fetches the entity collection for the ids from GetTypeIds.
 * Each Execute then calls Process once per entity in the array taken from that collection.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public abstract class Hex4System : IHex4System
	{
		private EntityCollection _items;
		
		protected Hex4System () {}

		[Inject]
		public IEntityCache repo { get; set; }

		[PostConstruct]
		public void Init()
		{
			var watchIndices = GetTypeIds();
			_items = repo.GetCollection(watchIndices);
		}

		public void Execute()
		{
			Entity[] items = _items.GetEntities();
			for (int i=0; i < items.Length; i++)
			{
				Process(items[i]);
			}
		}

		protected abstract int[] GetTypeIds();
		
		protected abstract void Process(Entity item);
		/// <summary>
		/// Phase reads this through IHex4System to decide when a phase has gone idle.
		/// </summary>
		public bool isEmpty { get { return _items.isEmpty; } }
	}
}
