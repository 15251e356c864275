// Stand-in for Unity's engine (UnityEngine): renderers, materials, shaders, textures, meshes, fonts, lights and drawing; they keep what they are given and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1, 1, 0, 0);
		public Vector4 lightmapScaleOffset { get { return lightmapTilingOffset; } set { lightmapTilingOffset = value; } }
		public int sortingOrder { get; set; }
		/// <summary>
		/// This only mirrors enabled, while Unity answers whether any camera currently sees the
		/// renderer.
		/// </summary>
		public bool isVisible { get { return enabled; } }
		/// <summary>
		/// This is a zero-size box at the transform's position, unlike Unity, which bounds the
		/// rendered geometry in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
		// Unity gives the renderer its own copy; the stand-in hands out the one it holds (made blank if none).
		public Material material
		{
			get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		/// <summary>
		/// Unity hands out per-renderer copies of every material here, but this stub returns the
		/// array it holds.
		/// </summary>
		public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// On first use Unity copies the shared mesh and keeps the copy, but this stub returns and
		/// edits the shared mesh itself, making a blank one when none is set.
		/// </summary>
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity gives null for a shader name it cannot find, but this stub makes a new shader for
		/// any name, and isSupported is fixed at true.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
		public int renderQueue { get; set; } = 2000;
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}
		/// <summary>
		/// The contents are ignored and the shader stays null.
		/// </summary>
		public Material(string contents) { }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public void SetColor(string n, Color c) { m_Colors[n] = c; }
		public Color GetColor(string n) { Color c; return m_Colors.TryGetValue(n, out c) ? c : Color.white; }
		public void SetFloat(string n, float f) { m_Floats[n] = f; }
		public float GetFloat(string n) { float f; return m_Floats.TryGetValue(n, out f) ? f : 0f; }
		public void SetInt(string n, int i) { m_Floats[n] = i; }
		public int GetInt(string n) { return (int)GetFloat(n); }
		public void SetVector(string n, Vector4 v) { m_Vectors[n] = v; }
		public Vector4 GetVector(string n) { Vector4 v; return m_Vectors.TryGetValue(n, out v) ? v : Vector4.zero; }
		public void SetTexture(string n, Texture t) { m_Textures[n] = t; }
		public Texture GetTexture(string n) { Texture t; return m_Textures.TryGetValue(n, out t) ? t : null; }
		/// <summary>
		/// Only properties already set are known here, while Unity also answers for the properties
		/// its shader declares.
		/// </summary>
		public bool HasProperty(string n) { return m_Colors.ContainsKey(n) || m_Floats.ContainsKey(n) || m_Vectors.ContainsKey(n) || m_Textures.ContainsKey(n); }
		public bool SetPass(int pass) { return true; }
		/// <summary>
		/// This copies nothing, while Unity copies every property of the given material.
		/// </summary>
		public void CopyPropertiesFromMaterial(Material m) { }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_PixelStore;
		Color[] m_Pixels { get { if (m_PixelStore == null || m_PixelStore.Length != Math.Max(0, width * height)) m_PixelStore = new Color[Math.Max(0, width * height)]; return m_PixelStore; } set { m_PixelStore = value; } }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}
		public TextureFormat format { get; private set; }
		/// <summary>
		/// This is fixed at 1 even when mipmaps are requested, while Unity counts the mip levels.
		/// </summary>
		public int mipmapCount { get { return 1; } }
		public byte[] imageBytes { get; private set; }

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { width = w; height = h; m_PixelStore = null; return true; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
		/// <summary>
		/// Out-of-range coordinates give clear here, while Unity clamps or repeats them by the wrap
		/// mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return (x >= 0 && y >= 0 && x < width && y < height) ? m_Pixels[y * width + x] : Color.clear; }
		public void SetPixels(Color[] colors) { if (colors != null && colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public Color32[] GetPixels32() { return Array.ConvertAll(m_Pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] colors) { if (colors != null && colors.Length == m_Pixels.Length) m_Pixels = Array.ConvertAll(colors, c => (Color)c); }
		// Keeps the bytes; takes the size from a PNG or JPEG header when it finds one. Decodes no pixels.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			imageBytes = data;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) break;
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC2) { height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			// The pixel store is dropped, so after a load every pixel reads back as a default
			// Color.
			m_PixelStore = null;
			return true;
		}
		/// <summary>
		/// This returns the loaded bytes unchanged, or an empty array, rather than encoding the
		/// current pixels as Unity does.
		/// </summary>
		public byte[] EncodeToPNG() { return imageBytes ?? new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv1 { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get { return uv1; } set { uv1 = value; } }
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; uv1 = new Vector2[0];
			colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0];
		}
		public void MarkDynamic() { }
		/// <summary>
		/// This leaves the normals as they are, while Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) / 2f, max - min);
		}
		/// <summary>
		/// The submesh index is ignored, so one triangle list serves every submesh.
		/// </summary>
		public void SetTriangles(int[] t, int submesh) { triangles = t; }
		public int[] GetTriangles(int submesh) { return triangles; }
		public void Optimize() { }
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z; }
		public void Encapsulate(Vector3 p) { Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p); center = (a + b) / 2f; size = b - a; }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	// Unity 4's form: vert and uv rects, flipped.
	public struct CharacterInfo
	{
		public int index;
		public Rect uv;
		public Rect vert;
		public float width;
		public int size;
		public FontStyle style;
		public bool flipped;
	}

	// No glyphs exist: every character answers a box the size of the font (half as wide for ASCII).
	public class Font : Object
	{
		/// <summary>
		/// This is never raised in this stub, since no font texture is ever rebuilt.
		/// </summary>
		public static event Action<Font> textureRebuilt;
		public Font() { }
		public Font(string name) { this.name = name; }
		public int fontSize { get; set; } = 24;
		// A blank font texture on the font's material.
		public Material material { get; set; } = new Material((Shader)null) { mainTexture = new Texture2D(256, 256) { name = "Font Texture" } };
		public bool dynamic { get { return true; } }
		public int lineHeight { get { return fontSize; } }

		/// <summary>
		/// This is always true, while Unity checks the font for the character.
		/// </summary>
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, fontSize, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			if (size <= 0) size = fontSize;
			float w = ch < 0x2E80 ? size / 2f : size;
			info = new CharacterInfo();
			info.index = ch;
			info.size = size;
			info.style = style;
			info.width = w;
			info.vert = new Rect(0, 0, w, -size);
			info.uv = new Rect(0, 0, 0, 0);
			return true;
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color, Material mat) { }
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix, int materialIndex) { }
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public static class GL
	{
		public const int TRIANGLES = 4, QUADS = 7, LINES = 1;
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void LoadIdentity() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Vertex(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
		public static void Color(Color c) { }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public int cullingMask { get; set; } = -1;
	}

	public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }
	public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; }
		public static ColorSpace bakedColorSpace { get; set; }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	// Plays nothing; keeps its settings and whether it is playing.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public bool isStopped { get { return !isPlaying && !isPaused; } }
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float time { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public int particleCount { get { return 0; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; isPaused = false; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { isPlaying = false; isPaused = false; time = 0; }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { isPlaying = false; isPaused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		/// <summary>
		/// This is tied to isPlaying only, while in Unity a stopped system stays alive as long as
		/// its particles remain.
		/// </summary>
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
		public void Simulate(float t) { time += t; }
		public void Simulate(float t, bool withChildren) { time += t; }
		public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
		public void Emit(int count) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public int particleCount { get { return 0; } }
		public void Simulate(float deltaTime) { }
		public void ClearParticles() { }
		public void Emit() { }
		public void Emit(int count) { }
	}

	public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4 }

	public class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode { get; set; }
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
		public float cameraVelocityScale { get; set; }
		public float maxParticleSize { get; set; } = 0.5f;
		public Mesh mesh { get; set; }
	}
}
