// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts
// and the example host call. Objects, components, transforms, coroutines, saved preferences and
// input set by the host; no rendering, and no physics beyond a ray test against box colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class GameObject {
		// Every object made, for the tag search and the ray test; the host clears it for a new scene.
		public static readonly List<GameObject> all = new List<GameObject>();
		public string name, tag = "Untagged";
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value){ active = value; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new(){
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			all.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public string name => gameObject.name;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		readonly List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)>();

		public void StartCoroutine(IEnumerator routine){ Resume(routine); }

		// Called by the host each frame: resumes the routines whose wait is over.
		public void RunCoroutines(){
			var due = routines.Where(r => Time.time > r.resumeAt).ToList();
			routines.RemoveAll(due.Contains);
			due.ForEach(r => Resume(r.routine));
		}

		void Resume(IEnumerator routine){
			if (routine.MoveNext())
				routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
		}

		/// <summary>
		/// Writes to standard error; Unity's print goes to the engine log.
		/// </summary>
		public static void print(object message){ Console.Error.WriteLine(message); }
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform>();

		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		/// <summary>
		/// No scale here: world position is only the parents' rotation and position, where Unity
		/// also applies scale.
		/// </summary>
		public Vector3 position => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
		public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

		// Keeps the world pose, as the engine does.
		public void SetParent(Transform newParent){
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
			Quaternion inverse = parent == null ? new Quaternion(0, 0, 0, 1) : Quaternion.Inverse(parent.rotation);
			localPosition = inverse * (worldPosition - (parent == null ? Vector3.zero : parent.position));
			localRotation = inverse * worldRotation;
		}

		public void Rotate(Vector3 eulers){ localRotation = localRotation * Quaternion.Euler(eulers); }
	}

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public record struct Quaternion(float x, float y, float z, float w) {
		System.Numerics.Quaternion numerics => new System.Numerics.Quaternion(x, y, z, w);
		static Quaternion From(System.Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

		// Turns about z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z) =>
			From(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public static Quaternion Inverse(Quaternion rotation) => From(System.Numerics.Quaternion.Inverse(rotation.numerics));
		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.numerics * b.numerics);

		public static Vector3 operator *(Quaternion rotation, Vector3 point){
			System.Numerics.Vector3 turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), rotation.numerics);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}

		// One triple for one rotation, each angle in [0, 360); when x is 90 or 270, z is 0 and y
		// carries the turn.
		public Vector3 eulerAngles { get {
			double m12 = 2 * (y * z - w * x);
			if (Math.Abs(m12) > 0.99999)
				return Degrees(Math.Asin(-Math.Sign(m12)), Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)), 0);
			return Degrees(Math.Asin(-m12), Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)),
				Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)));
		} }

		static Vector3 Degrees(double x, double y, double z){
			float Angle(double radians){
				double degrees = (radians * 180 / Math.PI % 360 + 360) % 360;
				return degrees > 359.999 ? 0 : (float)degrees;
			}
			return new Vector3(Angle(x), Angle(y), Angle(z));
		}
	}

	public record struct Color(float r, float g, float b, float a);

	public static class Mathf {
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static void InitState(int seed){ generator = new System.Random(seed); }
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Time {
		public static float time, deltaTime;
	}

	// Set by the host for each frame.
	public static class Input {
		public static bool exitDown;
		public static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		public static float mouseX, mouseY;
		public static Vector3 mousePosition;
		public static Vector2[] touches = new Vector2[0];

		/// <summary>
		/// Only "exit" can be down, and any other name gives false; Unity throws for a button not
		/// set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string button) => button == "exit" && exitDown;
		public static bool GetMouseButton(int button) => mouseHeld[button];
		public static bool GetMouseButtonDown(int button) => mouseDown[button];
		public static bool GetMouseButtonUp(int button) => mouseUp[button];
		/// <summary>
		/// Any name other than "Mouse X" returns the y value, where Unity throws for an axis not
		/// set up.
		/// </summary>
		public static float GetAxis(string axis) => axis == "Mouse X" ? mouseX : mouseY;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => new Touch { deltaPosition = touches[index] };
	}

	public struct Touch {
		public Vector2 deltaPosition;
	}

	// Kept in a key=value text file: PLAYERPREFS names it, else playerprefs.txt in the working folder.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		static Dictionary<string, string> Values => values ??= File.Exists(path)
			? File.ReadLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
			: new Dictionary<string, string>();

		/// <summary>
		/// Every set below writes the whole file at once; Unity writes saves on PlayerPrefs.Save or
		/// on quit.
		/// </summary>
		public static int GetInt(string key) => Values.TryGetValue(key, out string value) ? int.Parse(value) : 0;
		public static float GetFloat(string key) => Values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
		public static void SetInt(string key, int value){ Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value){ Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void DeleteAll(){ Values.Clear(); Save(); }

		static void Set(string key, string value){
			Values[key] = value;
			Save();
		}

		static void Save(){ File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value)); }
	}

	// An orthographic camera looking along +z: a screen point is the world point on its plane.
	public class Camera : Component {
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public Ray ScreenPointToRay(Vector3 point) => new Ray(new Vector3(point.x, point.y, transform.position.z), new Vector3(0, 0, 1));
	}

	public record struct Ray(Vector3 origin, Vector3 direction);

	public struct RaycastHit {
		public Transform transform;
	}

	public class BoxCollider : Component {
		public Vector3 size;
	}

	public static class Physics {
		// The nearest active box along the ray, within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance){
			hit = default;
			float nearest = maxDistance;
			foreach (GameObject o in GameObject.all) {
				BoxCollider box = o.GetComponent<BoxCollider>();
				if (box == null || !o.activeInHierarchy)
					continue;
				Quaternion inverse = Quaternion.Inverse(o.transform.rotation);
				Vector3 origin = inverse * (ray.origin - o.transform.position), direction = inverse * ray.direction;
				float[] from = { origin.x, origin.y, origin.z }, along = { direction.x, direction.y, direction.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
				float enter = 0, exit = nearest;
				for (int axis = 0; axis < 3; axis++) {
					if (Math.Abs(along[axis]) < 1e-6f) {
						if (Math.Abs(from[axis]) > half[axis])
							enter = float.MaxValue;
						continue;
					}
					float t1 = (-half[axis] - from[axis]) / along[axis], t2 = (half[axis] - from[axis]) / along[axis];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter < exit) {
					nearest = enter;
					hit.transform = o.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public class Texture {
		public string name;
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class AudioClip {
		public string name;
	}

	// Plays nothing: it keeps the last clip it was asked to play.
	public class AudioSource : Component {
		public AudioClip clip, lastPlayed;
		public void Play(){ lastPlayed = clip; }
		public void PlayOneShot(AudioClip oneShot){ lastPlayed = oneShot; }
	}

	public class TextAsset {
		public string text;
	}

	public static class Application {
		// No browser here: the address is written out.
		public static void OpenURL(string url){ Console.WriteLine("open " + url); }
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer {
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		/// <summary>
		/// Accepts any name and returns true; Unity returns false for a parameter the mixer doesn't
		/// expose. A name never set gives false from GetFloat here.
		/// </summary>
		public bool SetFloat(string name, float value){ values[name] = value; return true; }
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Color color;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager { }
}
