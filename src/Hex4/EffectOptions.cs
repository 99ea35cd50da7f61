/*
 * Key names for the options dictionary passed to EffectView.Init and GetDuration.
 */
namespace Alsanor.Hex4
{
    /// <summary>
    /// Keys are matched as exact strings, so DIRS and TRIPLE must equal the "directions" and
    /// "triple" literals read by the bullet and cannon effect views.
    /// </summary>
    public class EffectOptions {
        /// <summary>
        /// The bullet and cannon views cast this key's value to int[].
        /// </summary>
        public const string DIRS = "directions";
        /// <summary>
        /// Only the presence of this key is tested; its value is never read.
        /// </summary>
        public const string TRIPLE = "triple";
        public const string HITPOINTS = "hitpoints";
        public const string HITPOINTS_START = "hitpointsStart";
        public const string SCORE = "score";
        public const string COLOR = "color";
        public const string TERMINATE_AFTER_RUNNING = "terminateAfterRunning";
        public const string TARGET_POSITION = "targetPosition";
        public const string TARGET_DEPTH = "targetDepth";
        public const string COORDINATES = "coordinates";
        public const string TYPE = "type";
        public const string OFFSET = "offset";
        public const string STUNNED = "stunned";
        public const string STUNNED_NUM = "STUNNED_NUM";
        public const string DIRECTION = "direction";
        public const string COLOR_COUNT = "color_count";
        public const string VALUE = "value";
        public const string DURATION = "duration";
        public const string TARGET_LAYER = "target_layer";
        public const string PATH = "path";
    }
}
