using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// An avatar drawn as stacked frame animations: one sprite per animation layer (the body, then
	/// one per worn item or companion), drawn above each other by layer number from a base depth.
	/// Each layer steps through its frames at its own rate (IAnimationLayer.fpaps); the frame
	/// sprites are named "animationName_index" and a layer has framesPerAnimation of them.
	/// </summary>
	public class FrameAnimation : MonoBehaviour
	{
		public int framesPerAnimation = 1;

		private class Layer
		{
			public IAnimationLayer data;
			public UISprite sprite;
			public float time;
			public int frame;
		}

		private readonly List<Layer> _layers = new List<Layer>();
		private bool _loop;
		private bool _playing;

		/// <summary>
		/// Replaces the layers. depth is the depth of layer 0; with loop the frames wrap around,
		/// without it each layer stops on its last frame.
		/// </summary>
		public void SetAnimationLayer(Dictionary<int, IAnimationLayer> layers, int depth, bool loop)
		{
			foreach (Layer old in _layers)
			{
				if (old.sprite != null)
				{
					Destroy(old.sprite.gameObject);
				}
			}
			_layers.Clear();
			_loop = loop;

			if (layers != null)
			{
				List<int> keys = new List<int>(layers.Keys);
				keys.Sort();
				foreach (int key in keys)
				{
					IAnimationLayer data = layers[key];
					if (data == null)
					{
						continue;
					}
					GameObject go = NGUITools.AddChild(gameObject);
					go.name = "layer_" + key;
					UISprite sprite = go.AddComponent<UISprite>();
					sprite.depth = depth + data.layer;
					Layer layer = new Layer { data = data, sprite = sprite };
					ShowFrame(layer);
					_layers.Add(layer);
				}
			}
			_playing = _layers.Count > 0;
		}

		private void Update()
		{
			if (!_playing || framesPerAnimation <= 1)
			{
				return;
			}
			foreach (Layer layer in _layers)
			{
				if (layer.data.fpaps <= 0)
				{
					continue;
				}
				layer.time += Time.deltaTime;
				float frameTime = 1f / layer.data.fpaps;
				while (layer.time >= frameTime)
				{
					layer.time -= frameTime;
					if (layer.frame + 1 < framesPerAnimation)
					{
						layer.frame++;
					}
					else if (_loop)
					{
						layer.frame = 0;
					}
				}
				ShowFrame(layer);
			}
		}

		private void ShowFrame(Layer layer)
		{
			layer.sprite.spriteName = layer.data.animationName + "_" + layer.frame;
		}
	}
}
