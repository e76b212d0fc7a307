// Stand-in for the Unity engine (UnityEngine): colliders and physics queries, wheels, render, light,
// sound and GUI parts, GUI events, Debug, Gizmos, PlayerPrefs, Input and WaitForSeconds. No physics
// engine, renderer or audio: the parts hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	// The one collider shape that takes part in triggers and physics queries.
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 worldCenter => transform.TransformPoint(center);
	}

	public struct JointSpring { public float spring, damper; }
	public struct WheelFrictionCurve { public float extremumSlip, asymptoteSlip, asymptoteValue, stiffness; }
	public struct WheelHit { public Vector3 point; }

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, rpm, radius = 0.5f, mass = 20, suspensionDistance = 0.3f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		// There is no ground to touch.
		public bool GetGroundHit(out WheelHit hit) { hit = default; return false; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Engine.All<SphereCollider>().Where(c => Vector3.Distance(c.worldCenter, position) <= radius + c.radius).ToArray();

		// A ray that starts inside a collider does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			float best = float.MaxValue;
			Vector3 d = direction.normalized;
			foreach (SphereCollider c in Engine.All<SphereCollider>())
			{
				Vector3 oc = origin - c.worldCenter;
				float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - c.radius * c.radius, disc = b * b - cc;
				if (cc < 0 || disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0 || t > maxDistance || t >= best) continue;
				best = t;
				hitInfo = new RaycastHit { transform = c.transform, point = origin + d * t };
			}
			return best != float.MaxValue;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1);
		public Vector2 mainTextureOffset;
		internal Material Copy() => (Material)MemberwiseClone();
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		// Nothing is drawn, so nothing is hidden; the host may set it.
		public bool isVisible = true;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1, volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public enum EventType { Repaint = 7, Layout = 8 }

	// The GUI event that OnGUI is handling; the host sets it.
	public class Event
	{
		public static Event current;
		public EventType type;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	// Draws nothing.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
		public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static void SetString(string key, string value) => values[key] = value;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		// The host's part: what the player holds.
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
