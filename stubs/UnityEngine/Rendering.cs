// Stand-in for the Unity engine's assets and renderers: nothing is drawn; colours, sprites and sizes are kept for the game's logic.
using System;

namespace UnityEngine
{
	public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; public TextureWrapMode wrapMode { get; set; } }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		public static Texture2D whiteTexture => new Texture2D(1, 1);
		public void SetPixel(int x, int y, Color c) { }
		public void Apply() { }
	}
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }

	/// <summary>A blank placeholder sprite: a name and a size in pixels.</summary>
	public class Sprite : Object
	{
		public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
		public Texture2D texture { get; set; } = new Texture2D(100, 100);
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public float pixelsPerUnit { get; set; } = 100;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	[Serializable]
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
		public Vector3 size => extents * 2;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		/// <summary>
		/// Z is ignored in this stub; Unity checks all three axes.
		/// </summary>
		public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		public Vector3 ClosestPoint(Vector3 p) => new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
	}

	public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, Vector2> _Offsets = new System.Collections.Generic.Dictionary<string, Vector2>();
		readonly System.Collections.Generic.Dictionary<string, float> _Floats = new System.Collections.Generic.Dictionary<string, float>();
		public Material() { }
		public Material(Shader shader) { }
		/// <summary>
		/// Only the colour is copied in this stub; Unity copies every property, offsets and floats
		/// included.
		/// </summary>
		public Material(Material source) { color = source.color; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 GetTextureOffset(string name) => _Offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
		public void SetTextureOffset(string name, Vector2 value) => _Offsets[name] = value;
		public void SetColor(string name, Color c) { if (name == "_Color") color = c; }
		public void SetFloat(string name, float v) => _Floats[name] = v;
		public float GetFloat(string name) => _Floats.TryGetValue(name, out var v) ? v : 0;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _Material;
		public Material material { get => _Material ??= new Material(); set => _Material = value; }
		/// <summary>
		/// Both names share one material here, unlike Unity, where material gives a per-renderer
		/// copy.
		/// </summary>
		public Material sharedMaterial { get => material; set => material = value; }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public Vector2 size = Vector2.one;
		/// <summary>The sprite's box in world space (scaled by the transform, rotation ignored).</summary>
		public Bounds bounds
		{
			get
			{
				var s = sprite != null ? sprite.bounds.size : Vector3.zero;
				var l = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * l.x), Mathf.Abs(s.y * l.y), Mathf.Abs(s.z * l.z)));
			}
		}
	}
	public class SpriteMask : Renderer { public Sprite sprite; }
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 1; public void Clear() { } }

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; set; } = "";
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}
}
