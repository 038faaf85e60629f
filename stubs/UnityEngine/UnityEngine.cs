// A stand-in for the Unity engine, not Unity: the members src/ calls and a plain player loop
// (Application.Frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public string name;
	internal bool destroyed;
	public static implicit operator bool(Object o) => o != null && !o.destroyed;

	/// <summary>
	/// Copies only the original's own components, shallowly, and not its children, unlike Unity,
	/// which clones the whole hierarchy.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var copy = new GameObject(original.name + "(Clone)");
		foreach (var c in ((GameObject)original).components) if (c is not Transform) {
			var k = (Component)c.MemberwiseClone();
			k.gameObject = copy;
			copy.components.Add(k);
		}
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}

	/// <summary>
	/// Takes effect at once, unlike Unity, which destroys after the current frame's updates.
	/// </summary>
	public static void Destroy(Object obj) {
		obj.destroyed = true;
		GameObject.scene.Remove((GameObject)obj);
	}
}

public class GameObject : Object {
	internal static List<GameObject> scene = new();
	internal List<Component> components = new();
	public Transform transform;
	public bool activeSelf = true;

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		scene.Add(this);
	}

	internal bool active => !destroyed && activeSelf && (transform.parent?.gameObject.active ?? true);
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public void SetActive(bool value) => activeSelf = value;
	public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	/// <summary>
	/// Includes components on inactive children, unlike Unity's default, which skips inactive
	/// objects.
	/// </summary>
	public Component[] GetComponentsInChildren(Type type) {
		var found = components.FindAll(type.IsInstanceOfType);
		foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren(type));
		return found.ToArray();
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public GUIText guiText => GetComponent<GUIText>();
	public GUITexture guiTexture => GetComponent<GUITexture>();
	public AudioSource audio => GetComponent<AudioSource>();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Renderer renderer => GetComponent<Renderer>();
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component, IEnumerable {
	public Vector3 position;
	public Quaternion rotation;
	public Transform parent;

	public IEnumerator GetEnumerator() => GameObject.scene.Select(g => g.transform).Where(t => t.parent == this).ToArray().GetEnumerator();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
	internal static List<(IEnumerator routine, double at)> routines = new();
	bool started;

	public void StartCoroutine(IEnumerator routine) => Resume(routine);

	internal static void Resume(IEnumerator routine) {
		if (routine.MoveNext()) routines.Add((routine, Time.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	void Call(string message) {
		GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	/// <summary>
	/// Calls FixedUpdate exactly once per frame, unlike Unity, where it may run zero or several
	/// times per rendered frame.
	/// </summary>
	internal void Frame() {
		if (!started) Call("Start");
		started = true;
		Call("FixedUpdate");
		Call("Update");
	}
}

public class Camera : Behaviour {
	/// <summary>
	/// Picks the first scene object with a Camera, unlike Unity, which looks for the MainCamera
	/// tag.
	/// </summary>
	public static Camera main => GameObject.scene.Find(g => g.GetComponent<Camera>())?.GetComponent<Camera>();
}

public class GUIText : Behaviour { public string text; }
public class GUITexture : Behaviour { public Texture texture; }
public class Renderer : Behaviour { }
public class Texture : Object { }
public class AudioClip : Object { }
public class ParticleAnimator : Component { public Color[] colorAnimation = new Color[5]; }

public class AudioSource : Behaviour {
	public AudioClip clip;
	public List<AudioClip> played = new();
	public void Play() => played.Add(clip);
	public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
}

public class Rigidbody : Component {
	public RigidbodyConstraints constraints;
	public Vector3 force;
	public Vector3 position { get => transform.position; set => transform.position = value; }
	public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
	public void AddForce(Vector3 f) => force = new Vector3(force.x + f.x, force.y + f.y, force.z + f.z);
}

public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }
public enum KeyCode { Escape = 27 }

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 back => new Vector3(0, 0, -1);
	public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
}

public struct Quaternion {
	public float x, y, z, w;

	// Unity's order: about z, then x, then y.
	public Vector3 eulerAngles => new Vector3(MathF.Asin(2 * (w * x - y * z)), MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))) * (180 / MathF.PI);

	public static Quaternion Euler(float x, float y, float z) {
		var (sx, cx) = MathF.SinCos(x * MathF.PI / 360);
		var (sy, cy) = MathF.SinCos(y * MathF.PI / 360);
		var (sz, cz) = MathF.SinCos(z * MathF.PI / 360);
		return new() { x = cz * cy * sx + cx * sy * sz, y = cz * cx * sy - cy * sx * sz, z = cx * cy * sz - cz * sx * sy, w = cx * cy * cz + sx * sy * sz };
	}
}
public struct Color { public float r, g, b, a; public static Color white => new() { r = 1, g = 1, b = 1, a = 1 }; }

public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

public static class Time { public const float deltaTime = 0.02f; internal static double now; }

public static class Mathf { public static float Floor(float f) => MathF.Floor(f); }
public static class Random { public static float value => System.Random.Shared.NextSingle(); }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Input {
	public static KeyCode? keyUp;
	public static bool GetKeyUp(KeyCode key) => keyUp == key;
}

public static class PlayerPrefs {
	/// <summary>
	/// Values live only in memory for the process, unlike Unity, which saves them to disk.
	/// </summary>
	static Dictionary<string, int> ints = new();
	public static int GetInt(string key) => ints.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Application {
	public static int loadedLevel;
	static int? levelToLoad;

	public static void LoadLevelAsync(int index) => levelToLoad = index;

	public static void Frame() {
		Time.now += Time.deltaTime;
		foreach (var g in GameObject.scene.ToArray())
			foreach (var c in g.components.ToArray())
				if (g.active && c is MonoBehaviour m && m.enabled) m.Frame();
		foreach (var r in MonoBehaviour.routines.ToArray())
			if (r.at <= Time.now && MonoBehaviour.routines.Remove(r)) MonoBehaviour.Resume(r.routine);
		if (levelToLoad is int level) {
			loadedLevel = level;
			levelToLoad = null;
			foreach (var g in GameObject.scene) g.destroyed = true;
			GameObject.scene.Clear();
			MonoBehaviour.routines.Clear();
		}
		Input.keyUp = null;
	}
}

}
