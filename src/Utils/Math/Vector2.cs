/*
 * Small generic holders with two and four components, plus float addition, subtraction and scaling
 * on Vector2F.
 */
using System;

namespace Alsanor.Utils.Math
{
    public class Vector2<T>
    {
        public T x { get; set; }
        public T y { get; set; }
    }

    public class Vector2F : Vector2<float>
    {
        /// <summary>
        /// Each operator returns a new Vector2F and leaves its operands unchanged; a null operand
        /// throws. For example, (1,2) + (3,4) = (4,6).
        /// </summary>
        public static Vector2F operator +(Vector2F v1, Vector2F v2)
        {
            Vector2F result = new Vector2F();
            result.x = v1.x + v2.x;
            result.y = v1.y + v2.y;
            return result;
        }

        public static Vector2F operator -(Vector2F v1, Vector2F v2)
        {
            Vector2F result = new Vector2F();
            result.x = v1.x - v2.x;
            result.y = v1.y - v2.y;
            return result;
        }

        /// <summary>
        /// The scalar goes on the right only: v * 2 works, but 2 * v does not compile.
        /// </summary>
        public static Vector2F operator *(Vector2F v, float p)
        {
            Vector2F result = new Vector2F();
            result.x = v.x * p;
            result.y = v.y * p;
            return result;
        }
    }

    public class Vector4<T>
    {
        /// <summary>
        /// Named like color channels; no operators are defined on this type.
        /// </summary>
        public T r { get; set; }
        public T g { get; set; }
        public T b { get; set; }
        public T a { get; set; }
    }
}
