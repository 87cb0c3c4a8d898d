// Stand-in for the Unity engine (UnityEngine.dll): camera, renderers, materials, textures, text, GUI, audio and the other components the scripts touch. Draws and sounds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				foreach (var go in Engine.SceneObjects())
					if (go.active && go.tag == "MainCamera") { var c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		Vector3 Local(float x, float y, float z)
		{
			return new Vector3((x / Screen.width - 0.5f) * 2 * TanHalf * Aspect * z, (y / Screen.height - 0.5f) * 2 * TanHalf * z, z);
		}
		/// <summary>The point z in front of the camera under screen point (x, y).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + transform.rotation * Local(p.x, p.y, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.rotation * Local(p.x, p.y, 1)); }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (l.z == 0) return new Vector3();
			return new Vector3((l.x / (l.z * 2 * TanHalf * Aspect) + 0.5f) * Screen.width, (l.y / (l.z * 2 * TanHalf) + 0.5f) * Screen.height, l.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		[NonSerialized] bool instanced;

		public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterials[0] = value; instanced = true; }
		}
		public Material[] materials
		{
			get { if (!instanced) sharedMaterials = Instances(); return sharedMaterials; }
			set { sharedMaterials = value; instanced = true; }
		}
		Material[] Instances()
		{
			var copies = new Material[sharedMaterials.Length];
			for (int i = 0; i < copies.Length; i++) copies[i] = sharedMaterials[i] == null ? new Material() : new Material(sharedMaterials[i]);
			instanced = true;
			return copies;
		}
		/// <summary>
		/// This stub returns a box centred on the position, sized by the lossy scale. Unity's
		/// bounds instead enclose the rendered mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public sealed class ParticleRenderer : Renderer { }
	public sealed class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { if (index >= positions.Length) System.Array.Resize(ref positions, index + 1); positions[index] = position; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		internal Material() { name = "blank"; }
		public Material(Shader shader) { this.shader = shader; name = "blank"; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out var c) ? c : new Color(1, 1, 1, 1); }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		/// <summary>
		/// Always true, and sets nothing up. In Unity, SetPass activates the pass for GL drawing
		/// and can return false.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// This stub makes a shader for any name, whereas Unity returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; } = 1;
		public int height { get; protected set; } = 1;
	}
	public enum TextureFormat { ARGB32, RGB24 }
	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// Does nothing here; in Unity, Apply uploads the pixels set so far to the GPU.
		/// </summary>
		public void Apply(bool updateMipmaps) { }
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
		public Vector2[] uv = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
	}
	public sealed class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
		public int emitted;
		public void Emit(int count) { emitted += count; }
	}
	public sealed class ParticleSystem : Component { }

	public sealed class Animation : Behaviour
	{
		/// <summary>
		/// Always false here, unlike Unity, where it is true while any animation plays.
		/// </summary>
		public bool isPlaying { get { return false; } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
	public sealed class AudioClip : Object { }
	/// <summary>Plays nothing; what would be heard is recorded in played.</summary>
	public sealed class AudioSource : Behaviour
	{
		public static readonly List<string> played = new List<string>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { if (clip != null) { played.Add(clip.name); isPlaying = true; } }
		public void PlayOneShot(AudioClip clip) { if (clip != null) played.Add(clip.name); }
		public void Stop() { isPlaying = false; }
	}

	public class ScriptableObject : Object { }
	public sealed class GUISkin : ScriptableObject { }
	public sealed class GUIStyle
	{
		public string name;
		public static GUIStyle none { get { return new GUIStyle(); } }
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	/// <summary>Immediate-mode GUI: draws nothing; a button is pressed in the frame the mouse is released inside it (origin top left).</summary>
	public static class GUI
	{
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		public static Color color = new Color(1, 1, 1, 1);
		public static GUISkin skin;

		internal static void Reset() { groups.Clear(); offset = new Vector2(0, 0); }
		public static void BeginGroup(Rect position) { groups.Push(offset); offset = new Vector2(offset.x + position.x, offset.y + position.y); }
		public static void EndGroup() { if (groups.Count > 0) offset = groups.Pop(); }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static bool Button(Rect position, string text) { return Button(position, text, GUIStyle.none); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!Input.GetMouseButtonUp(0)) return false;
			float x = Input.mousePosition.x - offset.x, y = Screen.height - Input.mousePosition.y - offset.y;
			return x >= position.x && x <= position.x + position.width && y >= position.y && y <= position.y + position.height;
		}
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public enum EventType { MouseDown, MouseUp, Repaint, Layout }
	public sealed class Event
	{
		public EventType type = EventType.Repaint;
		/// <summary>
		/// One shared event that always stays Repaint. In Unity, current is the event being handled
		/// in each OnGUI call.
		/// </summary>
		public static Event current { get; } = new Event();
	}

	public enum TouchScreenKeyboardType { Default }
	public sealed class TouchScreenKeyboard
	{
		public bool active, done;
		public string text;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return new TouchScreenKeyboard { text = text, active = true }; }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 } };
		/// <summary>Each layer name gets a fixed index: the built-in ones as Unity's, others from 8 up in order of first use.</summary>
		public static int NameToLayer(string layerName)
		{
			// An unknown name gets the next free index; for example, the first gets 8 + 4 - 4 = 8.
			// Unity instead gives -1 for an undefined layer.
			if (!layers.TryGetValue(layerName, out var index)) layers[layerName] = index = 8 + layers.Count - 4;
			return index;
		}
	}
}
