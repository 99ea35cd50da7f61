/*
 * Recipe lookups by id, by avatar id together with an item list, or as all recipes of one
 * background.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_RecipeWeightDic : IUpdateable
	{

		IMP_RecipeWeight GetRecipeByID(int id);

		IMP_RecipeWeight GetRecipeByAvatarID(int avatar_id, List<int> items);

		List<IMP_RecipeWeight> GetRecipesOfBG(int bg);

	}
}
