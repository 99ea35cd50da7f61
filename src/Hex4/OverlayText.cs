/*
 * Keeps one overlay message and its type, and only lets a message of equal or higher type replace
 * the current one.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class OverlayText : IOverlayText
    {
        public HintMessageType type { get; private set; }
        public string text { get; private set; }

        public void Set(HintMessageType newType, string newText)
        {
            // Compares enum values, so a message whose type ranks lower than the current one is
            // dropped.
            if (newType >= type)
            {
                type = newType;
                text = newText;
            }
        }

        public void Reset()
        {
            // Lowers the type to None so the next Set always succeeds; the old text stays until
            // then.
            type = HintMessageType.None;
        }
    }
}
