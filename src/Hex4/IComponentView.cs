/*
 * Declares a board item view. It handles a list of item events and returns a float, moves to x and
 * y, updates a sprite layer with an optional color, and is removed after an optional delay.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IComponentView
	{
		float HandleItemEvents(List<ItemEvents.Event> listOfEvents);
		void UpdatePosition(float x, float y);
		void UpdateLayer(int index, string spriteName, string layerName, int cullingLayer, Alsanor.Utils.Math.Vector4<float> color = null);
		void Remove(float delay = 0f);
	}
}
