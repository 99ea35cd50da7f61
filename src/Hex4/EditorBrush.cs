/*
 * A clickable editor brush image that shows a sprite looked up by id and raises onClick with its
 * own index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Hex4
{
	[RequireComponent(typeof(Image))]
	public class EditorBrush : MonoBehaviour
	{
		public event Action<int> onClick;

		public int index;

		private Image _image;
		private static SpriteRegistry _spriteRegistry;

		protected static SpriteRegistry spriteRegistry
		{
			get
			{
				// Shared by every brush. The tag search repeats on each access until Log.Assert
				// returns true for a single tagged object.
				if(_spriteRegistry == null)
				{
					var registries = GameObject.FindGameObjectsWithTag("SpriteRegistry");
					if(Log.Assert(registries.Length == 1, "Could not find SpriteRegistry"))
					{
						_spriteRegistry = registries[0].GetComponent<SpriteRegistry>();
					}
				}
				return _spriteRegistry;
			}
		}

		public string spriteId
		{
			set
			{
				if(_image == null)
				{
					_image = GetComponent<Image>();
				}

				_image.sprite = spriteRegistry.GetSprite(value);
			}
		} 

		public void OnClick()
		{
			if (onClick != null)
				onClick (index);
		}
	}
}
