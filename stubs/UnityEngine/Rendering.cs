// Stand-in for Unity's rendering, animation, particles and sound: nothing is drawn or played, every object keeps
// its values (a Texture2D keeps real pixels, a Mesh its arrays, a Material its named values, an Animator its state).
// Camera's orthographic screen/world conversions are real maths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Texture2D pixels, Material and Shader values, Animator parameters and particle settings are
	/// kept in plain arrays, lists and dictionaries and read back unchanged. Camera conversions,
	/// Sprite and Renderer bounds, Animator timing and particle counts are worked out from those
	/// values.
	/// </summary>
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RFloat = 18, RGBAFloat = 20 }
	public enum RenderTextureFormat { ARGB32, Default, RFloat }
	public enum SpriteMeshType { FullRect, Tight }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format { get; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color32[width * height];
		}
		protected override Object CloneObject() { Texture2D t = (Texture2D)base.CloneObject(); t.pixels = (Color32[])pixels.Clone(); return t; }
		int Index(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge here, whatever wrapMode says;
		/// Unity clamps or repeats them according to the wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) => pixels[Index(x, y)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
		public void SetPixels(int x, int y, int w, int h, Color[] colors) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]); }
		public Color32[] GetPixels32() => (Color32[])pixels.Clone();
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void SetPixels32(int x, int y, int w, int h, Color32[] colors) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// Apply does nothing in this stub, so pixels stay readable even when makeNoLongerReadable
		/// is true; in Unity that releases the pixel copy, and later reads fail.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>
		/// Resize leaves all-zero pixels here; Unity leaves the contents undefined after a resize.
		/// </summary>
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
	}

	public struct Matrix4x4
	{
		public Vector4 column0, column1, column2, column3;
		public Matrix4x4(Vector4 c0, Vector4 c1, Vector4 c2, Vector4 c3) { column0 = c0; column1 = c1; column2 = c2; column3 = c3; }
	}

	/// <summary>Immediate-mode drawing: nothing is drawn.</summary>
	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
		public bool Create() => true;
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100;
		/// <summary>
		/// These bounds are centred on the origin whatever the pivot; in Unity the centre moves
		/// with the pivot. For a 200x100 pixel rect at 100 pixels per unit, both give size 2x1, but
		/// a bottom-left pivot puts Unity's centre at (1, 0.5).
		/// </summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType type) => Create(texture, rect, pivot, pixelsPerUnit);
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		/// <summary>
		/// Any name gives a new Shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static void SetGlobalFloat(string name, float v) => globals[name] = v;
		public static void SetGlobalVector(string name, Vector4 v) => globals[name] = v;
		public static void SetGlobalTexture(string name, Texture v) => globals[name] = v;
		public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out object v) && v is float f ? f : 0;
		public static Vector4 GetGlobalVector(string name) => globals.TryGetValue(name, out object v) && v is Vector4 f ? f : default;
		public static Texture GetGlobalTexture(string name) => globals.TryGetValue(name, out object v) ? v as Texture : null;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source) { shader = source.shader; values = new Dictionary<string, object>(source.values); }
		protected override Object CloneObject() => new Material(this) { name = name };
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetFloat(string n, float v) => values[n] = v;
		public void SetColor(string n, Color v) => values[n] = v;
		public void SetTexture(string n, Texture v) => values[n] = v;
		public float GetFloat(string n) => values.TryGetValue(n, out object v) && v is float f ? f : 0;
		public Color GetColor(string n) => values.TryGetValue(n, out object v) && v is Color c ? c : Color.white;
		public Texture GetTexture(string n) => values.TryGetValue(n, out object v) ? v as Texture : null;
		/// <summary>
		/// A property counts here only once a value has been set under that name; Unity asks the
		/// shader, so shader properties are present before any Set call.
		/// </summary>
		public bool HasProperty(string n) => values.ContainsKey(n);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Vector2[] uv3 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public int vertexCount => vertices.Length;
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; }
	}

	public class Renderer : Component
	{
		Material[] mats = { null };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Reading material makes no per-renderer copy here, unlike Unity; it returns the shared
		/// material itself, so changes also reach sharedMaterial and every renderer holding that
		/// material.
		/// </summary>
		public Material material { get => mats[0] ?? (mats[0] = new Material()); set => mats[0] = value; }
		public Material sharedMaterial { get => mats[0]; set => mats[0] = value; }
		public Material[] materials { get => mats; set => mats = value; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get => SortingLayer.NameToID(sortingLayerName); set => sortingLayerName = SortingLayer.IDToName(value); }
		public int sortingOrder { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public bool receiveShadows { get; set; }
		public Rendering.LightProbeUsage lightProbeUsage { get; set; }
		public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
		internal override object CopyForClone() { Renderer r = (Renderer)base.CopyForClone(); r.mats = (Material[])mats.Clone(); return r; }
	}

	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 size { get; set; }
		public override Bounds bounds => sprite == null ? base.bounds : new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, transform.lossyScale));
	}

	public struct SortingLayer
	{
		static readonly List<string> names = new List<string> { "Default" };
		public static int NameToID(string name)
		{
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
		internal static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "Default";
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.all.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		Rect? pixelRectValue;
		/// <summary>
		/// The default pixelRect spans the whole screen or target texture and ignores rect; in
		/// Unity it is rect scaled to that size.
		/// </summary>
		public Rect pixelRect { get => pixelRectValue ?? new Rect(0, 0, targetTexture != null ? targetTexture.width : Screen.width, targetTexture != null ? targetTexture.height : Screen.height); set => pixelRectValue = value; }
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		public float aspect => (float)pixelWidth / pixelHeight;
		float UnitsPerPixel => orthographicSize * 2 / pixelHeight;
		/// <summary>
		/// Both conversions treat the camera as orthographic and unrotated, whatever orthographic
		/// says. With orthographicSize 5 on a 1920x1080 screen, a unit is 108 pixels, so a point 1
		/// unit right of the camera lands at x = 1068.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - c.y) / UnitsPerPixel + pixelHeight / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3((s.x - pixelWidth / 2f) * UnitsPerPixel + c.x, (s.y - pixelHeight / 2f) * UnitsPerPixel + c.y, s.z + c.z);
		}
		public void Render() { }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public int fullPathHash => Animator.StringToHash(state ?? "");
		/// <summary>
		/// length is fixed at 1 here, so normalizedTime is the seconds since Play times speed, not
		/// a fraction of a clip as in Unity.
		/// </summary>
		public float length => 1f;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "";
		float stateTime;
		public float speed { get; set; } = 1f;
		public string CurrentState => state;
		static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
		public static int StringToHash(string name)
		{
			int h = StableHash(name);
			hashes[h] = name;
			return h;
		}
		static int StableHash(string s) { int h = 17; foreach (char c in s) h = h * 31 + c; return h; }
		static string NameOf(int hash) => hashes.TryGetValue(hash, out string n) ? n : hash.ToString();
		public void Update(float deltaTime) => stateTime += deltaTime * speed;
		public void Play(int hash, int layer = -1, float normalizedTime = 0) => Play(NameOf(hash), layer, normalizedTime);
		public void SetTrigger(int id) => SetTrigger(NameOf(id));
		public void SetBool(int id, bool v) => SetBool(NameOf(id), v);
		public void SetFloat(int id, float v) => SetFloat(NameOf(id), v);
		public void SetInteger(int id, int v) => SetInteger(NameOf(id), v);
		public void Play(string name) => Play(name, -1, 0);
		public void Play(string name, int layer) => Play(name, layer, 0);
		public void Play(string name, int layer, float normalizedTime) { state = name; stateTime = normalizedTime; }
		/// <summary>
		/// Triggers stay true and never reset, and no parameter changes the state here; only Play
		/// does, unlike Unity's transitions.
		/// </summary>
		public void SetTrigger(string n) => parameters[n] = true;
		public void SetBool(string n, bool v) => parameters[n] = v;
		public void SetFloat(string n, float v) => parameters[n] = v;
		public void SetInteger(string n, int v) => parameters[n] = v;
		public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && v is bool b && b;
		public float GetFloat(string n) => parameters.TryGetValue(n, out object v) && v is float f ? f : 0;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = stateTime };
		void Update() => Update(Time.deltaTime);
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float spatialBlend { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, even with no clip, whereas Unity clears it when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioListener : Behaviour { }

	/// <summary>Particles are not simulated: a system keeps its settings and counts what it was asked to emit.</summary>
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant, constantMin, constantMax;
			public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
			public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }
			public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
		}
		public struct MinMaxGradient
		{
			public Color color, colorMin, colorMax;
			public MinMaxGradient(Color c) { color = colorMin = colorMax = c; }
			public MinMaxGradient(Color a, Color b) { color = b; colorMin = a; colorMax = b; }
			public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
		}
		public struct Burst
		{
			public float time;
			public MinMaxCurve count;
			public short minCount { get => (short)count.constantMin; set => count = new MinMaxCurve(value, count.constantMax); }
			public short maxCount { get => (short)count.constantMax; set => count = new MinMaxCurve(count.constantMin, value); }
			public Burst(float time, short count) { this.time = time; this.count = count; }
			public Burst(float time, MinMaxCurve count) { this.time = time; this.count = count; }
		}
		internal class Settings
		{
			public MinMaxGradient startColor = Color.white;
			public MinMaxCurve startSpeed = 5, startSize = 1, startLifetime = 5, startRotation, gravityModifier;
			public int maxParticles = 1000;
			public bool loop = true, enabled = true;
			public float duration = 5, arc = 360, radius = 1, angle = 25;
			public Vector3 shapeRotation, shapePosition, shapeScale = Vector3.one;
			public MinMaxCurve rateOverTime = 10;
			/// <summary>
			/// Unity's default system has no bursts; this one starts with a burst of 30 at time 0.
			/// </summary>
			public List<Burst> bursts = new List<Burst> { new Burst(0, 30) };
			public Settings Copy() { Settings s = (Settings)MemberwiseClone(); s.bursts = new List<Burst>(bursts); return s; }
		}
		internal Settings settings = new Settings();
		internal override object CopyForClone() { ParticleSystem p = (ParticleSystem)base.CopyForClone(); p.settings = settings.Copy(); return p; }

		public struct MainModule
		{
			internal Settings s;
			public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
			public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
			public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
			public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
			public MinMaxCurve startRotation { get => s.startRotation; set => s.startRotation = value; }
			public MinMaxCurve gravityModifier { get => s.gravityModifier; set => s.gravityModifier = value; }
			public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
			public bool loop { get => s.loop; set => s.loop = value; }
			public float duration { get => s.duration; set => s.duration = value; }
		}
		public struct ShapeModule
		{
			internal Settings s;
			public float arc { get => s.arc; set => s.arc = value; }
			public float radius { get => s.radius; set => s.radius = value; }
			public float angle { get => s.angle; set => s.angle = value; }
			public Vector3 rotation { get => s.shapeRotation; set => s.shapeRotation = value; }
			public Vector3 position { get => s.shapePosition; set => s.shapePosition = value; }
			public Vector3 scale { get => s.shapeScale; set => s.shapeScale = value; }
		}
		public struct EmissionModule
		{
			internal Settings s;
			public bool enabled { get => s.enabled; set => s.enabled = value; }
			public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
			public Burst GetBurst(int i) => s.bursts[i];
			public void SetBurst(int i, Burst b) { while (s.bursts.Count <= i) s.bursts.Add(default); s.bursts[i] = b; }
		}
		public struct EmitParams
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public Color32 startColor { get; set; }
			public float startSize { get; set; }
			public float startLifetime { get; set; }
		}

		public MainModule main => new MainModule { s = settings };
		public ShapeModule shape => new ShapeModule { s = settings };
		public EmissionModule emission => new EmissionModule { s = settings };
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }
		/// <summary>Everything asked to be emitted so far.</summary>
		public int EmittedTotal { get; private set; }
		/// <summary>
		/// Play emits every burst at once, ignoring burst times, and rateOverTime never emits
		/// anything.
		/// </summary>
		public void Play() { isPlaying = true; foreach (Burst b in settings.bursts) Emit((int)b.count.constant); }
		public void Play(bool withChildren) => Play();
		public void Stop() => isPlaying = false;
		public void Stop(bool withChildren) => Stop();
		public void Clear() => particleCount = 0;
		public void Clear(bool withChildren) => Clear();
		/// <summary>
		/// particleCount is capped at maxParticles while EmittedTotal counts every request:
		/// emitting 800 twice with the default 1000 gives 1000 and 1600.
		/// </summary>
		public void Emit(int count) { particleCount = Math.Min(settings.maxParticles, particleCount + count); EmittedTotal += count; }
		public void Emit(EmitParams p, int count) => Emit(count);
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Keeps the exposed parameters it is given.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		/// <summary>
		/// SetFloat always returns true here; Unity returns false for a name that is not an exposed
		/// parameter.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
	public enum LightProbeUsage { Off, BlendProbes }
	public enum ReflectionProbeUsage { Off, BlendProbes }
	public enum IndexFormat { UInt16, UInt32 }
	public class SortingGroup : Behaviour
	{
		public string sortingLayerName { get; set; }
		public int sortingOrder { get; set; }
	}
}

namespace UnityEngine.U2D
{
	/// <summary>A blank atlas: holds the sprites it is given by name.</summary>
	public class SpriteAtlas : Object
	{
		readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
		public int spriteCount => sprites.Count;
		public void Add(Sprite s) => sprites[s.name] = s;
		public int GetSprites(Sprite[] result)
		{
			int i = 0;
			foreach (Sprite s in sprites.Values) { if (i >= result.Length) break; result[i++] = Object.Instantiate(s); }
			return i;
		}
	}
}
