// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading, time, input and the
// player's services, written from what the game's scripts, the start program and the tests call.
// Not the engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// The engine's part for the host: scenes are registered as builders, and each Frame wakes and
	/// starts what is new, runs FixedUpdate, Update, due coroutines and invokes, then destroys what
	/// is marked and loads a requested scene.
	/// </summary>
	public static class Engine
	{
		public const float fStep = 0.02f;
		public static int frameCount;
		/// <summary>
		/// Exceptions thrown by the scripts' callbacks, logged and kept as the engine does.
		/// </summary>
		public static readonly List<Exception> errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static double dTime;
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int iHold;
		internal static string sPendingScene;

		internal class Invocation
		{
			internal MonoBehaviour mbOwner;
			internal string sMethod;
			internal double dAt;
			internal float fRepeat;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		/// <summary>
		/// Destroys every object of the current scene, builds the named one, then wakes it.
		/// </summary>
		public static void Load(string scene)
		{
			sPendingScene = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null) DestroyNow(go);
			}
			invokes.Clear();
			routines.Clear();
			destroys.Clear();
			Application.loadedLevelName = scene;
			iHold++;
			try
			{
				scenes[scene]();
			}
			finally
			{
				iHold--;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null) Refresh(go);
			}
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - fStep / 2; t += fStep) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			Input.NextFrame();
			float fDelta = fStep * Time.timeScale;
			dTime += fDelta;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.bOn && !mb.bStarted)
				{
					mb.bStarted = true;
					Call(mb, "Start");
				}
			}
			if (Time.timeScale > 0)
			{
				Time.deltaTime = fStep;
				foreach (GameObject go in objects.ToArray())
				{
					Rigidbody rb = go.rigidbody;
					if (rb != null && !rb.isKinematic && go.activeInHierarchy)
					{
						go.transform.position += rb.velocity * fStep;
						rb.velocity = rb.velocity * Mathf.Clamp01(1 - rb.drag * fStep);
					}
				}
				Each("FixedUpdate");
			}
			Time.deltaTime = fDelta;
			Each("Update");
			foreach (Coroutine c in routines.ToArray())
			{
				if (dTime >= c.dResumeAt && frameCount > c.iAfterFrame && routines.Remove(c) && !c.mbOwner.bDestroyed && Step(c))
				{
					routines.Add(c);
				}
			}
			for (Invocation i = NextInvoke(); i != null; i = NextInvoke())
			{
				if (i.fRepeat >= 0)
				{
					i.dAt += i.fRepeat;
				}
				else
				{
					invokes.Remove(i);
				}
				Call(i.mbOwner, i.sMethod);
			}
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
			{
				if (dTime >= d.Value)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (sPendingScene != null) Load(sPendingScene);
		}

		/// <summary>
		/// The phone's pause (true) and resume (false) message, to every active behaviour.
		/// </summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.bOn) CallFor(mb, "OnApplicationPause", paused);
			}
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.bOn && mb.bStarted) Call(mb, method);
			}
		}

		static Invocation NextInvoke()
		{
			foreach (Invocation i in invokes)
			{
				if (i.mbOwner.bDestroyed)
				{
					invokes.Remove(i);
					return NextInvoke();
				}
				if (dTime >= i.dAt) return i;
			}
			return null;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			if (mb.bDestroyed) return;
			invokes.Add(new Invocation { mbOwner = mb, sMethod = method, dAt = dTime + time, fRepeat = repeat });
		}

		/// <summary>
		/// Runs the coroutine to its next yield; true while it has more to run.
		/// </summary>
		internal static bool Step(Coroutine c)
		{
			bool bMore;
			try
			{
				bMore = c.routine.MoveNext();
			}
			catch (TargetInvocationException e)
			{
				return Fail(e.InnerException);
			}
			catch (Exception e)
			{
				return Fail(e);
			}
			if (!bMore) return false;
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.dResumeAt = dTime + (w == null ? 0 : w.fSeconds);
			c.iAfterFrame = frameCount;
			return true;
		}

		static bool Fail(Exception e)
		{
			errors.Add(e);
			Console.WriteLine("Exception: " + e);
			return false;
		}

		/// <summary>
		/// Calls the named method with no argument; false when the behaviour has none.
		/// </summary>
		internal static bool Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = Find(mb.GetType(), method, 0);
			if (m == null) return false;
			Invoke(m, mb, Array.Empty<object>());
			return true;
		}

		/// <summary>
		/// Calls the named method with the argument where it takes one, else with none.
		/// </summary>
		internal static object CallFor(MonoBehaviour mb, string method, object value)
		{
			MethodInfo m = Find(mb.GetType(), method, 1);
			if (m != null) return Invoke(m, mb, new object[] { value });
			m = Find(mb.GetType(), method, 0);
			return m == null ? null : Invoke(m, mb, Array.Empty<object>());
		}

		static object Invoke(MethodInfo m, MonoBehaviour mb, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				return Fail(e.InnerException);
			}
		}

		static MethodInfo Find(Type t, string method, int argc)
		{
			(Type, string, int) key = (t, method, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type b = t; b != null && found == null; b = b.BaseType)
			{
				foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == method && m.GetParameters().Length == argc) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>
		/// Brings each behaviour of the object and its children in line with its place in the
		/// hierarchy: Awake on first activation, then OnEnable or OnDisable.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			if (iHold > 0) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.bDestroyed) continue;
				if (go.activeInHierarchy && !mb.bAwoken)
				{
					mb.bAwoken = true;
					Call(mb, "Awake");
				}
				bool bOn = go.activeInHierarchy && mb.enabled && !mb.bDestroyed;
				if (bOn && !mb.bOn)
				{
					mb.bOn = true;
					Call(mb, "OnEnable");
				}
				else if (!bOn && mb.bOn)
				{
					mb.bOn = false;
					if (!go.activeInHierarchy) routines.RemoveAll(r => r.mbOwner == mb);
					Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void MarkDestroy(Object o, float t)
		{
			if (!ReferenceEquals(o, null)) destroys.Add(new KeyValuePair<Object, double>(o, dTime + t));
		}

		static void DestroyNow(Object o)
		{
			if (o.bDestroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go == null)
			{
				Off(comp);
				comp.bDestroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			foreach (Component c in go.components.ToArray()) Off(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Component c in go.components) c.bDestroyed = true;
			go.bDestroyed = true;
			objects.Remove(go);
		}

		static void Off(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Remove(mb);
			if (mb.bOn)
			{
				mb.bOn = false;
				Call(mb, "OnDisable");
			}
			if (mb.bAwoken) Call(mb, "OnDestroy");
		}

		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			iHold++;
			GameObject copy = CopyTree(original, null, map, sources);
			foreach (Component c in sources) CopyFields(c, map[c], map);
			iHold--;
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Refresh(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.bActive = source.bActive;
			map[source] = go;
			foreach (Component c in source.components)
			{
				Component made = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) go.Attach(made);
				map[c] = made;
				sources.Add(c);
			}
			go.transform.parent = parent;
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map, sources);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
		}

		/// <summary>
		/// Engine objects inside the copied tree become their copies, others stay shared; arrays,
		/// lists and serializable classes are copied, delegates are not carried over.
		/// </summary>
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v is Delegate) return v is Delegate ? null : v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			Array a = v as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map));
				return list;
			}
			if (t.IsValueType || (t.Attributes & TypeAttributes.Serializable) == 0) return v;
			object made = RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, made, map);
			return made;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	/// <summary>
	/// The host sets the pointer before each frame; Down and Up hold only on the frame of the
	/// change.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool bMouseHeld;
		public static Touch[] touches = new Touch[0];
		static bool bWasHeld;
		static bool bHeld;

		internal static void NextFrame()
		{
			bWasHeld = bHeld;
			bHeld = bMouseHeld;
		}

		public static bool GetMouseButton(int button) { return button == 0 && bHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && bHeld && !bWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !bHeld && bWasHeld; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Application
	{
		/// <summary>
		/// No browser here: the last URL handed on is kept.
		/// </summary>
		public static string lastURL;
		public static string loadedLevelName;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			lastURL = url;
		}

		/// <summary>
		/// The named scene replaces the current one at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.sPendingScene = name;
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// No video device: the file is named and the call returns as when the movie has ended.
		/// </summary>
		public static string lastMovie;

		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.WriteLine("Movie: " + path);
			lastMovie = path;
		}
	}

	/// <summary>
	/// Kept in memory; the host loads them from a file and saves them to it.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Load(string path)
		{
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p[0] == "i") values[p[1]] = int.Parse(p[2]);
				if (p[0] == "f") values[p[1]] = float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture);
				if (p[0] == "s") values[p[1]] = p[2];
			}
		}

		public static void Save(string path)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(kind + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The game's Resources folder, copied beside the program by the build.
		/// </summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// A .png at the path is a Texture and a .wav an AudioClip, named by the path; else null.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(root, path);
			if (File.Exists(file + ".png")) return new Texture { name = path };
			if (File.Exists(file + ".wav")) return new AudioClip { name = path };
			return null;
		}
	}
}
