// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// coroutines and the attributes the scripts carry. Only what the game's scripts call, doing the plain thing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }
		public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => GetInstanceID();
		public override string ToString() => name + " (" + GetType().Name + ")";

		/// <summary>Art and other assets are kept as-is; a GameObject or component is cloned with its children.</summary>
		protected virtual Object CloneObject() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
		/// <summary>
		/// The worldPositionStays argument is ignored. The clone is parented through CloneTree as
		/// if the argument were false, so it keeps its local pose. In Unity, passing true keeps the
		/// original's world pose instead.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T t = (T)Clone(original, null);
			Transform tr = t is GameObject g ? g.transform : (t as Component)?.transform;
			if (tr != null) { tr.position = position; tr.rotation = rotation; }
			return t;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T t = Instantiate(original, position, rotation);
			Transform tr = t is GameObject g ? g.transform : (t as Component)?.transform;
			tr?.SetParent(parent, true);
			return t;
		}
		public static Object Instantiate(Object original) => Clone(original, null);

		static Object Clone(Object original, Transform parent)
		{
			if (original is GameObject go) return GameObject.CloneTree(go, parent);
			if (original is Component c)
			{
				GameObject g = GameObject.CloneTree(c.gameObject, parent);
				int i = c.gameObject.components.IndexOf(c);
				return g.components[i];
			}
			Object o = original.CloneObject();
			o.name = original.name + "(Clone)";
			return o;
		}

		public static void Destroy(Object o) => Destroy(o, 0);
		public static void Destroy(Object o, float t)
		{
			if (ReferenceEquals(o, null)) return;
			PlayerLoop.QueueDestroy(o, Time.time + t);
		}
		/// <summary>
		/// The body is empty here, so the object gets no special treatment. In Unity, it would
		/// survive the loading of a new scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
	}
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string n) { } }

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;
		/// <summary>A loaded prefab: not part of the scene until it is instantiated.</summary>
		internal bool asset;

		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObjectRef = this;
			components.Add(transform);
			all.Add(this);
			foreach (Type t in types) AddComponent(t);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
				{
					if (req != null && GetComponent(req) == null) AddComponent(req);
				}
			}
			if (type == typeof(RectTransform) || typeof(Transform).IsAssignableFrom(type))
			{
				if (transform is RectTransform) return transform;
				RectTransform rt = new RectTransform();
				rt.gameObjectRef = this;
				transform.ReplaceWith(rt);
				components[0] = rt;
				transform = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObjectRef = this;
			components.Add(c);
			if (activeInHierarchy) PlayerLoop.Awaken(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(transform, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list, bool inactive)
		{
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform c in t.children) Collect(c, list, inactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy) PlayerLoop.ActiveChanged(this, activeInHierarchy);
		}

		public bool CompareTag(string t) => tag == t;
		public void SendMessage(string method) => SendMessage(method, null);
		/// <summary>
		/// A method that no component has is skipped silently here, whereas Unity's default options
		/// log an error when there is no receiver. This version also calls every component, not
		/// only MonoBehaviours, and runs even on an inactive object, where Unity sends nothing.
		/// </summary>
		public void SendMessage(string method, object value)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		/// <summary>Finds an active object by name, or by a path of names from a root ("a/b").</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in all.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal static GameObject CloneTree(GameObject original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(original, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			}
			copy.name = original.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			PlayerLoop.ActiveChanged(copy, copy.activeInHierarchy);
			return copy;
		}
		static GameObject CopyTree(GameObject o, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(o.name) { tag = o.tag, layer = o.layer, activeSelfValue = o.activeSelfValue };
			map[o] = g;
			if (o.transform is RectTransform ort)
			{
				RectTransform rt = (RectTransform)g.AddComponent(typeof(RectTransform));
				rt.CopyRect(ort);
			}
			g.transform.localPosition = o.transform.localPosition;
			g.transform.localRotation = o.transform.localRotation;
			g.transform.localScale = o.transform.localScale;
			map[o.transform] = g.transform;
			foreach (Component c in o.components)
			{
				if (c is Transform) continue;
				Component n = (Component)c.CopyForClone();
				n.gameObjectRef = g;
				n.started = false;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in o.transform.children.ToArray())
			{
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.SetParent(g.transform, false);
			}
			return g;
		}
		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out object n)) f.SetValue(c, n);
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;
		internal bool awoken, started;
		public GameObject gameObject => gameObjectRef;
		public virtual Transform transform => gameObjectRef.transform;
		public override string name { get => gameObjectRef != null ? gameObjectRef.name : base.name; set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; } }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		internal virtual object CopyForClone() => MemberwiseClone();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool inactive) => gameObject.GetComponentInChildren<T>(inactive);
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool inactive) => gameObject.GetComponentsInChildren<T>(inactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public void SendMessage(string m) => gameObject.SendMessage(m);
		public void SendMessage(string m, object v) => gameObject.SendMessage(m, v);
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (gameObjectRef != null && gameObject.activeInHierarchy && awoken) PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine c) => PlayerLoop.StopCoroutine(c);
		/// <summary>Starts the named IEnumerator method of this behaviour; StopCoroutine(name) stops it.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(string methodName) => PlayerLoop.StopCoroutines(this, methodName);
		public void Invoke(string method, float time) => StartCoroutine(InvokeLater(method, time));
		IEnumerator InvokeLater(string method, float time)
		{
			yield return new WaitForSeconds(time);
			// A missing method does nothing here, whereas Unity logs an error for an Invoke it
			// cannot call.
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public override Transform transform => this;

		public Transform parent { get => parentValue; set => SetParent(value, true); }
		public Transform root => parentValue == null ? this : parentValue.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			parentValue?.children.Remove(this);
			parentValue = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (was != gameObject.activeInHierarchy) PlayerLoop.ActiveChanged(gameObject, gameObject.activeInHierarchy);
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;
		internal void ReplaceWith(Transform t)
		{
			t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
			t.parentValue = parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = t;
			foreach (Transform c in children) { c.parentValue = t; t.children.Add(c); }
			children.Clear();
		}

		public Vector3 position
		{
			get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
			set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
			set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}
		public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// The setters for right and up use only x and y, turning the object about the z axis, so
		/// any z component is ignored. Unity sets these with a full 3D rotation.
		/// </summary>
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.AngleAxis(Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg, Vector3.forward); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.AngleAxis(Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg, Vector3.forward); }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}
		/// <summary>
		/// The offset is added to localPosition as given. Unity's Translate(Vector3) defaults to
		/// Space.Self and first rotates the offset by the object's own rotation.
		/// </summary>
		public void Translate(Vector3 d) => localPosition += d;
		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		/// <summary>Finds a child by name, or a path of names ("a/b").</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class YieldInstruction { }
	/// <summary>
	/// keepWaiting is virtual with a false default here, whereas in Unity it is abstract and must
	/// be overridden.
	/// </summary>
	public class CustomYieldInstruction : YieldInstruction { public virtual bool keepWaiting => false; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		public readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitUntil : YieldInstruction
	{
		public readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float waitUntil;
		internal bool done;
		internal string methodName;
	}
}
