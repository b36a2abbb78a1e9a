// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events), pointer events
// (UnityEngine.EventSystems) and scene loading (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A listener set like the Inspector's: a target object, a method name and an optional argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public void AddPersistentListener(Object target, string methodName)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
		}

		/// <summary>A call with no argument of its own passes on the event's value, where the method takes one.</summary>
		protected void InvokePersistent(object[] eventArgs)
		{
			foreach (PersistentCall call in persistentCalls.ToList())
			{
				if (call.target == null)
				{
					continue;
				}
				object[] args = call.hasArgument ? new[] { call.argument } : eventArgs;
				MethodInfo method = Host.FindMethod(call.target.GetType(), call.methodName, args.Length) ?? Host.FindMethod(call.target.GetType(), call.methodName, 0);
				method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
			}
		}

		internal UnityEventBase CloneWith(Func<Object, Object> remap)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
			copy.persistentCalls = persistentCalls.Select(c => new PersistentCall { target = remap(c.target), methodName = c.methodName, argument = c.argument, hasArgument = c.hasArgument }).ToList();
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		UnityAction listeners;

		public void AddListener(UnityAction call) { listeners += call; }
		public void RemoveListener(UnityAction call) { listeners -= call; }

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			listeners?.Invoke();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call) { listeners += call; }
		public void RemoveListener(UnityAction<T0> call) { listeners -= call; }

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			listeners?.Invoke(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public void SetNativeSize()
		{
			if (sprite != null)
			{
				rectTransform.sizeDelta = sprite.rect.size;
			}
		}
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField]
		bool on;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on != value)
				{
					on = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;

		/// <summary>
		/// This constructor takes a position, unlike Unity, whose constructor takes the EventSystem
		/// instead.
		/// </summary>
		public PointerEventData(Vector2 position)
		{
			this.position = position;
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame when called during one, else at once.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Host.RequestScene(sceneBuildIndex);
		}
	}
}
