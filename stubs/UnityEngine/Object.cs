// A stand-in for the Unity engine: objects, components, the transform hierarchy, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CopyInto(map);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (var pair in map) if (pair.Key is Component) ((Component)pair.Value).CopyFields((Component)pair.Key, map);
			return map[original];
		}

		/// <summary>The live components of that type on active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Find<T>();
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			// This stub marks the root of the hierarchy even when the target is a child; Unity
			// keeps only root objects this way and logs a warning for others.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		internal virtual void DestroyNow() { destroyed = true; }
	}

	public sealed class GameObject : Object
	{
		string tagName;
		internal readonly int id = ++Engine.created;
		public string tag
		{
			get { return tagName; }
			set { Engine.Retag(this, tagName, value); tagName = value; }
		}
		bool active = true;
		internal bool keepOnLoad;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (!value && active) foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) mb.coroutines.Clear();
			if (value && !active) Engine.changes++;
			active = value;
		}

		void Attach(Component c) { c.gameObject = this; components.Add(c); Engine.Add(c); }

		public T AddComponent<T>() where T : Component, new() { T c = new T(); Attach(c); return c; }
		public Component AddComponent(Type type) { var c = (Component)Activator.CreateInstance(type); Attach(c); return c; }

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (!c.destroyed && c is T) return c as T;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }

		internal List<T> GetComponentsInChildren<T>() where T : Component
		{
			var list = components.OfType<T>().Where(c => !c.destroyed).ToList();
			foreach (Transform child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.Tagged(tag).FirstOrDefault(go => !go.destroyed && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Tagged(tag).Where(go => !go.destroyed && go.activeInHierarchy).ToArray();
		}

		internal GameObject CopyInto(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(map.Count == 0 ? name + "(Clone)" : name);
			copy.tag = tag;
			copy.active = active;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component c in components)
				if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in transform.children)
				child.gameObject.CopyInto(map).transform.SetParentLocal(copy.transform, child);
			return copy;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			destroyed = true;
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
			foreach (Component c in components) c.DestroyNow();
			if (transform.parent != null) transform.parent.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		internal override void DestroyNow()
		{
			destroyed = true;
			if (gameObject != null && !gameObject.destroyed && !(this is Transform)) gameObject.components.Remove(this);
			if (this is MonoBehaviour) ((MonoBehaviour)this).coroutines.Clear();
		}

		/// <summary>Copies the field values of an original; references into the copied hierarchy point at the copies. Game scripts copy their public fields.</summary>
		internal virtual void CopyFields(Component original, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedFields(GetType())) f.SetValue(this, Remap(f.GetValue(original), map));
		}

		static readonly Dictionary<Type, List<FieldInfo>> copied = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> CopiedFields(Type type)
		{
			List<FieldInfo> fields;
			if (copied.TryGetValue(type, out fields)) return fields;
			fields = copied[type] = new List<FieldInfo>();
			// Game scripts copy only public fields here, plus Behaviour's, so enabled carries
			// over; Unity copies serialized fields instead, so a private field marked
			// SerializeField is not copied here while a public field marked NonSerialized is.
			bool engineType = type.Assembly == typeof(Component).Assembly;
			for (Type t = type; t != typeof(Component); t = t.BaseType)
				if (t != typeof(MonoBehaviour)) foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType || f.IsPublic || t == typeof(Behaviour)) fields.Add(f);
			return fields;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null && map.ContainsKey(o)) return map[o];
			Array a = value as Array;
			if (a == null) return value;
			Array copy = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
			return copy;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: changing it calls no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion rotationLocal = Quaternion.identity;
		Vector3 eulerLocal;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				localRotation = value == null ? r : Quaternion.Inverse(value.rotation) * r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		internal void SetParentLocal(Transform parent, Transform pose)
		{
			parentTransform = parent;
			parent.children.Add(this);
			localPosition = pose.localPosition;
			rotationLocal = pose.rotationLocal;
			eulerLocal = pose.eulerLocal;
			localScale = pose.localScale;
		}

		public int childCount { get { return children.Count; } }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Quaternion localRotation
		{
			get { return rotationLocal; }
			set { rotationLocal = value; eulerLocal = value.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return eulerLocal; }
			set { eulerLocal = value; rotationLocal = Quaternion.Euler(value); }
		}

		public Quaternion rotation { get { return parentTransform == null ? rotationLocal : parentTransform.rotation * rotationLocal; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 l = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), s = parentTransform.lossyScale;
				localPosition = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
			}
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void Rotate(Vector3 eulers) { localRotation = rotationLocal * Quaternion.Euler(eulers); }

		internal override void CopyFields(Component original, Dictionary<Object, Object> map) { }

		/// <summary>
		/// Matches direct children by exact name only; Unity's lookup also takes a slash-separated
		/// path to deeper children.
		/// </summary>
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal MethodInfo[] hooks;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(string methodName)
		{
			// A name with no such method leaves m null and the Invoke throws, whereas Unity logs
			// an error and starts nothing.
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			var co = new Coroutine { name = methodName, routine = (IEnumerator)m.Invoke(this, null) };
			if (!co.Step()) return co;
			coroutines.Add(co);
			if (!Engine.running.Contains(this)) Engine.running.Add(this);
			return co;
		}

		public void StopCoroutine(string methodName) { coroutines.RemoveAll(c => c.name == methodName); }
	}

	public class Coroutine
	{
		internal string name;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int stepFrame;

		/// <summary>Runs up to the next yield; false once the routine has ended.</summary>
		internal bool Step()
		{
			stepFrame = Time.frameCount;
			try { if (!routine.MoveNext()) return false; }
			catch (Exception e) { Engine.errors.Add(e); Debug.Log(e); return false; }
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = wait == null ? 0f : Time.time + wait.seconds;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
