/*
 * A format pattern: string.Format(X_OF_Y, 3, 5) yields "3/5".
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class TextSnippets
    {
        public const string X_OF_Y = "{0}/{1}";
    }
}
