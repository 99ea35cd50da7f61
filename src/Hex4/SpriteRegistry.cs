using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The board's sprites by name, on the one scene object tagged "SpriteRegistry" (the board's
	/// item views and the editor's brushes look it up). An unknown name gives null.
	/// </summary>
	public class SpriteRegistry : MonoBehaviour
	{
		public Sprite[] sprites;

		private Dictionary<string, Sprite> _byName;

		public Sprite GetSprite(string spriteName)
		{
			if (_byName == null)
			{
				_byName = new Dictionary<string, Sprite>();
				for (int i = 0; sprites != null && i < sprites.Length; i++)
				{
					if (sprites[i] != null)
					{
						_byName[sprites[i].name] = sprites[i];
					}
				}
			}
			Sprite sprite;
			if (spriteName == null || !_byName.TryGetValue(spriteName, out sprite))
			{
				return null;
			}
			return sprite;
		}
	}
}
