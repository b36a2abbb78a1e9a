// Stand-in for what the Unity player does around the scripts: the one world of objects, their
// life cycle, the player loop on simulated time, scenes by index, Instantiate's cloning and
// pointer events. The program's start drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Every frame moves time on by this fixed step, whereas Unity's frame time varies with how
		/// long each real frame takes.
		/// </summary>
		public const float FrameTime = 0.02f;

		/// <summary>The saved-data file; a setting, so tests can point it at a temporary one.</summary>
		public static string PrefsFile = Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? System.IO.Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

		/// <summary>Exceptions the scripts threw; Unity logs them and plays on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static int frameCount;
		public static int activeScene = -1;
		public static bool quitRequested;

		static int holdAwake;
		static bool inFrame;
		static int? pendingScene;
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Transform> roots = new List<Transform>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, double due, int frame)> invokes = new List<(MonoBehaviour, string, double, int)>();
		static readonly List<(Object target, double due)> destroyQueue = new List<(Object, double)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Every live object, in hierarchy order (the last is drawn on top).</summary>
		public static List<GameObject> Objects
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (Transform root in roots.ToList())
				{
					AddTree(root, list);
				}
				return list;
			}
		}

		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.children)
			{
				AddTree(child, list);
			}
		}

		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		/// <summary>Builds objects as a scene load does: Awake and OnEnable once all are built.</summary>
		public static void Build(Action build)
		{
			Build(build, () => objects.ToList());
		}

		/// <summary>Builds, then wakes the given objects once no outer build holds them.</summary>
		internal static void Build(Action build, Func<List<GameObject>> toWake)
		{
			holdAwake++;
			try
			{
				build();
			}
			finally
			{
				holdAwake--;
			}
			if (holdAwake == 0)
			{
				foreach (GameObject go in toWake())
				{
					if (go.activeInHierarchy)
					{
						Wake(go);
					}
				}
			}
		}

		internal static void RequestScene(int index)
		{
			pendingScene = index;
			// A scene requested between frames loads at once here, and one requested during a
			// frame loads at that frame's end; Unity's SceneManager.LoadScene finishes loading in
			// the next frame.
			if (!inFrame)
			{
				LoadPendingScene();
			}
		}

		static void LoadPendingScene()
		{
			int index = pendingScene.Value;
			pendingScene = null;
			foreach (Transform root in roots.ToList())
			{
				if (!root.gameObject.keptOnLoad)
				{
					DestroyNow(root.gameObject);
				}
			}
			activeScene = index;
			Build(scenes[index]);
		}

		/// <summary>Destroys the whole world and starts time again.</summary>
		public static void Reset()
		{
			foreach (Transform root in roots.ToList())
			{
				DestroyNow(root.gameObject);
			}
			objects.Clear();
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			activeScene = -1;
			quitRequested = false;
			frameCount = 0;
			Time.now = 0;
			Input.pressed.Clear();
			Input.buttonHeld = false;
		}

		/// <summary>One frame: Start, Update, coroutines, invokes, tweens, then deferred destroys.</summary>
		public static void Frame()
		{
			inFrame = true;
			frameCount++;
			Time.now += FrameTime;
			Time.sinceStartup += FrameTime;
			List<MonoBehaviour> toStart;
			while ((toStart = Behaviours().FindAll(b => b.awoken && !b.started && b.isActiveAndEnabled)).Count > 0)
			{
				foreach (MonoBehaviour b in toStart)
				{
					if (!b.destroyed && !b.started && b.isActiveAndEnabled)
					{
						b.started = true;
						if (Call(b, "Start") is IEnumerator routine)
						{
							b.StartCoroutine(routine);
						}
					}
				}
			}
			// Only Start and Update reach the scripts in a frame here; Unity's FixedUpdate,
			// LateUpdate and other per-frame messages are never called.
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && !b.destroyed && b.isActiveAndEnabled)
				{
					Call(b, "Update");
				}
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.owner.destroyed)
				{
					coroutines.Remove(co);
				}
				else if (co.Ready && !Step(co))
				{
					coroutines.Remove(co);
				}
			}
			foreach (var invoke in invokes.ToList())
			{
				if (invoke.owner.destroyed)
				{
					invokes.Remove(invoke);
				}
				else if (Time.now >= invoke.due - 1e-6 && frameCount > invoke.frame && invokes.Remove(invoke))
				{
					Call(invoke.owner, invoke.method);
				}
			}
			foreach (iTween tween in Behaviours().OfType<iTween>())
			{
				if (!tween.destroyed && tween.gameObject.activeInHierarchy)
				{
					Guard(tween.Tick);
				}
			}
			foreach (var item in destroyQueue.ToList())
			{
				if (Time.now >= item.due - 1e-6)
				{
					destroyQueue.Remove(item);
					DestroyNow(item.target);
				}
			}
			Input.pressed.Clear();
			inFrame = false;
			if (pendingScene.HasValue)
			{
				LoadPendingScene();
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
		}

		// ---- input ----

		public static void SetPointer(Vector3 position, bool held)
		{
			Input.pointer = position;
			Input.buttonHeld = held;
		}

		public static void PressKey(KeyCode key)
		{
			Input.pressed.Add(key);
		}

		/// <summary>The topmost active object under the point with a component of type T.</summary>
		public static GameObject PointerTarget<T>(Vector3 point)
		{
			return Objects.LastOrDefault(go => go.activeInHierarchy && go.GetComponent<T>() != null && Contains((RectTransform)go.transform, point));
		}

		static bool Contains(RectTransform t, Vector3 point)
		{
			Vector3 scale = t.lossyScale;
			Vector3 center = t.position;
			float halfWidth = Math.Abs(t.sizeDelta.x * scale.x) / 2;
			float halfHeight = Math.Abs(t.sizeDelta.y * scale.y) / 2;
			// This hit test takes the transform's position as the rect's centre and ignores
			// rotation, while Unity's rect hit test honours the pivot and rotation.
			return halfWidth > 0 && halfHeight > 0 && Math.Abs(point.x - center.x) <= halfWidth && Math.Abs(point.y - center.y) <= halfHeight;
		}

		/// <summary>Sends an event to every component of the object that handles it, as ExecuteEvents does.</summary>
		public static void Send<T>(GameObject target, Action<T> handler)
		{
			if (target == null)
			{
				return;
			}
			foreach (T component in target.GetComponents<T>())
			{
				Guard(() => handler(component));
			}
		}

		// ---- life cycle ----

		internal static void Created(GameObject go)
		{
			objects.Add(go);
			roots.Add(go.transform);
		}

		internal static void Unroot(Transform t)
		{
			if (t.parentTransform != null)
			{
				t.parentTransform.children.Remove(t);
			}
			else
			{
				roots.Remove(t);
			}
		}

		internal static void Reroot(Transform t)
		{
			roots.Add(t);
		}

		internal static void ComponentAdded(Component component)
		{
			if (holdAwake == 0 && component.gameObject.activeInHierarchy)
			{
				Wake(component.gameObject);
			}
		}

		/// <summary>Awake, then OnEnable, for the object's components that have not had them.</summary>
		static void Wake(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
				if (b.enabled && !b.enableCalled && !b.destroyed)
				{
					b.enableCalled = true;
					Call(b, "OnEnable");
				}
			}
		}

		internal static List<GameObject> Tree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(go.transform, list);
			return list;
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (after && !before && holdAwake == 0)
			{
				foreach (GameObject child in Tree(go))
				{
					Wake(child);
				}
			}
			else if (before && !after)
			{
				foreach (GameObject child in Tree(go))
				{
					foreach (MonoBehaviour b in child.components.OfType<MonoBehaviour>().ToList())
					{
						Disable(b);
						StopCoroutines(b);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (behaviour is MonoBehaviour b)
			{
				if (b.enabled && b.gameObject.activeInHierarchy && holdAwake == 0)
				{
					Wake(b.gameObject);
				}
				else if (!b.enabled)
				{
					Disable(b);
				}
			}
		}

		static void Disable(MonoBehaviour b)
		{
			if (b.enableCalled)
			{
				b.enableCalled = false;
				Call(b, "OnDisable");
			}
		}

		internal static void DestroyLater(Object target, float delay)
		{
			destroyQueue.Add((target, Time.now + delay));
		}

		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed)
			{
				return;
			}
			if (target is GameObject go)
			{
				List<GameObject> tree = Tree(go);
				List<MonoBehaviour> behaviours = tree.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
				behaviours.ForEach(Disable);
				foreach (MonoBehaviour b in behaviours)
				{
					if (b.awoken && !b.destroyed)
					{
						Call(b, "OnDestroy");
					}
				}
				Unroot(go.transform);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					g.components.ForEach(c => c.destroyed = true);
					objects.Remove(g);
				}
			}
			else if (target is Component component)
			{
				if (component is MonoBehaviour b)
				{
					Disable(b);
					if (b.awoken)
					{
						Call(b, "OnDestroy");
					}
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
			else
			{
				target.destroyed = true;
			}
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				co.done = true;
				return co;
			}
			if (Step(co))
			{
				coroutines.Add(co);
			}
			return co;
		}

		static bool Step(Coroutine co)
		{
			try
			{
				return co.Step();
			}
			catch (Exception e)
			{
				co.done = true;
				Fail(e);
				return false;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner))
			{
				co.done = true;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add((owner, method, Time.now + delay, inFrame ? frameCount : frameCount - 1));
		}

		internal static void CancelInvokes(MonoBehaviour owner)
		{
			invokes.RemoveAll(i => i.owner == owner);
		}

		// ---- reflection ----

		/// <summary>The most derived method of that name and parameter count, at any visibility.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			if (!methods.TryGetValue((type, name, parameterCount), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
				}
				methods[(type, name, parameterCount)] = found;
			}
			return found;
		}

		static object Call(MonoBehaviour target, string name)
		{
			MethodInfo method = FindMethod(target.GetType(), name, 0);
			object result = null;
			if (method != null)
			{
				Guard(() => result = method.Invoke(target, null));
			}
			return result;
		}

		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Fail(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
		}

		static void Fail(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}
	}

	/// <summary>Instantiate: clones a hierarchy with new components, copying their serialized fields.</summary>
	static class Cloner
	{
		internal static GameObject GameObjectOf(Object o)
		{
			return o as GameObject ?? ((Component)o).gameObject;
		}

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = GameObjectOf(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			Host.Build(() =>
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = source.transform.position;
				if (parent != null)
				{
					clone.transform.localPosition = source.transform.localPosition;
					clone.transform.SetParent(parent, false);
				}
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component c && !(c is Transform))
					{
						CopyFields(c, (Component)pair.Value, map);
					}
				}
			}, () => Host.Tree(clone));
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfFlag = source.activeSelfFlag;
			copy.tag = source.tag;
			RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.localEulerAngles = from.localEulerAngles;
			to.sizeDelta = from.sizeDelta;
			if (parent != null)
			{
				Host.Unroot(to);
				to.parentTransform = parent;
				parent.children.Add(to);
			}
			map[source] = copy;
			map[from] = to;
			foreach (Component component in source.components.Skip(1))
			{
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(made);
				map[component] = made;
			}
			foreach (Transform child in from.children)
			{
				CloneTree(child.gameObject, to, map);
			}
			return copy;
		}

		/// <summary>As Unity's serializer, leaves no serialized field of a serializable class null.</summary>
		internal static void FillSerializedObjects(Component component)
		{
			foreach (FieldInfo field in SerializedFields(component.GetType()))
			{
				Type type = field.FieldType;
				if (field.GetValue(component) == null && type.IsClass && !type.IsAbstract && !type.IsArray && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && IsSerializable(type))
				{
					field.SetValue(component, Activator.CreateInstance(type));
				}
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && IsSerializable(field.FieldType))
					{
						yield return field;
					}
				}
			}
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			if (source is Behaviour b)
			{
				((Behaviour)target).enabledFlag = b.enabledFlag;
			}
			foreach (FieldInfo field in SerializedFields(source.GetType()))
			{
				field.SetValue(target, Copy(field.GetValue(source), map));
			}
		}

		static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				return IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(type.GetGenericArguments()[0]);
			}
			bool system = type.Namespace != null && type.Namespace.StartsWith("System");
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| (type.IsDefined(typeof(SerializableAttribute), false) && !system && !typeof(Delegate).IsAssignableFrom(type));
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Array array:
					Array arrayCopy = (Array)array.Clone();
					for (int i = 0; i < array.Length; i++)
					{
						arrayCopy.SetValue(Copy(array.GetValue(i), map), i);
					}
					return arrayCopy;
				case IList list when value.GetType().IsGenericType:
					IList listCopy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
					{
						listCopy.Add(Copy(item, map));
					}
					return listCopy;
				case Events.UnityEventBase unityEvent:
					return unityEvent.CloneWith(o => (Object)Copy(o, map));
				// An instance of a serializable class falls through to here, so the clone and the
				// original share one object; Unity's Instantiate gives the clone its own copy.
				default:
					return value;
			}
		}
	}
}
