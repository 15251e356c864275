// Stand-in for Unity's engine (UnityEngine): GameObject, with a real hierarchy and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live game object, in creation order (GameObject.Find, the frame loop).
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		Transform m_Transform;
		bool m_ActiveSelf = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tag = "Untagged";
			m_Transform = new Transform();
			Attach(m_Transform);
			s_All.Add(this);
			if (components != null)
				foreach (Type t in components)
					AddComponent(t);
		}

		// A prefab-like object that is not in the scene (Resources, asset bundles): Find doesn't see it.
		internal static GameObject CreateAsset(string name)
		{
			GameObject go = new GameObject(name);
			s_All.Remove(go);
			go.m_IsAsset = true;
			return go;
		}
		internal bool m_IsAsset;

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool CompareTag(string t) { return tag == t; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			// Only Awake is sent, on activation here and in AddComponent; behaviours never get
			// OnEnable or OnDisable as they would in Unity.
			m_ActiveSelf = value;
			if (value && activeInHierarchy)
				AwakeAll(this);
		}
		static void AwakeAll(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Awoken) { mb.m_Awoken = true; mb.CallMessage("Awake", null, false); }
			}
			foreach (Transform t in go.transform)
				if (t.gameObject.m_ActiveSelf)
					AwakeAll(t.gameObject);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return m_Transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				MonoBehaviour.s_Live.Add(mb);
				if (activeInHierarchy) { mb.m_Awoken = true; mb.CallMessage("Awake", null, false); }
			}
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class { return Array.ConvertAll(GetComponents(typeof(T)), c => c as T); }
		public Component[] GetComponents(Type type) { return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => c as T); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform t in go.transform)
				Collect(t.gameObject, type, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (mb.CallMessage(methodName, value, true) || mb.CallMessage(methodName, null, false))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// By name, or by path "a/b/c" ("/a/b" starts at a root), among active objects.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rootOnly = name.StartsWith("/");
			string path = rootOnly ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy || go.name != first) continue;
				if (rootOnly && go.transform.parent != null) continue;
				if (slash < 0) return go;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// Any tag string is accepted and an unknown one gives null, unlike Unity, which throws for
		/// a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in s_All)
				if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return s_All.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		internal override void OnDestroyObject()
		{
			base.OnDestroyObject();
			foreach (Transform t in m_Transform.m_Children.ToArray())
				DestroyImmediate(t.gameObject);
			foreach (Component c in m_Components.ToArray())
				DestroyImmediate(c);
			if (m_Transform.m_Parent != null)
				m_Transform.m_Parent.m_Children.Remove(m_Transform);
			s_All.Remove(this);
		}

		// A deep copy: same components (fields copied), same children, each copy's Awake called.
		internal override Object CloneObject()
		{
			// The copy goes under the original's parent, whereas Unity's Instantiate without a
			// parent puts the clone at the scene root; only an asset's copy gets no parent here.
			GameObject copy = CloneTree(m_IsAsset ? null : m_Transform.m_Parent);
			copy.name = name + "(Clone)";
			if (copy.activeInHierarchy)
				AwakeAll(copy);
			return copy;
		}
		GameObject CloneTree(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.layer = layer;
			copy.isStatic = isStatic;
			copy.m_ActiveSelf = m_ActiveSelf;
			Transform ct = copy.m_Transform;
			ct.m_LocalPosition = m_Transform.m_LocalPosition;
			ct.m_LocalRotation = m_Transform.m_LocalRotation;
			ct.m_LocalScale = m_Transform.m_LocalScale;
			if (parent != null) { ct.m_Parent = parent; parent.m_Children.Add(ct); }
			foreach (Component c in m_Components)
			{
				if (c is Transform) continue;
				Component cc = c.CloneComponent();
				cc.m_Destroyed = false;
				copy.Attach(cc);
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) { mb.m_Awoken = false; mb.m_Started = false; MonoBehaviour.s_Live.Add(mb); }
			}
			foreach (Transform t in m_Transform.m_Children)
				t.gameObject.CloneTree(ct);
			return copy;
		}
	}
}
