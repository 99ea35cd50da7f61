using UnityEngine;
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The picture behind the board and the map: a texture loaded from Resources/&lt;path&gt;
	/// (the world's background), tinted by SetBackgroundColor (the board dims it while a companion
	/// skill is aimed), with the last hurrah's animated overlay and the editor's grid on top.
	/// </summary>
	public class BackgroundView : MediatableView, IBackgroundView
	{
		private const string LAST_HURRAH_ANIMATION = "LastHurrah";

		public UITexture backgroundTexture;
		public GameObject lastHurrahEffect;
		public GameObject editorGrid;

		public string backgroundPath { get; private set; }

		/// <summary>
		/// The same path again keeps the loaded texture.
		/// </summary>
		public void SetBackground(string path)
		{
			if (string.IsNullOrEmpty(path) || path == backgroundPath)
			{
				return;
			}
			backgroundPath = path;
			if (backgroundTexture != null)
			{
				NGUITools.LoadNGUITexture(path, backgroundTexture);
			}
		}

		public void SwitchToEditorMode(bool activated)
		{
			NGUITools.SetActive(editorGrid, activated);
		}

		public void SetBackgroundColor(Vector4<float> color)
		{
			if (backgroundTexture != null && color != null)
			{
				backgroundTexture.color = new Color(color.r, color.g, color.b, color.a);
			}
		}

		public void SetLastHurrahBackgroundAnimation(bool active)
		{
			if (lastHurrahEffect == null)
			{
				return;
			}
			NGUITools.SetActive(lastHurrahEffect, active);
			Animation animation = lastHurrahEffect.GetComponent<Animation>();
			if (animation != null)
			{
				if (active)
				{
					animation.Play(LAST_HURRAH_ANIMATION);
				}
				else
				{
					animation.Stop();
				}
			}
		}
	}
}
