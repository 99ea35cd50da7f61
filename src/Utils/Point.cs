/*
 * A mutable integer 3D point with helpers to set, move, compare and copy it.
 */
using UnityEngine;

namespace Alsanor.Utils
{
	public class Point
	{
		public Point (int x = 0, int y = 0, int z = 0)
		{
			Set (x, y, z);
		}

		public int x{ get; set; }

		public int y{ get; set; }

		public int z{ get; set; }

		public float length {
			get {
				// For example, (3,4,0) gives 5. The squares are summed as int, so very large
				// coordinates overflow before the root is taken.
				int v = x*x + y*y + z*z;
				return Mathf.Sqrt (v);
			}
		}

		public void Set (int x, int y,int z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

        public void Move(int x, int y, int z = 0)
        {
            this.x += x;
            this.y += y;
            this.z += z;
        }

		public void Set (Point point)
		{
			Set (point.x, point.y, point.z);
		}

		/// <summary>
		/// This overloads Equals rather than overriding it, so == and hash-based collections still
		/// compare references. A null point throws.
		/// </summary>
		public bool Equals (Point point)
		{
			return (point.x == x && point.y == y && point.z == z);
		}

		public Point clone ()
		{
			// Returns a new instance, so later changes to either point don't affect the other.
			return new Point (x, y, z);
		}

		public override string ToString ()
		{
			return string.Format ("[Point: x={0}, y={1}, z={2}]", x, y, z);
		}
	}
}
