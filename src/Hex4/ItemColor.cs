/*
 * Component giving an item's ColorId; HitWheel counts items that have it.
 */
using Entitas;
namespace Alsanor.Hex4
{
	public class ItemColor : Hex4Component
	{
		public ItemColor() : base() {}
		
		public ColorId id { get; set; }
	}
}
