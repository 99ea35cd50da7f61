/*
 * Declares boost pricing config: a climber continue price and post-game packages fetched by index,
 * either normal or discounted.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IBoostsConfig : IUpdateable
	{
		int climberContinuePrice{get;}
		PostGamePackage GetDiscountPackage(int index);
		PostGamePackage GetPackage(int index);
	}
}
