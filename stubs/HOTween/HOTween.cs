// Stand-in for HOTween (Holoville.HOTween): HOTween.To tweens a named field or property
// (Vector3, Quaternion or Color) of its target once per engine frame by Time.deltaTime, with ease,
// loops (-1 = forever; Yoyo runs back and forth) and an OnComplete fired once after the last loop.
// A tween whose target is a destroyed UnityEngine.Object is dropped silently.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween {

	// EaseOutQuad is the ease of a tween that names none.
	public enum EaseType { Linear, EaseOutQuad, EaseInOutQuad, EaseOutBounce }

	public enum LoopType { Yoyo }

	public static class HOTween {
		static List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(object target, float duration, TweenParms parms) {
			Tweener tw = new Tweener(target, duration, parms);
			tweens.Add(tw);
			// Subscribed once: removing first keeps it to a single listener.
			EngineLoop.onFrame -= Tick;
			EngineLoop.onFrame += Tick;
			return tw;
		}

		internal static void Remove(Tweener tw) {
			tweens.Remove(tw);
		}

		static void Tick() {
			foreach (Tweener tw in tweens.ToArray()) {
				if (!tweens.Contains(tw)) continue;
				if (tw.target is Object && (Object)tw.target == null) {
					tweens.Remove(tw);
					continue;
				}
				tw.Advance(Time.deltaTime);
			}
		}
	}

	public class TweenParms {
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal) {
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Ease(EaseType easeType) {
			ease = easeType;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType) {
			this.loops = loops;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function) {
			onComplete = function;
			return this;
		}
	}

	public class Tweener {
		internal object target;
		float duration;
		TweenParms parms;
		MemberInfo[] members;
		object[] from;
		float elapsed;

		public bool isComplete { get; private set; }

		internal Tweener(object target, float duration, TweenParms parms) {
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			members = new MemberInfo[parms.props.Count];
			from = new object[parms.props.Count];
			for (int i = 0; i < members.Length; i++) {
				string name = parms.props[i].Key;
				members[i] = (MemberInfo)target.GetType().GetProperty(name) ?? target.GetType().GetField(name);
				from[i] = Get(members[i]);
			}
		}

		public void Kill() {
			HOTween.Remove(this);
		}

		// Jumps to the given time (counted over all loops) and applies the values there.
		public void GoTo(float time) {
			elapsed = 0;
			Advance(time);
		}

		internal void Advance(float dt) {
			if (isComplete) return;
			elapsed += dt;
			bool done = parms.loops >= 0 && elapsed >= duration * parms.loops;
			float e = done ? duration * parms.loops : elapsed;
			int loop = Mathf.Min((int)(e / duration), done ? parms.loops - 1 : int.MaxValue);
			float t = (e - loop * duration) / duration;
			if (loop % 2 == 1) t = 1f - t;
			float k = Eased(parms.ease, t);
			for (int i = 0; i < members.Length; i++) {
				Set(members[i], Lerp(from[i], parms.props[i].Value, k));
			}
			if (done) {
				isComplete = true;
				HOTween.Remove(this);
				if (parms.onComplete != null) parms.onComplete();
			}
		}

		static float Eased(EaseType ease, float t) {
			switch (ease) {
				case EaseType.Linear:
					return t;
				case EaseType.EaseOutQuad:
					return 1f - (1f - t) * (1f - t);
				case EaseType.EaseInOutQuad:
					return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
				default:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
			}
		}

		static object Lerp(object a, object b, float k) {
			if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * k;
			if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, k);
			return Color.Lerp((Color)a, (Color)b, k);
		}

		object Get(MemberInfo m) {
			PropertyInfo p = m as PropertyInfo;
			return p != null ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
		}

		void Set(MemberInfo m, object value) {
			PropertyInfo p = m as PropertyInfo;
			if (p != null) p.SetValue(target, value);
			else ((FieldInfo)m).SetValue(target, value);
		}
	}
}

namespace Holoville.HOTween.Core {
	public static class TweenDelegate {
		public delegate void TweenCallback();
	}
}

// The game imports this namespace without using anything from it; a type makes it exist.
namespace Holoville.HOTween.Plugins {
	static class PluginsNamespace { }
}
