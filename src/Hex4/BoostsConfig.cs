using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Prices after a lost round, from the "boosts" config: the climber continue price and the
	/// extra-moves packages, one per revive tier ("postGamePackages", and the same tiers at the
	/// discount price in "postGamePackagesDiscount"). Each package has "price", "moves" and
	/// "boosts" (BoostType names or numbers, one unit each).
	/// </summary>
	public class BoostsConfig : IBoostsConfig
	{
		private const string CLIMBER_CONTINUE_PRICE = "climberContinuePrice";
		private const string BOOSTS = "boosts";

		private readonly List<PostGamePackage> _packages = new List<PostGamePackage>();
		private readonly List<PostGamePackage> _discountPackages = new List<PostGamePackage>();

		public int climberContinuePrice { get; private set; }

		/// <summary>
		/// A tier past the last one gets the last package (the price stops rising there); a
		/// negative one the first. Null when the config has no packages.
		/// </summary>
		public PostGamePackage GetPackage(int index)
		{
			return Pick(_packages, index);
		}

		/// <summary>
		/// Falls back to the regular package of that tier when the config has no discount
		/// packages.
		/// </summary>
		public PostGamePackage GetDiscountPackage(int index)
		{
			return _discountPackages.Count > 0 ? Pick(_discountPackages, index) : GetPackage(index);
		}

		public void Update(JSONNode data)
		{
			climberContinuePrice = data.GetInt(CLIMBER_CONTINUE_PRICE, 0);
			ReadPackages(data.GetCollection(ConfigId.POST_GAME_PACKAGES, null), _packages);
			ReadPackages(data.GetCollection(ConfigId.POST_GAME_PACKAGES_DISCOUNT, null), _discountPackages);
		}

		private static void ReadPackages(JSONArray content, List<PostGamePackage> packages)
		{
			packages.Clear();
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				PostGamePackage package = new PostGamePackage();
				package.price = node.GetInt(ConfigId.PRICE, 0);
				package.moves = node.GetInt(ConfigId.MOVES, 0);
				package.boosts = ReadBoosts(node.GetCollection(BOOSTS, null));
				packages.Add(package);
			}
		}

		/// <summary>
		/// Unknown boost names are left out.
		/// </summary>
		private static List<BoostType> ReadBoosts(JSONArray content)
		{
			List<BoostType> boosts = new List<BoostType>();
			if (content == null)
			{
				return boosts;
			}
			foreach (JSONNode node in content)
			{
				BoostType type;
				string text = node.AsString();
				if (text != null && Enum.TryParse<BoostType>(text, true, out type))
				{
					boosts.Add(type);
				}
			}
			return boosts;
		}

		private static PostGamePackage Pick(List<PostGamePackage> packages, int index)
		{
			if (packages.Count == 0)
			{
				return null;
			}
			return packages[Math.Max(0, Math.Min(index, packages.Count - 1))];
		}
	}
}
