/*
 * FIELDS, ITEMS and COVERS match the outer keys of LevelDefault.Layers; TYPES, HITPOINTS, COLORS
 * and OPTIONS match its inner keys; TUTORIAL has no entry there.
 */
namespace Alsanor.Hex4
{
    public class ConfigLayerId
    {
        // LayerIds
        public const string FIELDS = "fields";
        public const string ITEMS = "items";
        public const string COVERS = "covers";
        public const string TUTORIAL = "tutorial";

        // Special
        public const string COLORS = "colors";
        public const string HITPOINTS = "hitpoints";
        public const string TYPES = "types";
        public const string OPTIONS = "options";
    }
}
