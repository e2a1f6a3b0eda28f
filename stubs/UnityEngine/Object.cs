// Stand-in for the Unity engine: objects, components and behaviours, run as Unity runs them; renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] int id;
		static int lastId;
		internal int Id { get { return id != 0 ? id : (id = ++lastId); } }
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		/// <summary>
		/// A component is removed, marked destroyed and sent OnDestroy during this call, so it
		/// compares equal to null at once; Unity delays destruction until after the current Update
		/// loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o == null) return;
			// A Transform passed here destroys its whole GameObject, whereas Unity refuses to
			// destroy a Transform component and logs an error instead.
			if (o is GameObject go) Host.DestroyObject(go);
			else if (o is Transform t) Host.DestroyObject(t.gameObject);
			else if (o is Component c)
			{
				if (c is MonoBehaviour b) { Host.Sleep(b); if (b.awoken) Host.Call(b, "OnDestroy", null); }
				c.gameObject.components.Remove(c);
				Host.Forget(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component c ? c.gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		Transform ownTransform;
		bool active = true;
		public int layer;
		public string tag = "Untagged";
		public bool isStatic;
		[NonSerialized] internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Host.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			Host.Remember(c);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour b && activeInHierarchy) Host.Wake(b);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}
		/// <summary>
		/// Inactive children are searched here as well, while Unity's parameterless
		/// GetComponentsInChildren skips inactive objects unless includeInactive is true.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in ownTransform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b) Host.Call(b, methodName, value);
		}

		/// <summary>
		/// A name containing slashes is compared as one whole string here, while Unity's Find reads
		/// it as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

		public Collider collider { get { return owner.collider; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour b && owner != null && owner.activeInHierarchy) { if (value) Host.Wake(b); else Host.Sleep(b); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, onEnabled, started;

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending { owner = this, method = methodName, at = Host.clock + time, order = Host.invokeOrder++ }); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(p => p.owner == this && p.method == methodName); }
		public bool IsInvoking(string methodName) { return Host.invokes.Exists(p => p.owner == this && p.method == methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return Host.StartRoutine(this, (IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null), methodName); }
		public void StopCoroutine(string methodName) { Host.StopRoutines(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only OnEnable is sent here; Unity sends Awake to a new ScriptableObject as well, before
		/// OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			Host.Call(asset, "OnEnable", null);
			return asset;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class HideInInspector : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	/// <summary>
	/// The bounds are dropped here, while Unity's RangeAttribute keeps them in its min and max
	/// fields.
	/// </summary>
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }

	/// <summary>Instantiate: copies a hierarchy as Unity's serializer would, pointing inner references at the copies.</summary>
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object original)
		{
			GameObject root = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> originals = new List<GameObject>();
			Collect(root.transform, originals);
			foreach (GameObject go in originals)
			{
				map[go] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
				foreach (Component part in go.components) map[part] = Activator.CreateInstance(part.GetType(), true);
			}
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map)) Copy(pair.Key, pair.Value, map);
			GameObject copy = (GameObject)map[root];
			Transform t = copy.transform;
			t.parentTransform = null;
			t.localPosition = root.transform.position;
			t.localRotation = root.transform.rotation;
			copy.name = root.name + "(Clone)";
			foreach (GameObject go in originals)
			{
				GameObject made = (GameObject)map[go];
				foreach (Component part in made.components) { part.owner = made; Host.Remember(part); }
				Host.Register(made);
			}
			if (copy.activeInHierarchy) Host.ActiveChanged(copy, true);
			return (Object)map[original];
		}

		static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children) Collect(child, into);
		}

		static void Copy(object from, object to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				bool engine = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in type.GetFields(Fields))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !f.IsPublic) continue;
					Type ft = f.FieldType;
					if (!engine && ft.IsClass && ft != typeof(string) && !ft.IsArray && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft) && !ft.IsSerializable) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
			}
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object) { object copy; return map.TryGetValue(value, out copy) ? copy : value; }
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array from = (Array)value, to = Array.CreateInstance(t.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++) to.SetValue(Map(from.GetValue(i), map), i);
				return to;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList to = (IList)Activator.CreateInstance(t);
				foreach (object e in list) to.Add(Map(e, map));
				return to;
			}
			if (value is IDictionary dict)
			{
				IDictionary to = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) to[e.Key] = Map(e.Value, map);
				return to;
			}
			if (t.IsClass && t != typeof(string) && t.IsSerializable && t.Assembly != typeof(object).Assembly)
			{
				object to = Activator.CreateInstance(t, true);
				Copy(value, to, map);
				return to;
			}
			return value;
		}
	}
}
