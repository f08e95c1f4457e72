// Stand-in for the Unity engine's Animation: placeholder clips that only keep time. Each clip's length
// and events come from Assets/Resources/animations.txt, one clip a line: "name length [time function arg]..."
// (an unknown clip lasts one second). An event calls function(arg) on the object's components.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationState
	{
		public string name;
		public float time, speed = 1f, weight, length = 1f;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		internal List<(float time, string function, string arg)> m_events = new List<(float, string, string)>();
	}

	public class Animation : Behaviour
	{
		static Dictionary<string, string[]> s_clips;
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		public WrapMode wrapMode;

		static string[] clip(string name) {
			if (s_clips == null) {
				s_clips = new Dictionary<string, string[]>();
				TextAsset t = Resources.Load("animations") as TextAsset;
				if (t != null)
					foreach (string l in t.text.Split('\n')) {
						string[] w = l.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
						if (w.Length > 1) s_clips[w[0]] = w;
					}
			}
			return s_clips.TryGetValue(name, out string[] c) ? c : null;
		}

		internal override void copied() { m_states = new Dictionary<string, AnimationState>(); }

		/// <summary>
		/// Any name gets a state here, made and kept on first use; Unity gives null for a clip the
		/// Animation does not hold.
		/// </summary>
		public AnimationState this[string name] {
			get {
				if (!m_states.TryGetValue(name, out AnimationState s)) {
					s = m_states[name] = new AnimationState { name = name };
					string[] c = clip(name);
					if (c != null) {
						s.length = float.Parse(c[1], CultureInfo.InvariantCulture);
						for (int i = 2; i + 2 < c.Length; i += 3)
							s.m_events.Add((float.Parse(c[i], CultureInfo.InvariantCulture), c[i + 1], c[i + 2]));
					}
				}
				return s;
			}
		}

		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer) {
			AnimationState s = this[name];
			foreach (AnimationState o in m_states.Values)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			s.enabled = true;
			s.time = 0f;
			s.weight = 1f;
			return true;
		}
		/// <summary>
		/// Switches at once with no fade; Unity blends over fade seconds.
		/// </summary>
		public void CrossFade(string name, float fade = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(name, mode); }
		public void Stop() { foreach (AnimationState s in m_states.Values) s.enabled = false; }

		internal void advance(float dt) {
			foreach (AnimationState s in new List<AnimationState>(m_states.Values)) {
				if (!s.enabled) continue;
				float from = s.time;
				s.time += dt * s.speed;
				foreach (var e in s.m_events)
					if (e.time > from && e.time <= s.time || from == 0f && e.time == 0f) gameObject.SendMessage(e.function, e.arg);
				if (s.time >= s.length) {
					WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
					// PingPong wraps like Loop here, where Unity plays the clip back and forth.
					if (w == WrapMode.Loop || w == WrapMode.PingPong) s.time -= s.length;
					else if (w == WrapMode.ClampForever) s.time = s.length;
					else { s.time = s.length; s.enabled = false; }
				}
			}
		}
	}
}
