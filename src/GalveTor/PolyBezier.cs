using System;
using UnityEngine;

namespace GalveTor
{
	/// <summary>
	/// A path of cubic Bezier segments in the object's local space: points 0-3 are the first
	/// segment, 3-6 the second and so on (each segment shares its end with the next one's start).
	/// t runs from 0 to 1 over the whole path, each segment taking an equal share.
	/// </summary>
	public class PolyBezier : MonoBehaviour
	{
		public Vector3[] points = new Vector3[0];

		public int segmentCount
		{
			get { return points == null || points.Length < 4 ? 0 : (points.Length - 1) / 3; }
		}

		public Vector3 GetPointAtTime(float t)
		{
			int first;
			float u = Locate(t, out first);
			if (first < 0)
				return points != null && points.Length > 0 ? points[0] : Vector3.zero;

			Vector3 p0 = points[first], p1 = points[first + 1], p2 = points[first + 2], p3 = points[first + 3];
			float v = 1f - u;
			return p0 * (v * v * v) + p1 * (3f * v * v * u) + p2 * (3f * v * u * u) + p3 * (u * u * u);
		}

		/// <summary>
		/// The curve's direction at t (the derivative, not normalized).
		/// </summary>
		public Vector3 GetTangentAtTime(float t)
		{
			int first;
			float u = Locate(t, out first);
			if (first < 0)
				return Vector3.up;

			Vector3 p0 = points[first], p1 = points[first + 1], p2 = points[first + 2], p3 = points[first + 3];
			float v = 1f - u;
			return (p1 - p0) * (3f * v * v) + (p2 - p1) * (6f * v * u) + (p3 - p2) * (3f * u * u);
		}

		/// <summary>
		/// The segment that t falls in (index of its first point, -1 with no segment) and the
		/// position within it from 0 to 1.
		/// </summary>
		private float Locate(float t, out int first)
		{
			int count = segmentCount;
			if (count == 0)
			{
				first = -1;
				return 0f;
			}
			float scaled = Math.Max(0f, Math.Min(1f, t)) * count;
			int segment = Math.Min((int)scaled, count - 1);
			first = segment * 3;
			return scaled - segment;
		}
	}
}
