// Stand-in for the Unity engine, not the engine itself: the object model, messages, invokes,
// coroutines, sphere triggers and the frame loop that src/ relies on, driven by a host (example/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// Copies only a GameObject, and of each component only its public instance fields;
			// Unity also accepts a component as original and copies private fields marked for
			// serialization.
			GameObject copy = Engine.Clone((GameObject)original, null, map);
			foreach (var pair in map.Where(p => p.Key is Component))
			{
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					f.SetValue(pair.Value, Engine.Remap(f.GetValue(pair.Key), map));
				}
			}
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			if (copy.activeSelf)
			{
				Engine.Toggle(copy, true);
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				// Only a GameObject is accepted; a component passed here fails the cast, whereas
				// Unity removes just that component.
				Engine.doomed.Add((GameObject)obj);
			}
		}

		public static T[] FindObjectsOfType<T>()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (inScene && !Engine.loading && was != activeInHierarchy)
			{
				Engine.Toggle(this, value);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			// Searches the whole tree including inactive objects, so the host finds an enemy's
			// hidden skull canvas; Unity's GetComponentInChildren without includeInactive skips
			// inactive children.
			return gameObject.Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		internal bool Live
		{
			get { return enabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.calls.Add(new Engine.Call { owner = this, name = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.calls.Exists(c => c.owner == this && c.name == methodName);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this, steps = routine };
			Engine.routines.Add(r);
			Engine.Step(r);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Engine.Send(this, methodName));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		// Sets the parent without keeping the world position: the host places children locally.
		public Transform parent
		{
			get { return up; }
			set
			{
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return up == null ? localPosition : up.TransformPoint(localPosition); }
			set { localPosition = up == null ? value : up.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		internal float scale
		{
			get { return localScale.x * (up == null ? 1f : up.scale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return up == null ? p : up.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(localRotation) * ((up == null ? point : up.InverseTransformPoint(point)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// The host's side of the stand-in: the build settings' scene list, the loaded scene's objects
	// and one frame of the engine's loop.
	public static class Engine
	{
		public static readonly List<Action> scenes = new List<Action>();
		public static bool quit;
		internal static int pending = -1;
		internal static bool loading;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Call> calls = new List<Call>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Call
		{
			public MonoBehaviour owner;
			public string name;
			public float at, repeat;
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float at;
			public int frame;
		}

		// Takes a built hierarchy out of the scene: an asset such as a prefab, which gets no
		// messages until it is copied in.
		public static void Asset(GameObject root)
		{
			foreach (GameObject g in root.Tree())
			{
				g.inScene = false;
				objects.Remove(g);
			}
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts a fixed 1/60 s times timeScale, whereas Unity measures the real
			// time between frames.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			List<Behaviour> all = objects.SelectMany(g => g.components).OfType<Behaviour>().ToList();
			foreach (Behaviour b in all.Where(b => b.Live && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			Triggers();
			foreach (Behaviour b in all.Where(b => b.started && b.Live))
			{
				Send(b, "Update");
			}
			foreach (Call c in calls.ToList().Where(c => Time.time >= c.at))
			{
				if (c.repeat > 0f)
				{
					c.at += c.repeat;
				}
				else
				{
					calls.Remove(c);
				}
				Send(c.owner, c.name);
			}
			foreach (Routine r in routines.ToList().Where(r => r.frame < Time.frameCount && Time.time >= r.at && routines.Contains(r)))
			{
				Step(r);
			}
			foreach (GameObject g in doomed.ToList())
			{
				Remove(g);
			}
			doomed.Clear();
			if (pending >= 0)
			{
				Load();
			}
		}

		static void Load()
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
			{
				Remove(g);
			}
			calls.Clear();
			routines.Clear();
			Application.loadedLevel = pending;
			pending = -1;
			loading = true;
			scenes[Application.loadedLevel]();
			loading = false;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && g.activeSelf).ToList())
			{
				Toggle(g, true);
			}
		}

		static void Remove(GameObject root)
		{
			if (root.destroyed)
			{
				return;
			}
			if (root.activeInHierarchy)
			{
				Toggle(root, false);
			}
			foreach (GameObject g in root.Tree().ToList())
			{
				objects.Remove(g);
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			calls.RemoveAll(c => c.owner.destroyed);
			root.transform.parent = null;
		}

		// OnEnable or OnDisable for an object whose activeInHierarchy changed and its active children;
		// a deactivated object's coroutines stop.
		internal static void Toggle(GameObject g, bool on)
		{
			foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => b.enabled).ToList())
			{
				Send(b, on ? "OnEnable" : "OnDisable");
				routines.RemoveAll(r => !on && r.owner == b);
			}
			foreach (Transform t in g.transform.children.ToList().Where(t => t.gameObject.activeSelf))
			{
				Toggle(t.gameObject, on);
			}
		}

		internal static object Send(Behaviour target, string message, params object[] args)
		{
			var key = (target.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				methods[key] = m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}

		internal static void Step(Routine r)
		{
			r.frame = Time.frameCount;
			if (!r.steps.MoveNext())
			{
				routines.Remove(r);
			}
			else
			{
				// Any other yielded value just waits for the next frame, where Unity would wait
				// for a yielded coroutine or other yield instruction to finish.
				r.at = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			}
		}

		// Each pair of overlapping spheres on two objects, at least one a trigger, sends both objects
		// OnTriggerEnter on its first frame, OnTriggerStay every frame and OnTriggerExit when they part.
		static void Triggers()
		{
			Collider[] all = Object.FindObjectsOfType<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
			{
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Vector3.Distance(a.worldCenter, b.worldCenter) < a.worldRadius + b.worldRadius)
					{
						now.Add((a, b));
					}
				}
			}
			foreach (var p in now)
			{
				if (!touching.Contains(p))
				{
					Pair(p, "OnTriggerEnter");
				}
				Pair(p, "OnTriggerStay");
			}
			foreach (var p in touching.Where(p => !now.Contains(p)))
			{
				Pair(p, "OnTriggerExit");
			}
			touching = now;
		}

		static void Pair((Collider a, Collider b) p, string message)
		{
			Tell(p.a.gameObject, message, p.b);
			Tell(p.b.gameObject, message, p.a);
		}

		static void Tell(GameObject g, string message, Collider other)
		{
			// Only enabled behaviours on active objects are told; Unity sends trigger messages to
			// disabled MonoBehaviours too.
			foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => b.Live).ToList())
			{
				Send(b, message, other);
			}
		}

		internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components.Skip(1))
			{
				map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform t in original.transform.children)
			{
				Clone(t.gameObject, copy.transform, map);
			}
			return copy;
		}

		// A reference to an object inside the copied hierarchy points at its copy.
		internal static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object copy))
			{
				return copy;
			}
			if (value is Object[] list)
			{
				var copies = Array.CreateInstance(list.GetType().GetElementType(), list.Length);
				for (int i = 0; i < list.Length; i++)
				{
					copies.SetValue(Remap(list[i], map), i);
				}
				return copies;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
		public static float time;
	}

	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(int index)
		{
			Engine.pending = index;
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	// Kept as key=value lines in a file next to the program's binaries.
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> Read()
		{
			return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key)
		{
			return Read().TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> all = Read();
			all[key] = value;
			File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll()
		{
			File.Delete(file);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	// Answers the keys that the host holds down.
	public static class Input
	{
		public static readonly HashSet<string> keys = new HashSet<string>();

		public static bool GetKey(string name)
		{
			return keys.Contains(name);
		}
	}
}
