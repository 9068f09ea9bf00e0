// Stand-in for DOTween (DG.Tweening): the tween calls the game makes. Tweens interpolate each frame
// of the engine stand-in's loop; From() sets the start value at once, as DOTween does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutCirc, InBack }

	public enum LoopType { Restart, Yoyo }

	public class Tween
	{
		internal UnityEngine.Object target;
		internal Func<Vector4> getter;
		internal Action<Vector4> setter;
		internal Vector4 start, end;
		internal float duration, elapsed;
		internal bool begun;
		int loops = 1;
		LoopType loopType;
		/// <summary>
		/// With no SetEase the ease stays Linear, unlike DOTween, whose default ease is OutQuad.
		/// </summary>
		Ease ease;
		TweenCallback onComplete;

		public Tween SetEase(Ease ease) { this.ease = ease; return this; }

		/// <summary>
		/// A loop count of -1 makes the total time negative, so the tween ends on its first frame,
		/// unlike DOTween, where -1 loops forever.
		/// </summary>
		public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }

		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

		/// <summary>The given end value becomes the start, set at once; the current value becomes the end.</summary>
		public Tween From()
		{
			begun = true;
			start = end;
			end = getter();
			setter(start);
			return this;
		}

		/// <summary>Advances the tween; true once it has completed or its target is gone.</summary>
		internal virtual bool Advance(float dt)
		{
			if (target == null) return true;
			if (!begun)
			{
				begun = true;
				start = getter();
			}
			elapsed += dt;
			float total = duration * loops;
			if (elapsed >= total - 1e-5f)
			{
				bool reversed = loopType == LoopType.Yoyo && loops % 2 == 0;
				setter(reversed ? start : end);
				onComplete?.Invoke();
				return true;
			}
			int loop = (int)(elapsed / duration);
			float t = (elapsed - loop * duration) / duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
			setter(Vector4.Lerp(start, end, Eased(t)));
			return false;
		}

		float Eased(float t)
		{
			switch (ease)
			{
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InBack: return 2.70158f * t * t * t - 1.70158f * t * t;
				default: return t;
			}
		}

		internal void Complete() { onComplete?.Invoke(); }
	}

	public class Sequence : Tween
	{
		readonly List<Tween> parts = new List<Tween>();

		public Sequence Append(Tween tween)
		{
			DOTween.running.Remove(tween);
			parts.Add(tween);
			return this;
		}

		internal override bool Advance(float dt)
		{
			while (parts.Count > 0 && parts[0].Advance(dt)) { parts.RemoveAt(0); dt = 0; }
			if (parts.Count > 0) return false;
			Complete();
			return true;
		}
	}

	/// <summary>Four floats, enough for a position, a scale or a colour.</summary>
	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 Lerp(Vector4 a, Vector4 b, float t)
		{
			return new Vector4(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
		}
		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
	}

	public static class DOTween
	{
		internal static List<Tween> running = new List<Tween>();

		public static Sequence Sequence()
		{
			var s = new Sequence();
			running.Add(s);
			return s;
		}

		internal static Tween To(UnityEngine.Object target, Func<Vector4> getter, Action<Vector4> setter, Vector4 end, float duration)
		{
			var t = new Tween { target = target, getter = getter, setter = setter, end = end, duration = duration };
			running.Add(t);
			return t;
		}

		/// <summary>Called by the engine stand-in once a frame.</summary>
		internal static void Step(float dt)
		{
			foreach (Tween t in running.ToList())
			{
				if (t.Advance(dt)) running.Remove(t);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOScale(this Transform t, Vector3 end, float duration)
		{
			return DOTween.To(t, () => t.localScale, v => t.localScale = v, end, duration);
		}

		public static Tween DOMove(this Transform t, Vector3 end, float duration)
		{
			return DOTween.To(t, () => t.position, v => t.position = v, end, duration);
		}

		public static Tween DOLocalMoveX(this Transform t, float end, float duration)
		{
			return DOTween.To(t, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(end, t.localPosition.y, t.localPosition.z), duration);
		}

		public static Tween DOLocalMoveY(this Transform t, float end, float duration)
		{
			return DOTween.To(t, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(t.localPosition.x, end, t.localPosition.z), duration);
		}

		public static Tween DOFade(this Image image, float end, float duration)
		{
			return DOTween.To(image, () => new Vector4(0, 0, 0, image.color.a), v => image.color = new Color(image.color.r, image.color.g, image.color.b, v.w), new Vector4(0, 0, 0, end), duration);
		}
	}
}
