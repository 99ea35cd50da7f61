/*
 * Numbers passive skill ids in declaration order through the post-increment of count, the same way
 * CId does: None is 0, ADD_MOVES is 1 and ADD_TIME is 2.
 */
#pragma warning disable 0169
using UnityEngine;


/// <summary>
/// Skill ID used for Config character skill
/// </summary>
namespace Alsanor.Hex4
{
    public static class PassiveSkillID
    {
        /// <summary>
        /// Reaches 14 after the static initializer, one above INIT_SKILL_CHARGE (13); it is public
        /// and writable.
        /// </summary>
        public static int count = 0;
        //--------------无效-----------------
        public static readonly int None = count++;

        //--------------起始-----------------
        public static readonly int ADD_MOVES = count++;
        public static readonly int ADD_TIME = count++;

        public static readonly int INIT_1_Line_BOMB = count++;
        public static readonly int INIT_3_LINE_BOMB = count++;
        public static readonly int INIT_CYCLE_BOMB = count++;

        public static readonly int INIT_RAINBOW_BOMB = count++;
        public static readonly int INIT_CROSS_BOMB = count++;
        public static readonly int INIT_BIG_CYCLE_BOMB = count++;

        public static readonly int INIT_DOUBLE_RAINBOW_BOMB = count++;

        /// <summary>
        /// ADD_SCORE is 10; inserting an id above it renumbers every id that follows.
        /// </summary>
        public static readonly int ADD_SCORE = count++;
        public static readonly int ADD_BOSS_HURT = count++;
        public static readonly int SPEED_UP_SKILL_CHARGE = count++;
        public static readonly int INIT_SKILL_CHARGE = count++;
    }
}
