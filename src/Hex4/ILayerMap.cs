/*
 * Maps a LayerId to the string key form that ILevel layer methods take.
 */
namespace Alsanor.Hex4
{
	public interface ILayerMap
	{
		string Get(LayerId layerId);
	}
}
