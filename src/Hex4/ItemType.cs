/*
 * Component giving an item's type as an ItemTypeId.
 */
using Entitas;
namespace Alsanor.Hex4
{
	public class ItemType : Hex4Component
	{
		public ItemType() : base() {}
		
		public ItemTypeId id {get; set;}
	}
}
