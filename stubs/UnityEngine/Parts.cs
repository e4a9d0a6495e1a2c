// Stand-in for the Unity engine (UnityEngine.dll): the parts a car is built from. Nothing is drawn
// or heard; each part keeps the state that scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		/// <summary>The length of one particle cycle, in seconds.</summary>
		public float duration = 5;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		private readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Linear between keys, and the first or last key's value outside them.</summary>
		public float Evaluate(float time)
		{
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
