/*
 * Default level settings and empty layer matrices, keyed by the same strings as ConfigLayerId.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class LevelDefault
    {
        /// <summary>
        /// Values are boxed objects of mixed types (ints, a bool, and bossName as the string "0"),
        /// so readers must cast each one to its matching type. readonly fixes only the reference:
        /// the dictionary stays mutable and is shared by every reader.
        /// </summary>
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            { "maxMoves", 0 },
            { "energy", 0 },
            { "superMergingEnabled", true },
            { "bossName", "0" },//boss名字
            { "acsMin", 0 },
            { "acsMax", 0 },
        };

        /// <summary>
        /// Every matrix is built with 7, 11 and '-', which is the EMPTY code of the field and cover
        /// tables. Only items and covers have a connections matrix, and there is no tutorial layer.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, LevelMatrix>> Layers = new Dictionary<string, Dictionary<string, LevelMatrix>>
        {
            {
                "fields", new Dictionary<string, LevelMatrix> {
                    { "types", new LevelMatrix(7, 11, '-') },
                    { "hitpoints", new LevelMatrix(7, 11, '-') },
                    { "options", new LevelMatrix(7, 11, '-') }
                }
            },
            {
                "items", new Dictionary<string, LevelMatrix> {
                    { "types", new LevelMatrix(7, 11, '-') },
                    { "hitpoints", new LevelMatrix(7, 11, '-') },
                    { "colors", new LevelMatrix(7, 11, '-') },
                    { "options", new LevelMatrix(7, 11, '-') },
                    { "connections", new LevelMatrix(7, 11, '-') }
                }
            },
            {
                "covers", new Dictionary<string, LevelMatrix> {
                    { "types", new LevelMatrix(7, 11, '-') },
                    { "hitpoints", new LevelMatrix(7, 11, '-') },
                    { "options", new LevelMatrix(7, 11, '-') },
                    { "connections", new LevelMatrix(7, 11, '-') }
                }
            }
        };
    }
}
