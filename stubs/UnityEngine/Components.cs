// Stand-in for the Unity engine, not the engine: the built-in components, input, time, logging,
// resources and saved preferences that the game's scripts call. No rendering, no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;

		public Vector3 position => transform.position;
		public Quaternion rotation => transform.rotation;

		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion r) => transform.rotation = r;
		public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
	}

	public enum RigidbodyConstraints { None, FreezeRotationY }

	public enum CollisionDetectionMode { Discrete, Continuous }

	/// <summary>Every collider is a sphere of its radius around its object, set by the host.</summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }

	public class CapsuleCollider : Collider { }

	public class SpringJoint : Component { }

	public class MeshRenderer : Component { }

	public class ParticleSystem : Component { }

	public class Camera : Behaviour { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	/// <summary>Plays nothing; it only keeps whether it was told to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class Time
	{
		public static float time;
		public static float timeScale = 1f;
		/// <summary>A fixed 0.02 s a frame, times timeScale.</summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public enum KeyCode { None, Space, W, A, S, D, LeftShift, RightShift }

	/// <summary>Keys, axes, mouse and touches as the host sets them before a frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, (KeyCode positive, KeyCode negative)> axes = new Dictionary<string, (KeyCode, KeyCode)>();
		public static Vector3 mousePosition;
		public static int touchCount;

		/// <summary>An input setting: the axis reads 1 while positive is held, -1 while negative is; a button is its positive key.</summary>
		public static void SetAxis(string axisName, KeyCode positive, KeyCode negative = KeyCode.None) => axes[axisName] = (positive, negative);

		public static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld && held.Add(key))
				down.Add(key);
			if (!isHeld && held.Remove(key))
				up.Add(key);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetButton(string buttonName) => GetKey(axes[buttonName].positive);
		public static bool GetButtonDown(string buttonName) => GetKeyDown(axes[buttonName].positive);
		public static bool GetButtonUp(string buttonName) => GetKeyUp(axes[buttonName].positive);
		public static float GetAxis(string axisName) => (GetKey(axes[axisName].positive) ? 1f : 0f) - (GetKey(axes[axisName].negative) ? 1f : 0f);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Load gives what the host registered under that name.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load(string path) => registered.TryGetValue(path, out Object o) ? o : null;

		public static GameObject Register(string path, GameObject prefab) => (GameObject)(registered[path] = Engine.MakePrefab(prefab));
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
	}
}
