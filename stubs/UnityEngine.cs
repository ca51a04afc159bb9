// Stand-in for the Unity engine: what the scripts in src/ call, and what a host needs to drive them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// This stub only checks for null; in Unity the conversion also gives false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour { }
	public class Collider : Component { }
	public class Mesh : Object { }
	public class Renderer : Component { public Material sharedMaterial; }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	/// <summary>
	/// Here the host sets main by hand; in Unity, Camera.main is a read-only property that finds
	/// the camera tagged MainCamera.
	/// </summary>
	public class Camera : Behaviour { public static Camera main; }

	public class GameObject : Object
	{
		readonly List<Component> components = new();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			Call(c, "Awake", null);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SendMessage(string methodName, object value = null)
		{
			foreach(Behaviour b in Enabled())
				Call(b, methodName, value);
		}

		internal List<Behaviour> Enabled() => components.OfType<Behaviour>().Where(b => b.enabled).ToList();

		internal static void Call(Component c, string methodName, object value)
		{
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	// The frame loop: Start once, then Update, then LateUpdate on each enabled behaviour.
	public static class Engine
	{
		public static void Frame(float time, params GameObject[] scene)
		{
			Time.time = time;
			foreach(Behaviour b in scene.SelectMany(o => o.Enabled()).Where(b => !b.started))
			{
				b.started = true;
				GameObject.Call(b, "Start", null);
			}
			foreach(string step in new[] { "Update", "LateUpdate" })
				foreach(GameObject o in scene)
					o.SendMessage(step);
			Input.anyKeyDown = false;
			Input.down.Clear();
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// This stub stores position as given and ignores parent in localToWorldMatrix; in Unity
		/// both take the parent chain into account.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent;
		public Transform root => parent ? parent.root : this;
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, localScale);
	}

	/// <summary>
	/// The host sets this value; in Unity, Time.time is read-only.
	/// </summary>
	public static class Time { public static float time; }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf
	{
		public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
	}

	// Answers from what the host says is held, or pressed in this frame (button names and KeyCodes).
	public static class Input
	{
		/// <summary>
		/// The host sets this field by hand; in Unity, anyKeyDown is a read-only property.
		/// </summary>
		public static bool anyKeyDown;
		public static readonly Dictionary<string, float> axes = new();
		public static readonly HashSet<object> down = new();
		public static string[] joystickNames = [];
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static string[] GetJoystickNames() => joystickNames;
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public enum KeyCode { None }

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> vectors = new();
		readonly Dictionary<string, float> floats = new();
		public Vector4 GetVector(string name) => vectors.GetValueOrDefault(name);
		public void SetVector(string name, Vector4 value) => vectors[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
		public void SetFloat(string name, float value) => floats[name] = value;
	}

	// No renderer: each draw prints one line.
	public static class Gizmos
	{
		public static Matrix4x4 matrix;
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) => Draw("cube at " + center + ", size " + size);
		public static void DrawSphere(Vector3 center, float radius) => Draw("sphere at " + center + ", radius " + radius);
		public static void DrawMesh(Mesh mesh, Vector3 position) => Draw("mesh " + mesh?.name + " at " + position);
		static void Draw(string shape) => Console.WriteLine("[Gizmos] " + shape + ", " + color);
	}

	/// <summary>
	/// Equality in this stub is exact for each field; in Unity, Vector3 == also treats vectors
	/// within a small tolerance as equal.
	/// </summary>
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 one => new(1, 1, 1);
		public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public record struct Vector4(float x, float y, float z, float w)
	{
		public static Vector4 operator *(Vector4 v, float f) => new(v.x * f, v.y * f, v.z * f, v.w * f);
		public override string ToString() => $"({x}, {y}, {z}, {w})";
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new(0, 0, 0, 1);
	}

	public record struct Matrix4x4(N.Matrix4x4 m)
	{
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new(N.Matrix4x4.CreateScale(s.x, s.y, s.z)
			* N.Matrix4x4.CreateFromQuaternion(new(q.x, q.y, q.z, q.w)) * N.Matrix4x4.CreateTranslation(pos.x, pos.y, pos.z));
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color red => new(1, 0, 0, 1);
	}

	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class SpaceAttribute : Attribute { }
	public class ExecuteInEditModeAttribute : Attribute { }
}
