// Stand-in for NGUI (UI widgets): UIRect, UIWidget and the drawn widgets UILabel, UISprite, UI2DSprite, UITexture.
// Nothing is drawn; every widget keeps what the code sets so that it can be read back.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	[SerializeField] AspectRatioSource mKeepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;
	public int depth;

	// Turning it on takes the present width / height as the ratio to keep.
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspectRatio; }
		set
		{
			if (value != AspectRatioSource.Free && mKeepAspectRatio == AspectRatioSource.Free && mHeight > 0)
				aspectRatio = (float)mWidth / mHeight;
			mKeepAspectRatio = value;
		}
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// With an aspect ratio kept, setting one side sets the other as well.
	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
				mHeight = (int)Math.Round(mWidth / aspectRatio);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight)
				mWidth = (int)Math.Round(mHeight * aspectRatio);
		}
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	// Without atlases there is no native size: only a texture widget knows one.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	public string spriteName;

	// Kept between 0 and 1, as NGUI does.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	// The native size is the texture's own size.
	public override void MakePixelPerfect()
	{
		if (mainTexture == null) return;
		SetDimensions(mainTexture.width, mainTexture.height);
	}
}
