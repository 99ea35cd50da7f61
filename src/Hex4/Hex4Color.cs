/*
 * A fixed palette of Unity colours built from byte channels in the range 0 to 255.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class Hex4Color
    {
        public static readonly Color RED = GetColor(226, 13, 19);
        public static readonly Color GREEN = GetColor(4, 195, 0);
        public static readonly Color BLUE = GetColor(11, 233, 226);
        public static readonly Color LIGHT_BLUE = GetColor(0, 129, 226);
        public static readonly Color PINK = GetColor(255, 65, 244);
        public static readonly Color YELLOW = GetColor(255, 208, 0);
        public static readonly Color PURPLE = GetColor(148, 22, 255);
        public static readonly Color ORANGE = GetColor(239, 117, 0);
        public static readonly Color WHITE = GetColor(255, 255, 255);

        /// <summary>
        /// Color32 converts implicitly to Color by dividing each byte by 255, so 226 becomes about
        /// 0.886; alpha defaults to 255, which is fully opaque.
        /// </summary>
        private static Color GetColor(byte r, byte g, byte b, byte a = 255)
        {
            return new Color32(r, g, b, a);
        }
    }
}
