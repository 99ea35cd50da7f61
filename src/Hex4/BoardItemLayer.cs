using Entitas;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4
{
	public class BoardItemLayer : Hex4Component
	{
		public int depth;
		public LayerId id;
		/// <summary>
		/// Defaults to culling layer 0.
		/// </summary>
		public int cullingLayer = 0;
		public string spriteId;
		public Vector4<float> color; //  Contains offsetXY and scaleXY info.  Could serialize as vector2's, but since the backend doesn't care, it seems unnecessary to add more properties that don't do anything.
	}
}
