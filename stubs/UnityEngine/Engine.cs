// Stand-in for the Unity engine (UnityEngine): the frame loop that Unity runs, called by the host
// program. One Frame() runs Start, Update, coroutines and tweens with a fixed time step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static float timeStep = 0.02f;

		internal static List<GameObject> roots = new List<GameObject>();
		internal static int deferred;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static long frameCount;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Runs one frame: a pending scene load, Start, Update, coroutines, then tweens.</summary>
		public static void Frame()
		{
			SceneManagement.SceneManager.LoadPending();
			frameCount++;
			Time.time = (float)(frameCount * (double)timeStep);

			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
			{
				if (mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
				else if (co.wakeTime <= Time.time + 1e-4) Step(co);
			}
			DG.Tweening.DOTween.Step(timeStep);
			Input.EndFrame();
			SceneManagement.SceneManager.LoadPending();
		}

		public static void RunFor(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / timeStep - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return GameObject.ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Activate(GameObject go)
		{
			if (deferred > 0) return;
			foreach (GameObject g in GameObject.Descendants(go, true).ToList())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Activate(mb);
		}

		internal static void Activate(Component c)
		{
			if (deferred > 0 || !(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled) Call(mb, "OnEnable");
		}

		/// <summary>Builds objects with Awake and OnEnable held back until all is built, as a scene load does.</summary>
		internal static void Build(Action build, Func<IEnumerable<GameObject>> builtRoots)
		{
			deferred++;
			try { build(); }
			finally { deferred--; }
			if (deferred == 0) foreach (GameObject g in builtRoots().ToList()) Activate(g);
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			var key = (mb.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = mb.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(mb, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (Step(co)) coroutines.Add(co);
			return co;
		}

		static bool Step(Coroutine co)
		{
			if (!co.routine.MoveNext())
			{
				coroutines.Remove(co);
				return false;
			}
			var wait = co.routine.Current as WaitForSeconds;
			co.wakeTime = Time.time + (wait != null ? wait.seconds : timeStep / 2);
			return true;
		}

		internal static void Unload()
		{
			foreach (GameObject go in roots.Where(r => !r.persistent).ToList()) go.DestroyTree();
			coroutines.RemoveAll(c => c.owner == null);
		}
	}

	public static class Time
	{
		public static float time;
	}
}
