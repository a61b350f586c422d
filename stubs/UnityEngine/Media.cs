// Stand-in for the Unity engine's animation, sound, particle and rendering components. Nothing is
// drawn or heard: each keeps the state the game sets so that it can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keeps the parameters and triggers set on it.</summary>
	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		internal override Component Clone() {
			Animator a = (Animator)base.Clone();
			a.parameters = new Dictionary<string, object>(parameters);
			return a;
		}

		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		/// <summary>A bool, or a trigger that was set.</summary>
		public bool GetBool(string name) {
			object v;
			return parameters.TryGetValue(name, out v) && (bool)v;
		}
	}

	/// <summary>A silent clip of a length.</summary>
	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays for its clip's length, or until stopped when it loops.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float startedAt;

		public bool isPlaying {
			get { return playing && clip != null && (loop || Engine.realTime < startedAt + clip.length); }
		}

		public void Play() {
			playing = clip != null;
			startedAt = Engine.realTime;
		}

		public void Stop() {
			playing = false;
		}

		internal override void EngineEnable(bool on) {
			if (!on) Stop();
			else if (playOnAwake) Play();
		}
	}

	public class ParticleSystem : Component {
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { Stop(); }
	}

	public class Renderer : Component {
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Sprite : Object {
		public Sprite(string name) {
			this.name = name;
		}
	}

	public class Texture2D : Object {
	}

	public class GUITexture : Behaviour {
		public Texture2D texture;
	}
}
