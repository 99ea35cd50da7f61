/*
 * Indexes recipe rows from a JSON "content" array three ways: one row per recipe_id, and a list
 * per avatar_id and per bg, each in array order. Update clears all three before reparsing.
 * GetRecipeByAvatarID walks an avatar's list and returns the first recipe whose required item ids
 * all appear in the given items.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class MP_RecipeWeightDic : IUpdateable, IMP_RecipeWeightDic
    {
        //recipe的索引使用  id
        private Dictionary<int, IMP_RecipeWeight> recipeWeightDic = new Dictionary<int, IMP_RecipeWeight>();

        //由avatar出发找 recipe  这个字段对应一个list
        private Dictionary<int, List<IMP_RecipeWeight>> avatarRecipeDic = new Dictionary<int, List<IMP_RecipeWeight>>();
        //由bg出发挑选recipe对应一个list
        private Dictionary<int, List<IMP_RecipeWeight>> bgRecipeDic = new Dictionary<int, List<IMP_RecipeWeight>>();

        public MP_RecipeWeightDic()
        {
        }
        public IMP_RecipeWeight GetRecipeByID(int id)
        {
            // Throws KeyNotFoundException for an id that was not loaded; the avatar and bg lookups
            // do the same.
            return recipeWeightDic[id];
        }

        public IMP_RecipeWeight GetRecipeByAvatarID(int avatar_id, List<int> items)
        {
            // Order matters: the earliest matching recipe wins, and null comes back only when no
            // recipe in the list matches.
            List<IMP_RecipeWeight> temp = avatarRecipeDic[avatar_id];
            for (int i = 0; i < temp.Count; i++)
            {
                IMP_RecipeWeight recipe = temp[i];
                bool state = IsRecipeOK(recipe, items);
                if (state)
                {
                    return recipe;
                }

            }
            return null;
        }

        public List<IMP_RecipeWeight> GetRecipesOfBG(int bg)
        {
            // Returns the stored list itself, so changes made by callers affect later calls.
            return bgRecipeDic[bg];
        }

        private bool IsRecipeOK(IMP_RecipeWeight recipe, List<int> items)
        {
            List<int> needItem = recipe.GetItemIDs();
            // Rejects early when fewer items are offered than ids are required. Duplicates count,
            // so needing [4, 4] fails with items [4] but passes with [4, 9]. Needing [2, 5] with
            // items [5, 2, 8] returns true, and an empty requirement always passes.
            if (items.Count < needItem.Count)
            {
                return false;
            }
            for (int i = 0; i < needItem.Count; i++)
            {

                int wanted = needItem[i];
                if (!items.Contains(wanted))
                {
                    return false;
                }
            }

            return true;
        }

        //IUpdateable
        public void Update(JSONNode data)
        {
            recipeWeightDic.Clear();
            avatarRecipeDic.Clear();
            bgRecipeDic.Clear();

            JSONArray content = data.GetCollection("content", null);
            foreach (JSONNode lv in content)
            {
                IMP_RecipeWeight weight = new MP_RecipeWeight();
                weight.Update(lv);
                // A later row with the same recipe_id replaces the earlier one here, yet both rows
                // stay in the avatar and bg lists.
                recipeWeightDic[weight.recipe_id] = weight;

                AddAvatarRecipe(weight);
                AddBgRecipe(weight);
            }
        }


        private void AddAvatarRecipe(IMP_RecipeWeight recipe)
        {
            if (avatarRecipeDic.ContainsKey(recipe.avatar_id))
            {
            }
            else
            {
                avatarRecipeDic[recipe.avatar_id] = new List<IMP_RecipeWeight>();
            }
            avatarRecipeDic[recipe.avatar_id].Add(recipe);
        }

        private void AddBgRecipe(IMP_RecipeWeight recipe)
        {
            if (bgRecipeDic.ContainsKey(recipe.bg))
            {
            }
            else
            {
                bgRecipeDic[recipe.bg] = new List<IMP_RecipeWeight>();
            }
            bgRecipeDic[recipe.bg].Add(recipe);
        }
    }
}
