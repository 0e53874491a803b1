// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms,
// written from what the game's scripts, the start program and the tests call. Not the engine; see
// README.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed object equals null, as in the engine.
	/// </summary>
	public class Object
	{
		string sName;
		[NonSerialized] internal bool bDestroyed;

		public virtual string name
		{
			get { return sName; }
			set { sName = value; }
		}

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.bDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Copies a GameObject with its children and components; references that lead inside the
		/// copied tree point at the copy. The copy wakes at once.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Copy((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t) { Engine.MarkDestroy(obj, t); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool bActive = true;
		[NonSerialized] Transform trTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			trTransform = new Transform();
			Attach(trTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return trTransform; } }
		public bool activeSelf { get { return bActive; } }

		public bool activeInHierarchy
		{
			get { return bActive && !bDestroyed && (trTransform.parent == null || trTransform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value)
		{
			if (bDestroyed || bActive == value) return;
			bActive = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Engine.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			Engine.Refresh(this);
			return c;
		}

		/// <summary>
		/// A destroyed object still hands out its components, so stale handlers do no harm.
		/// </summary>
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T) return (T)c;
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, SendMessageOptions.RequireReceiver); }

		/// <summary>
		/// Calls the method on every behaviour of this object that has it, private ones too.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			bool bReceived = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.bDestroyed && Engine.Call((MonoBehaviour)c, methodName))
				{
					bReceived = true;
				}
			}
			if (!bReceived && options == SendMessageOptions.RequireReceiver)
			{
				MonoBehaviour.print("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// The first object with this name that is active in the hierarchy, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject goOwner;

		public GameObject gameObject
		{
			get { return goOwner; }
			internal set { goOwner = value; }
		}

		public override string name
		{
			get { return goOwner.name; }
			set { goOwner.name = value; }
		}

		public Transform transform { get { return goOwner.transform; } }
		public string tag { get { return goOwner.tag; } }
		public Renderer renderer { get { return goOwner.renderer; } }
		public Animation animation { get { return goOwner.animation; } }
		public Rigidbody rigidbody { get { return goOwner.rigidbody; } }

		public T GetComponent<T>() where T : Component { return goOwner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool bEnabled = true;

		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				bEnabled = value;
				if (gameObject != null) Engine.Refresh(gameObject);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float fSeconds;

		public WaitForSeconds(float seconds)
		{
			fSeconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mbOwner;
		internal IEnumerator routine;
		internal double dResumeAt;
		internal int iAfterFrame;
	}

	/// <summary>
	/// Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy and OnApplicationPause are
	/// found by name, private ones too. Invokes and coroutines run on game time.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool bAwoken;
		[NonSerialized] internal bool bStarted;
		[NonSerialized] internal bool bOn;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.mbOwner == this && i.sMethod == methodName); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallFor(this, methodName, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine);
		}

		/// <summary>
		/// Runs to the first yield at once; nothing runs on a destroyed or inactive behaviour.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (bDestroyed || !gameObject.activeInHierarchy) return null;
			Coroutine c = new Coroutine { mbOwner = this, routine = routine };
			if (Engine.Step(c)) Engine.routines.Add(c);
			return c;
		}
	}

	/// <summary>
	/// World position adds the parent's position and its scale times the local position; rotations
	/// are not applied.
	/// </summary>
	public class Transform : Component
	{
		[NonSerialized] Transform trParent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Vector3 lossyScale
		{
			get { return trParent == null ? localScale : Vector3.Scale(trParent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return trParent == null ? localPosition : trParent.position + Vector3.Scale(trParent.lossyScale, localPosition); }
			set
			{
				if (trParent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = trParent.lossyScale;
				Vector3 d = value - trParent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		/// <summary>
		/// Setting the parent keeps the world position; a destroyed object is never put back.
		/// </summary>
		public Transform parent
		{
			get { return trParent; }
			set
			{
				if (bDestroyed || (value != null && value.bDestroyed)) return;
				Vector3 v3World = position;
				if (trParent != null) trParent.children.Remove(this);
				trParent = value;
				if (trParent != null) trParent.children.Add(this);
				position = v3World;
				Engine.Refresh(gameObject);
			}
		}
	}
}
