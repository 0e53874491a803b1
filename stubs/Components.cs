// Stand-in for the Unity engine (UnityEngine): the built-in components and assets, written from
// what the game's scripts, the start program and the tests call. No renderer, sound or video
// device: components keep their state. Not the engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class AudioClip : Object { }

	[Serializable]
	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
		[NonSerialized] Dictionary<string, Color> colors;

		public void SetColor(string propertyName, Color color)
		{
			if (colors == null) colors = new Dictionary<string, Color>();
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName) { return colors[propertyName]; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mMaterial = new Material();

		public Material material
		{
			get { return mMaterial; }
			set { mMaterial = value; }
		}

		/// <summary>
		/// Enabled, active, and its box (position and scale) inside the main camera's view.
		/// </summary>
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
				Vector3 p = cam.WorldToScreenPoint(transform.position);
				Vector3 s = cam.WorldToScreenPoint(transform.position + transform.lossyScale / 2) - p;
				float w = Mathf.Abs(s.x);
				float h = Mathf.Abs(s.y);
				return p.x + w > 0 && p.x - w < Screen.width && p.y + h > 0 && p.y - h < Screen.height;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		/// <summary>
		/// The stand-in's font metric: each character is this wide.
		/// </summary>
		public float characterSize = 1;
	}

	/// <summary>
	/// Looks along +z with an orthographic view orthographicSize high from the centre.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		static readonly List<Camera> cameras = new List<Camera>();

		public Camera()
		{
			cameras.Add(this);
		}

		/// <summary>
		/// The enabled camera tagged MainCamera on an active object, else null.
		/// </summary>
		public static Camera main
		{
			get
			{
				cameras.RemoveAll(c => c.bDestroyed);
				return cameras.Find(c => c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
			}
		}

		float fUnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - Screen.width / 2f) * fUnitsPerPixel, p.y + (v.y - Screen.height / 2f) * fUnitsPerPixel, p.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3((v.x - p.x) / fUnitsPerPixel + Screen.width / 2f, (v.y - p.y) / fUnitsPerPixel + Screen.height / 2f, v.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 v)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(v.x, v.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest enabled box collider of an active object that the ray crosses within the
		/// distance; boxes are placed and scaled by their transforms.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float fBest = float.MaxValue;
			foreach (GameObject go in Engine.objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				Vector3 s = go.transform.lossyScale;
				Vector3 c = go.transform.position + Vector3.Scale(s, box.center);
				Vector3 h = Vector3.Scale(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)), box.size) / 2;
				float fIn = 0;
				float fOut = distance;
				if (!Slab(ray.origin.x, ray.direction.x, c.x - h.x, c.x + h.x, ref fIn, ref fOut)) continue;
				if (!Slab(ray.origin.y, ray.direction.y, c.y - h.y, c.y + h.y, ref fIn, ref fOut)) continue;
				if (!Slab(ray.origin.z, ray.direction.z, c.z - h.z, c.z + h.z, ref fIn, ref fOut)) continue;
				if (fIn < fBest)
				{
					fBest = fIn;
					hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(fIn), distance = fIn };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float origin, float dir, float min, float max, ref float fIn, ref float fOut)
		{
			if (Math.Abs(dir) < 1e-6f) return origin >= min && origin <= max;
			float a = (min - origin) / dir;
			float b = (max - origin) / dir;
			fIn = Math.Max(fIn, Math.Min(a, b));
			fOut = Math.Min(fOut, Math.Max(a, b));
			return fIn <= fOut;
		}
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1;
	}

	/// <summary>
	/// There are no clips: playing a name stops the others, and it plays until the next Play.
	/// </summary>
	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] string sPlaying;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play() { return Play(""); }

		public bool Play(string animation)
		{
			sPlaying = animation;
			return true;
		}

		public bool isPlaying { get { return sPlaying != null; } }
		public bool IsPlaying(string name) { return sPlaying == name; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		[NonSerialized] bool bPlaying;

		public bool isPlaying { get { return bPlaying; } }
		public void Play() { bPlaying = true; }
		public void Stop() { bPlaying = false; }
	}

	/// <summary>
	/// A non-kinematic body moves its transform by its velocity each fixed step, slowed by drag.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float drag;
	}

	/// <summary>
	/// No sound device: the source keeps its clip, volume and whether it plays.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		[NonSerialized] bool bPlaying;

		public bool isPlaying { get { return bPlaying; } }
		public void Play() { bPlaying = true; }
		public void Pause() { bPlaying = false; }
		public void Stop() { bPlaying = false; }
	}
}
