// Stand-in for Unity's built-in components: Animation (clips play for their length of scaled time), Renderer
// and Material, Rigidbody, Collider and BoxCollider, ParticleEmitter, AudioSource and AudioClip (silent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;    // read-only in Unity; the host sets it here
		public WrapMode wrapMode;
	}

	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		string playing;
		AnimationClip current;
		double start;

		internal override void Cloned() { clips = new Dictionary<string, AnimationClip>(clips); }

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			if (!clips.TryGetValue(animation, out current))
			{
				if (clip == null || clip.name != animation)
				{
					Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
					return false;
				}
				current = clip;
			}
			playing = animation;
			start = Time.now;
			return true;
		}

		bool Running()
		{
			var mode = wrapMode != WrapMode.Default ? wrapMode : current.wrapMode;
			return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || Time.now - start < current.length - 1e-5;
		}
		public bool IsPlaying(string name) { return playing != null && playing == name && Running(); }
		public bool isPlaying { get { return playing != null && Running(); } }
		public void Stop() { playing = null; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out var c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material own;

		// As in Unity, the first use of .material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (ReferenceEquals(own, null))
				{
					own = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material();
					sharedMaterial = own;
				}
				return own;
			}
			set { own = sharedMaterial = value; }
		}
		internal override void Cloned() { own = null; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	/// <summary>
	/// Only a flag here, and nothing is emitted whatever its value, unlike Unity's legacy
	/// ParticleEmitter, which spawns particles while emit is true.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? samples / (float)frequency : 0; } }

		// A blank clip of that length.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}
	}

	// Plays nothing; isPlaying holds for the clip's length of real time (for ever when looping).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute;
		bool on;
		double started, pausedAt = -1;

		public bool isPlaying
		{
			get { return on && pausedAt < 0 && clip != null && (loop || (Time.real - started) * Math.Abs(pitch) < clip.length); }
		}
		public void Play()
		{
			if (clip == null) return;
			on = true;
			started = Time.real;
			pausedAt = -1;
		}
		public void Stop() { on = false; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = Time.real; }
	}
}
