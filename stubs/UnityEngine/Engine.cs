// Stand-in for the Unity engine, not the engine: the frame loop, messages, coroutines, delayed
// destruction, copies of object trees and plain physics. A host calls Reset, MakePrefab and Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<Collider, Vector3> lastPositions = new Dictionary<Collider, Vector3>();
		static int frameCount;

		/// <summary>Empties the scene and sets game time back, for a new level.</summary>
		public static void Reset()
		{
			objects.Clear();
			ignored.Clear();
			routines.Clear();
			doomed.Clear();
			contacts.Clear();
			lastPositions.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
		}

		/// <summary>Takes an object tree out of the scene: a prefab, copied by Instantiate and never destroyed.</summary>
		public static GameObject MakePrefab(GameObject prefab)
		{
			foreach (Transform t in Tree(prefab.transform))
			{
				t.gameObject.asset = true;
				objects.Remove(t.gameObject);
			}
			return prefab;
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				frameCount++;
				// Time advances a fixed 0.02 s times timeScale each frame, unlike Unity, where
				// deltaTime is the real length of the frame.
				Time.time += Time.deltaTime;
				foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
				{
					b.started = true;
					Send(b, "Start");
				}
				// FixedUpdate runs exactly once a frame here, unlike Unity, which runs it on its
				// own fixed timestep, zero or more times a frame.
				Broadcast("FixedUpdate");
				Step();
				Broadcast("Update");
				foreach (Routine r in routines.ToList())
					if (!r.owner || (r.frame < frameCount && r.resumeAt <= Time.time && !Advance(r)))
						routines.Remove(r);
				Broadcast("LateUpdate");
				foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
				{
					doomed.Remove(d);
					Kill(d.obj);
				}
				Input.EndFrame();
			}
		}

		static List<T> All<T>() where T : Component =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c).ToList();

		static List<MonoBehaviour> Behaviours() => All<MonoBehaviour>().Where(b => b.enabled).ToList();

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
				Send(b, message);
		}

		/// <summary>Calls a script's message, public or private, if it has one; an exception is logged and the frame goes on.</summary>
		internal static void Send(MonoBehaviour b, string message, object argument = null)
		{
			if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
				methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Fail(e.InnerException, b.GetType().Name + "." + message);
			}
		}

		static void Fail(Exception e, string where) => Debug.Log(e.GetType().Name + ": " + e.Message + " in " + where);

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r))
				routines.Add(r);
		}

		static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Fail(e, r.owner.GetType().Name + " coroutine");
				return false;
			}
			r.frame = frameCount;
			r.resumeAt = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
			return true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!obj)
				return;
			if ((obj as GameObject ?? (obj as Component)?.gameObject)?.asset == true)
				Debug.Log("Error: Destroying assets is not permitted to avoid data loss: " + obj.name);
			else
				doomed.Add((obj, Time.time + t));
		}

		static void Kill(Object obj)
		{
			if (obj is GameObject g && g)
			{
				foreach (Transform t in Tree(g.transform))
				{
					t.gameObject.destroyed = true;
					t.gameObject.components.ForEach(c => c.destroyed = true);
					objects.Remove(t.gameObject);
				}
				g.transform.parent?.children.Remove(g.transform);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToList().SelectMany(Tree));

		/// <summary>Copies the whole tree with its components; references inside the tree point at the copy.</summary>
		internal static T Clone<T>(T original) where T : Object
		{
			Transform source = (original as GameObject)?.transform ?? ((Component)(Object)original).transform;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name += "(Clone)";
			copy.transform.position = source.position;
			copy.transform.rotation = source.rotation;
			foreach (Component c in map.Values.OfType<Component>())
				Remap(c, map);
			foreach (MonoBehaviour b in Tree(copy.transform).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList())
				Send(b, "Awake");
			return (T)map[original];
		}

		static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.gameObject;
			GameObject to = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
			map[from] = to;
			map[source] = to.transform;
			to.transform.SetParent(parent, false);
			to.transform.localPosition = source.localPosition;
			to.transform.localRotation = source.localRotation;
			foreach (Component c in from.components.Where(c => !(c is Transform)))
			{
				Component k = (Component)c.Copy();
				to.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in source.children)
				CopyTree(child, to.transform, map);
			return to;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						f.SetValue(c, mapped);
					else if (value is Object[] array)
					{
						Object[] copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (!(copy[i] is null) && map.TryGetValue(copy[i], out mapped))
								copy[i] = mapped;
						f.SetValue(c, copy);
					}
				}
		}

		/// <summary>Moves rigidbodies by their velocity with gravity down to the floor y = 0, then starts the
		/// contacts of colliders whose centres came closer this frame than the sum of their radii.</summary>
		static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody r in All<Rigidbody>().Where(r => !r.isKinematic))
			{
				// Bodies stop at y = 0 with no collider there, unlike Unity, where only a collider
				// stops a fall.
				if (r.useGravity)
					r.velocity.y -= 9.81f * dt;
				Vector3 p = r.transform.position + r.velocity * dt;
				if (p.y < 0f)
				{
					p.y = 0f;
					r.velocity.y = 0f;
				}
				r.transform.position = p;
			}
			List<Collider> colliders = All<Collider>();
			Dictionary<Collider, Vector3> from = new Dictionary<Collider, Vector3>();
			foreach (Collider c in colliders)
				from[c] = lastPositions.TryGetValue(c, out Vector3 p) ? p : c.transform.position;
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || ignored.Contains((a, b)) || ignored.Contains((b, a))
						|| Closest(from[a] - from[b], a.transform.position - b.transform.position) >= a.radius + b.radius)
						continue;
					touching.Add((a, b));
					if (contacts.Contains((a, b)))
						continue;
					// Only enter messages are sent, once when an overlap starts, and for any two
					// colliders, even without a Rigidbody; nothing pushes the pair apart. Unity
					// needs a Rigidbody, also sends Stay and Exit messages, and separates solid
					// colliders.
					Touch(a, b);
					Touch(b, a);
				}
			lastPositions = colliders.ToDictionary(c => c, c => c.transform.position);
			contacts = touching;
		}

		/// <summary>How close two centres came this frame, from their offset at its start to their offset now.</summary>
		static float Closest(Vector3 start, Vector3 end)
		{
			Vector3 d = end - start;
			float t = d.magnitude > 0f ? Mathf.Clamp01(-Vector3.Dot(start, d) / Vector3.Dot(d, d)) : 0f;
			return (start + d * t).magnitude;
		}

		static void Touch(Collider self, Collider other)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			object argument = trigger ? other : new Collision { gameObject = other.gameObject };
			foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().Where(b => b && b.enabled).ToList())
				Send(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", argument);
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

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider a, Collider b) => Engine.ignored.Add((a, b));
	}
}
