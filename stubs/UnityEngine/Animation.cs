// Stands in for the Unity engine: Animation, AnimationClip, AnimationCurve and Animator. Nothing is
// animated: Play records the clip and isPlaying answers; curves evaluate for real.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;

		public bool isPlaying { get { return playing != null; } }

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		public bool Play() { return Play(clip != null ? clip.name : ""); }

		/// <summary>
		/// Play stores the name and answers true even when no clip of that name was added, whereas
		/// Unity answers false when there is no clip to play. Nothing advances here, so isPlaying
		/// stays true until Stop.
		/// </summary>
		public bool Play(string animation)
		{
			playing = animation;
			if (clips.TryGetValue(animation, out AnimationClip c)) clip = c;
			return true;
		}

		public bool IsPlaying(string name) { return playing == name; }

		public void Stop() { playing = null; }
	}

	public class AnimationClip : Object
	{
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves[relativePath + "|" + type.Name + "|" + propertyName] = curve;
		}

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		Keyframe[] _keys;
		public WrapMode preWrapMode, postWrapMode;

		public AnimationCurve(params Keyframe[] keys) { _keys = keys.OrderBy(k => k.time).ToArray(); }

		public Keyframe[] keys { get { return (Keyframe[])_keys.Clone(); } set { _keys = value.OrderBy(k => k.time).ToArray(); } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		// Cubic Hermite between the keys; outside them the end value holds, or the curve repeats with Loop.
		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0f;
			Keyframe first = _keys[0], last = _keys[_keys.Length - 1];
			float span = last.time - first.time;
			// Only postWrapMode Loop is read. preWrapMode is ignored, so the first value holds
			// before the first key, and PingPong holds the last value after the end. Unity repeats
			// the curve before the first key with a Loop pre-wrap and mirrors it with PingPong.
			if (time > last.time && postWrapMode == WrapMode.Loop && span > 0f) time = first.time + (time - first.time) % span;
			if (time <= first.time) return first.value;
			if (time >= last.time) return last.value;
			int i = 0;
			while (_keys[i + 1].time < time) i++;
			Keyframe a = _keys[i], b = _keys[i + 1];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state_name;
		public bool IsName(string name) { return state_name == name; }
	}

	// No controller asset is loaded: one base layer, whose state has no name; parameters keep their values.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> layer_weights = new Dictionary<int, float>();

		public int layerCount { get { return 1; } }
		public float speed = 1f;
		public Vector3 deltaPosition { get { return Vector3.zero; } }
		public Quaternion deltaRotation { get { return Quaternion.identity; } }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { layer_weights[layerIndex] = weight; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
	}
}
