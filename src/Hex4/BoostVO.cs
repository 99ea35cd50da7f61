/*
 * Plain data for one boost offer, copied field by field into BoostShopView entries.
 */
namespace Alsanor.Hex4
{
	public class BoostVO
	{
		public string name;

		public string description;

		public string info;

		public BoostType type;

		public string buyButtonText;

		public int iconIndex;

		public int price;
	}
}
