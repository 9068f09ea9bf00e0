// Stand-in for the Unity engine's UI (UnityEngine.UI): Text, Image and Button with its onClick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.black;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// This stub returns the Image on the same GameObject, whereas Unity's Button.image returns
		/// its targetGraphic cast to Image.
		/// </summary>
		public Image image { get { return GetComponent<Image>(); } }

		/// <summary>Listeners named by a prefab (component, method, argument) and ones added in code.</summary>
		public class ButtonClickedEvent
		{
			internal List<(Object target, MethodInfo method, object arg)> persistent = new List<(Object, MethodInfo, object)>();
			List<Action> listeners = new List<Action>();

			public void AddListener(Action call) { listeners.Add(call); }

			public void Invoke()
			{
				foreach (var (target, method, arg) in persistent.ToList())
				{
					Object receiver = target ?? GameObject.ActiveObjects().SelectMany(g => g.components).First(c => method.ReflectedType.IsInstanceOfType(c));
					try { method.Invoke(receiver, arg == null ? null : new[] { arg }); }
					catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				}
				foreach (Action call in listeners.ToList()) call();
			}

			internal ButtonClickedEvent Remap(Dictionary<Object, Object> map)
			{
				var copy = new ButtonClickedEvent();
				foreach (var (target, method, arg) in persistent)
					copy.persistent.Add((target != null && map.TryGetValue(target, out Object t) ? t : target, method, arg));
				return copy;
			}
		}
	}
}
