// Stand-in for the engine (Unity 4's UnityEngine), which these machines lack: assets and the engine's
// own components. No rendering and no physics beyond moving a Rigidbody by its velocity; sounds and
// vibration print a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class AudioClip : Object
	{
		public AudioClip(float length) { this.length = length; }
		public float length { get; private set; }
	}

	public class AudioSource : Component
	{
		float playedAt = float.NegativeInfinity;

		public AudioClip clip;
		public bool mute;
		public bool loop;

		/// <summary>True after Play until the clip's length has passed, or for good when looped.</summary>
		public bool isPlaying { get { return clip != null && (loop ? playedAt > float.NegativeInfinity : Engine.realTime < playedAt + clip.length); } }

		public void Play()
		{
			playedAt = Engine.realTime;
			Console.WriteLine("AudioSource " + name + " plays " + clip + (mute ? " (muted)" : ""));
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("AudioSource.PlayClipAtPoint " + clip + " at " + position);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component { }

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collision(Collider collider, Vector3 point)
		{
			this.collider = collider;
			contacts = new ContactPoint[] { new ContactPoint { point = point } };
		}

		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Camera : Component
	{
		/// <summary>The first active camera of the scene.</summary>
		public static Camera main
		{
			get { return Engine.ActiveObjects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1;
	}

	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>The clip that was played last.</summary>
		public string playing { get; private set; }

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(); }
		public AnimationState this[string name] { get { return states[name]; } }
		public void Play(string animation) { playing = animation + " at " + states[animation].time.ToString("0.##"); }
	}
}
