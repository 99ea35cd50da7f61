using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Clears an entity (ResetItemSignal). The item factory resets every entity before it sets it
	/// up again: the entity loses its components and its old view, which the new setup replaces.
	/// An item marked for removal (ToBeRemoved, from RemoveItemSystem in the cleaning-up phase)
	/// keeps only its view and destroy delay and is marked Recycle, so RecycleSystem takes its view
	/// away after that delay and returns the entity to the cache. Either way it leaves the hint.
	/// </summary>
	public class ResetItem : Command
	{
		[Inject]
		public Entity item { get; set; }

		[Inject]
		public IHint hint { get; set; }

		public override void Execute()
		{
			if (item == null)
			{
				return;
			}
			if (hint.hintedItems.Contains(item))
			{
				hint.hintedItems.Remove(item);
			}

			ViewComponent viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			if (item.HasComponent(CId.ToBeRemoved))
			{
				Delay delayDestroy = item.GetComponent<Delay>(CId.DelayDestroy);
				item.RemoveAllComponents();
				if (viewComponent != null)
				{
					item.AddComponent(CId.ViewComponent, viewComponent);
				}
				if (delayDestroy != null)
				{
					item.AddComponent(CId.DelayDestroy, delayDestroy);
				}
				item.AddComponent(CId.Recycle);
				return;
			}

			if (viewComponent != null && viewComponent.view != null)
			{
				viewComponent.view.Remove(0f);
			}
			item.RemoveAllComponents();
		}
	}
}
