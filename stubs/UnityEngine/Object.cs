// Stand-in for the Unity engine, not the engine: objects, components and transforms, with only
// the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null and is false, as in the engine.
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal Object Copy()
		{
			// Fields are copied as they stand, so a copy shares with its original any array or
			// list that Engine.Remap does not replace, such as an int array, unlike Unity, where
			// each copy gets its own serialized arrays.
			Object copy = (Object)MemberwiseClone();
			if (copy is MonoBehaviour m)
				m.started = false;
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original);

		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			GameObject copy = Instantiate(original);
			copy.transform.SetParent(parent, false);
			return copy;
		}

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, asset;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes, unlike Unity, which also sends OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.Where(c => c).OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			Attach(c);
			// Awake is sent even when the object is inactive, unlike Unity.
			if (!asset && c is MonoBehaviour m)
				Engine.Send(m, "Awake");
			return c;
		}

		static IEnumerable<GameObject> Live() => Engine.objects.Where(g => g && g.activeInHierarchy).ToList();

		public static GameObject Find(string name) => Live().FirstOrDefault(g => g.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => Live().FirstOrDefault(g => g.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so adding a script adds no required component, unlike Unity, which
		/// adds it.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get => parentTransform; set => SetParent(value); }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}
}
