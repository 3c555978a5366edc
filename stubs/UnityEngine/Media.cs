// Stand-in for the Unity engine (not the engine itself): cameras, audio, animation, GUI, lights,
// particles and rendering data. Nothing is drawn or heard; each member keeps the state the scripts
// and the host read back. AudioClip and AnimationClip are blank placeholders with a name and length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.objects.Where(o => !o.asset && o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.camera).FirstOrDefault(c => c && c.enabled); }
		}

		/// <summary>A plain orthographic view: the viewport's centre lies on the camera's axis.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)), transform.forward);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool ignoreListenerVolume { get; set; }
		double playedAt = double.NegativeInfinity;
		/// <summary>The clips given to PlayOneShot, with their volumes, in order.</summary>
		[NonSerialized] public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();

		public void Play() { playedAt = Time.now; }
		/// <summary>True for the clip's length after Play, while enabled.</summary>
		public bool isPlaying { get { return enabled && clip is not null && Time.now < playedAt + clip.length; } }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add((clip, volumeScale)); }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	public class AnimationState
	{
		internal Animation owner;
		internal double playedAt;
		internal float from;
		internal bool played;
		float time;
		public AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
		public AnimationClip clip { get; }
		public string name { get; }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1;
		/// <summary>Where Play starts the state; a Default or Once state that has played to its end is rewound to 0.</summary>
		public float normalizedTime { get { return played && !playing ? 0 : time; } set { time = value; played = false; } }
		public WrapMode wrapMode { get; set; }

		/// <summary>Plays until its length has passed at its speed, from where it started; looping modes never end.</summary>
		internal bool playing
		{
			get
			{
				WrapMode mode = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
				float left = (speed >= 0 ? 1 - from : from) * length;
				return (Time.now - playedAt) * Math.Abs(speed) < left;
			}
		}
	}

	public class Animation : Behaviour
	{
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] AnimationState current;
		/// <summary>The default clip.</summary>
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState(clip, newName) { owner = this });
			if (this.clip is null) this.clip = clip;
		}

		public bool Play() { return clip is not null && Play(states.First(s => s.clip == clip).name); }
		public bool Play(string name)
		{
			current = this[name];
			if (current == null) return false;
			current.from = current.normalizedTime;
			current.playedAt = Time.now;
			current.played = true;
			return true;
		}
		public bool isPlaying { get { return current != null && current.playing; } }
		public bool IsPlaying(string name) { return isPlaying && current.name == name; }

		internal override void Cloned(Component original)
		{
			foreach (var s in ((Animation)original).states)
				states.Add(new AnimationState(s.clip, s.name) { owner = this, speed = s.speed, normalizedTime = s.normalizedTime, wrapMode = s.wrapMode });
		}
	}

	/// <summary>A screen-space picture: its pixel rect is its position in screen fractions plus pixelInset.</summary>
	public class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }
		public bool HitTest(Vector3 p)
		{
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return p.x >= x && p.x <= x + pixelInset.width && p.y >= y && p.y <= y + pixelInset.height;
		}
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
		public int fontSize { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1);
		public int fontSize { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class MeshRenderer : Renderer { }
	public class Sprite : Object { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
	public class LineRenderer : Renderer
	{
		public Color startColor { get; private set; } = new Color(1, 1, 1);
		public Color endColor { get; private set; } = new Color(1, 1, 1);
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate { get; set; } = 10;
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public float startLifetime { get; set; } = 5;
		public int particleCount { get; private set; }
		public bool isPlaying { get; private set; }
		[NonSerialized] readonly List<(GameObject other, CollisionEvent e)> collisions = new List<(GameObject, CollisionEvent)>();

		public void Clear() { particleCount = 0; }
		public void Play() { isPlaying = true; }
		public void Emit(int count) { particleCount += count; }

		public struct CollisionEvent
		{
			public CollisionEvent(Collider collider, Vector3 velocity) { this.collider = collider; this.velocity = velocity; }
			public Collider collider { get; }
			public Vector3 velocity { get; }
		}

		/// <summary>Host call: this frame's particle collisions with another object.</summary>
		public void SetCollisionEvents(GameObject other, params CollisionEvent[] events)
		{
			collisions.RemoveAll(c => c.other == other);
			collisions.AddRange(events.Select(e => (other, e)));
		}
		public int safeCollisionEventSize { get { return collisions.Count; } }
		public int GetCollisionEvents(GameObject go, CollisionEvent[] collisionEvents)
		{
			var mine = collisions.Where(c => c.other == go).Take(collisionEvents.Length).ToList();
			for (int i = 0; i < mine.Count; i++) collisionEvents[i] = mine[i].e;
			return mine.Count;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public static class QualitySettings
	{
		internal static int level;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		// Scene-view gizmos: there is no scene view here, so nothing is drawn.
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
