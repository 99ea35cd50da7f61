// Stand-in for the Unity engine (UnityEngine rendering: Camera, Renderer, MeshRenderer,
// SpriteRenderer, MeshFilter, Mesh, Material, Texture, Texture2D, RenderTexture, Sprite, Graphics,
// ParticleSystem, Collider, Collider2D; UnityEngine.UI.Image): nothing is drawn; members hold the
// values the code gives them.

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { RGB24 = 3 }

	public class Camera : Behaviour
	{
		// The first enabled camera tagged MainCamera on an active object, as the engine finds it.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
						return cam;
				}
				return null;
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}

	public class Renderer : Component
	{
		Material m_material;

		public bool enabled { get; set; } = true;
		public Bounds bounds { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }

		public Material sharedMaterial { get { return m_material; } set { m_material = value; } }

		// The engine gives each renderer its own copy of the shared material on first use.
		public Material material
		{
			get
			{
				if (m_material == null)
					m_material = new Material();
				else if (!m_ownMaterial)
					m_material = (Material)Instantiate(m_material);
				m_ownMaterial = true;
				return m_material;
			}
			set
			{
				m_material = value;
				m_ownMaterial = false;
			}
		}
		bool m_ownMaterial;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshFilter : Component
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public void RecalculateNormals() { }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public void SetFloat(string name, float value) { }
		public void SetColor(string name, Color value) { }
		public void SetVector(string name, Vector4 value) { }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// Nothing is rendered, so there is no image to encode.
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

	public class RenderTexture : Texture
	{
		public RenderTextureFormat format { get; set; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture { width = width, height = height, format = format };
		}

		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Collider2D : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	// In the engine it derives from Graphic (a MonoBehaviour); nothing is drawn here.
	public class Image : MonoBehaviour
	{
		public Sprite sprite { get; set; }
	}
}
