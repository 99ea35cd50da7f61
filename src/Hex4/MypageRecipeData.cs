using UnityEngine;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Marker on a recipe collider of the my page: a recipe id, or 0 and the avatar whose reward
    /// it stands for. MypageView.OnClickRecipe reads it.
    /// </summary>
    public class MypageRecipeData : MonoBehaviour
    {
        public int recipeID;
        public int avatar_id;
    }
}
