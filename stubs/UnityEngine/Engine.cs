// Stand-in for the Unity engine: the part of Unity that runs a game, with the calls that the host
// program makes in Unity's place (scenes, the frame loop, input, prefabs and resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Step advances the clock by this fixed 1/60 s times Time.timeScale, whereas Unity
		/// measures the real time each frame takes.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Routine> routines = new List<Routine>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> awakeQueue;
		static string pendingScene;

		class Routine { public MonoBehaviour owner; public string method; public IEnumerator body; public int frame; public float time; public WWW www; }
		class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }

		public static string loadedScene { get; private set; }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		public static void AddResource(string name, Object asset) { resources[name] = asset; }

		// Takes a host-made object out of the scene: a prefab gets no messages, no physics and is not found.
		public static GameObject MakePrefab(GameObject go)
		{
			go.inScene = false;
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
			return go;
		}

		// Forgets every object, timer and input state, as a fresh start of the player does.
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear();
			Physics.pairs.Clear();
			resources.Clear();
			pendingScene = null; loadedScene = null; awakeQueue = null;
			Time.time = 0; Time.timeScale = 1; Time.frameCount = 0; Time.deltaTime = FrameTime;
			Input.Clear();
			PlayerPrefs.values = null;
		}

		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!Kept(go)) DestroyNow(go);
			loadedScene = name;
			awakeQueue = new List<Component>();
			builder();
			List<Component> queued = awakeQueue;
			awakeQueue = null;
			foreach (Component c in queued)
				if (c.gameObject.inScene && !c.destroyed) Call(c, "Awake", null);
		}

		internal static void RequestScene(string name)
		{
			if (HasScene(name)) pendingScene = name;
			else LoadScene(name);
		}

		static bool Kept(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.keep) return true;
			return false;
		}

		// One frame: Start, Update, the trigger pass, animations, due invokes and coroutines,
		// LateUpdate, then delayed destroys and a pending scene load.
		public static void Step()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.BeginFrame();

			foreach (Component c in components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && !m.started && Runs(m))
				{
					m.started = true;
					Call(m, "Start", null);
				}
			}
			Message("Update");
			Physics.TriggerPass();
			foreach (Component c in components.ToArray())
			{
				Animation a = c as Animation;
				if (a != null && a.gameObject.live) a.Advance(Time.deltaTime);
			}
			RunInvokes();
			RunRoutines();
			Message("LateUpdate");

			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.live; }

		static void Message(string method)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.started && Runs(m)) Call(m, method, null);
			}
		}

		// Calls a method of the component's class or of its base classes, private ones too. An
		// exception is logged and ends only this call.
		internal static bool Call(Component target, string method, object argument)
		{
			MethodInfo info = Find(target.GetType(), method);
			if (info == null) return false;
			try
			{
				info.Invoke(target, info.GetParameters().Length == 0 ? null : new object[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static MethodInfo Find(Type type, string method)
		{
			string key = type.FullName + ":" + method;
			MethodInfo info;
			if (methods.TryGetValue(key, out info)) return info;
			for (Type t = type; t != null && info == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == method && m.GetParameters().Length <= 1) { info = m; break; }
			methods[key] = info;
			return info;
		}

		internal static Component Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.components.Add(c);
			components.Add(c);
			Collider collider = c as Collider;
			if (collider != null) collider.id = ++Physics.lastId;
			return c;
		}

		// Awake runs at once, but while a scene is being built it waits until the whole scene is built.
		internal static void Awake(Component c)
		{
			if (!(c is MonoBehaviour) || !c.gameObject.inScene) return;
			if (awakeQueue != null) awakeQueue.Add(c);
			else Call(c, "Awake", null);
		}

		internal static GameObject Copy(GameObject original)
		{
			return Copy(original, original.transform.position, original.transform.rotation);
		}

		// Copies a game object with its children and components: public fields (every field of the
		// engine's own components) are copied, references into the copied hierarchy point at the copies.
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyHierarchy(original, null, map, pairs);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic || t.Assembly == typeof(Engine).Assembly)
							f.SetValue(pair.Value, MapValue(f.GetValue(pair.Key), map));
				pair.Value.AfterCopy();
			}
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				MonoBehaviour m = pair.Value as MonoBehaviour;
				if (m != null) m.started = false;
				Awake(pair.Value);
			}
			return copy;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag; copy.layer = source.layer; copy.isStatic = source.isStatic;
			copy.SetActive(source.activeSelf);
			copy.transform.parent = parent;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component added = Attach(copy, (Component)Activator.CreateInstance(c.GetType()));
				map[c] = added;
				pairs.Add(new KeyValuePair<Component, Component>(c, added));
			}
			foreach (Transform child in source.transform.children)
				CopyHierarchy(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array clone = (Array)array.Clone();
				for (int i = 0; i < clone.Length; i++) clone.SetValue(MapValue(array.GetValue(i), map), i);
				return clone;
			}
			return value;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			obj.destroyed = true;
			if ((object)go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) { c.destroyed = true; components.Remove(c); }
				go.transform.parent = null;
				objects.Remove(go);
			}
			else if ((object)component != null)
			{
				component.gameObject.components.Remove(component);
				components.Remove(component);
			}
		}

		// method is the name that StartCoroutine(string) was given, else null.
		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string method)
		{
			Routine r = new Routine { owner = owner, body = body, method = method };
			routines.Add(r);
			Resume(r);
		}

		internal static void StartRoutine(MonoBehaviour owner, string method)
		{
			StartRoutine(owner, (IEnumerator)Find(owner.GetType(), method).Invoke(owner, null), method);
		}

		internal static void StopRoutines(MonoBehaviour owner, string method)
		{
			routines.RemoveAll(r => r.owner == owner && r.method == method);
		}

		static void Resume(Routine r)
		{
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more) { routines.Remove(r); return; }
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			// Anything yielded other than WaitForSeconds or WWW, a yielded Coroutine included,
			// waits just one frame here; Unity waits for a yielded Coroutine to finish.
			r.frame = Time.frameCount + 1;
			r.time = wait != null ? Time.time + wait.seconds : 0;
			r.www = r.body.Current as WWW;
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.www != null) r.www.Wait();
				if (Time.frameCount >= r.frame && Time.time >= r.time) Resume(r);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && i.method == method);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.time > Time.time) continue;
				if (i.repeat < 0) invokes.Remove(i);
				else i.time += Math.Max(i.repeat, FrameTime);
				if (!i.owner) { invokes.Remove(i); continue; }
				if (!Call(i.owner, i.method, null))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// Host input: keys and axes are seen by the game from the next frame on.
		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.released.Add(key); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void ClickMouse() { Input.mousePressed = true; }
		public static void TypeText(string text) { Input.typed = text; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
