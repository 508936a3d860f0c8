// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and ScriptableObject, with the engine's messages delivered by reflection.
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
		public virtual string name { get; set; }
		public HideFlags hideFlags;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// The delay t is ignored and the object goes at once, unlike Unity, which destroys it at
		/// the end of the frame or after t seconds.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here");
			var map = new Dictionary<object, object>();
			GameObject copy = source.CloneTree(null, map);
			foreach (Component c in copy.GetComponentsInChildren<Component>(true)) c.RemapReferences(map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.EnterScene();
			return original is Component ? (Object)map[original] : copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keepOnLoad;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene) { this.inScene = true; Engine.objects.Add(this); }
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool Live { get { return inScene && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			var wasLive = TreeBehaviours().Where(b => b.gameObject.Live).ToList();
			active = value;
			if (inScene) foreach (Behaviour b in TreeBehaviours()) if (b.gameObject.Live != wasLive.Contains(b)) b.Activated(b.gameObject.Live);
		}

		IEnumerable<Behaviour> TreeBehaviours()
		{
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<Behaviour>()).ToList();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (Live && c is Behaviour b) b.Activated(true);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (Live && c is Behaviour b && b.enabled) b.Send("OnDisable");
			c.Send("OnDestroy");
			components.Remove(c);
			c.destroyed = true;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>
		/// A name no script declares does nothing here, unlike Unity's default, which logs an error
		/// for a message with no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				mb.Send(methodName, value);
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, unlike Unity, where a name with "/" is a path through
			// the hierarchy.
			return Engine.objects.FirstOrDefault(g => g.Live && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.Live && g.tag == tag);
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
			if (Live) foreach (Behaviour b in components.OfType<Behaviour>().ToList()) if (b.enabled && b.awake) b.Send("OnDisable");
			if (inScene) foreach (Component c in components.ToList()) if (!(c is Behaviour b) || b.awake) c.Send("OnDestroy");
			transform.parent = null;
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			Engine.objects.Remove(this);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(name, false) { tag = tag, layer = layer, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.CopyPose(transform);
			if (parent != null) copy.transform.SetParentLocal(parent);
			foreach (Component c in components.Skip(1))
			{
				Component cc = c.ShallowCopy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}

		// Puts a prefab copy into the scene: Awake and OnEnable run as the scene's objects would.
		internal void EnterScene()
		{
			foreach (Transform t in transform.Tree()) { t.gameObject.inScene = true; Engine.objects.Add(t.gameObject); }
			if (Live) foreach (Behaviour b in TreeBehaviours()) b.Activated(true);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Calls every method of that name the script declares, whatever its access; one returning
		// IEnumerator is started as a coroutine.
		internal void Send(string methodName, object value = null)
		{
			if (!(this is MonoBehaviour mb)) return;
			Type type = GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				methods[(type, methodName)] = found = list.ToArray();
			}
			foreach (MethodInfo m in found)
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				object result;
				try { result = m.Invoke(this, args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
		}

		internal Component ShallowCopy() { return (Component)MemberwiseClone(); }

		// Fields of a copy that pointed into the original tree point into the copy instead.
		internal void RemapReferences(Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(this, mapped);
				}
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awake;
		internal bool started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awake && gameObject.Live) Send(value ? "OnEnable" : "OnDisable");
			}
		}

		internal void Activated(bool live)
		{
			if (live)
			{
				if (!awake) { awake = true; Send("Awake"); }
				if (_enabled && gameObject.Live) Send("OnEnable");
			}
			else if (_enabled && awake) Send("OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.Enable();
			return so;
		}

		internal void Enable()
		{
			// Only a parameterless OnEnable is called, and Awake is never sent, unlike Unity's
			// CreateInstance, which calls Awake and then OnEnable.
			MethodInfo m = GetType().GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			m?.Invoke(this, null);
		}
	}
}
