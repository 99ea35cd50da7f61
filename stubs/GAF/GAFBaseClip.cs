// Stand-in for GAF (Flash animation player for Unity): GAFInternal.Core's clip base class and interface.
using UnityEngine;

namespace GAFInternal.Core
{
	public interface IGAFMovieClip
	{
		void gotoAndPlay(uint frameNumber);
	}

	public abstract class GAFBaseClip : MonoBehaviour
	{
	}
}
