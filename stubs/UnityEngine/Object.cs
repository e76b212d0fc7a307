// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject)obj;
			go.transform.parent?.kids.Remove(go.transform);
			Engine.Remove(go, true);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
	}

	public class HideInInspector : Attribute { }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			// As the inspector does, a public array left unset is empty.
			foreach (var f in type.GetFields().Where(f => f.FieldType.IsArray && f.GetValue(c) == null))
				f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.kids.Remove(this);
				parentTransform = value;
				value?.kids.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 up => rotation * Vector3.up;
		public Transform root => parent == null ? this : parent.root;

		// A leading "/" looks for a root object of the scene, else for a child.
		public Transform Find(string n) => n.StartsWith("/")
			? Engine.Live().FirstOrDefault(g => g.transform.parent == null && g.name == n.Substring(1))?.transform
			: kids.FirstOrDefault(k => k.name == n);
		public Transform FindChild(string n) => Find(n);
		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
	}
}
