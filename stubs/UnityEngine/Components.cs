// Stand-in for the game engine: plain components and assets that only keep what they are told
// (Animator, Animation, AudioSource, Renderer, MeshRenderer, SpriteRenderer, TextMesh, Camera, Light, ParticleSystem,
// Material, Sprite, RuntimeAnimatorController). State sits in [SerializeField] fields so Instantiate copies it.
namespace UnityEngine
{
	public class Material : Object
	{
		public Material() { }
		public Material(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}

	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController() { }
		public RuntimeAnimatorController(string name) { this.name = name; }
	}

	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController controller;
		[SerializeField] string trigger;
		public RuntimeAnimatorController runtimeAnimatorController { get => controller; set => controller = value; }
		public void SetTrigger(string name) { trigger = name; }
		/// <summary>Stand-in only: the last trigger set.</summary>
		public string lastTrigger => trigger;
	}

	public class Animation : Behaviour
	{
		[SerializeField] bool playing;
		[SerializeField] string clip;
		public bool isPlaying => playing;
		/// <summary>Stand-in only: the clip last played ("" for the default clip).</summary>
		public string lastPlayed => clip;
		public bool Play() { playing = true; clip = ""; return true; }
		public bool Play(string animation) { playing = true; clip = animation; return true; }
		public void Stop() { playing = false; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] bool playing;
		public bool isPlaying => playing;
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}

	public class Renderer : Component
	{
		[SerializeField] Material mat;
		public Material material { get => mat; set => mat = value; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite spr;
		[SerializeField] Color col = Color.white;
		public Sprite sprite { get => spr; set => spr = value; }
		public Color color { get => col; set => col = value; }
	}

	public class TextMesh : Component
	{
		[SerializeField] string txt = "";
		public string text { get => txt; set => txt = value; }
	}

	public class Camera : Behaviour
	{
		[SerializeField] Color background = Color.black;
		public Color backgroundColor { get => background; set => background = value; }
	}

	public class Light : Behaviour
	{
		[SerializeField] Color col = Color.white;
		[SerializeField] float power = 1f;
		public Color color { get => col; set => col = value; }
		public float intensity { get => power; set => power = value; }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] bool playing;
		public bool isPlaying => playing;
		public void Play() { playing = true; }
	}
}
