// Stand-in for Unity's engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID = 1;
		int m_InstanceID = s_NextID++;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_InstanceID; }

		// Unity destroys at the end of the frame; the stand-in destroys at once.
		public static void Destroy(Object obj) { DestroyImmediate(obj); }
		/// <summary>
		/// This stub ignores the delay t and destroys at once, whereas Unity waits t seconds before
		/// destroying.
		/// </summary>
		public static void Destroy(Object obj, float t) { DestroyImmediate(obj); }
		public static void DestroyObject(Object obj) { DestroyImmediate(obj); }
		public static void DestroyObject(Object obj, float t) { DestroyImmediate(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
				return;
			obj.OnDestroyObject();
		}
		internal virtual void OnDestroyObject() { m_Destroyed = true; }

		/// <summary>
		/// This stub's body is empty, whereas Unity keeps the target alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// A null original throws NullReferenceException in this stub, whereas Unity throws
		/// ArgumentException.
		/// </summary>
		public static Object Instantiate(Object original) { return original.CloneObject(); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = original.CloneObject();
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)original.CloneObject(); }
		internal virtual Object CloneObject()
		{
			Object o = CloneRaw();
			o.name = name + "(Clone)";
			return o;
		}
		internal Object CloneRaw()
		{
			Object o = (Object)MemberwiseClone();
			o.m_InstanceID = s_NextID++;
			return o;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in GameObject.s_All)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.m_Destroyed, bn = (object)b == null || b.m_Destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_Destroyed; }
		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return m_GameObject.GetComponent(t); }
		public Component GetComponent(string t) { return m_GameObject.GetComponent(t); }
		public T[] GetComponents<T>() where T : class { return m_GameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type t) { return m_GameObject.GetComponents(t); }
		public T GetComponentInChildren<T>() where T : class { return m_GameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) where T : class { results.Clear(); results.AddRange(m_GameObject.GetComponentsInChildren<T>()); }
		public Component[] GetComponentsInChildren(Type t) { return m_GameObject.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		internal override void OnDestroyObject()
		{
			base.OnDestroyObject();
			if (m_GameObject != null)
				m_GameObject.m_Components.Remove(this);
		}
		// Cloned by GameObject.CloneObject, with the copy's game object set after.
		internal Component CloneComponent() { return (Component)CloneRaw(); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// For the frame loop (FrameLoop.cs): creation order and whether Awake/Start ran.
		internal static readonly List<MonoBehaviour> s_Live = new List<MonoBehaviour>();
		internal bool m_Awoken;
		internal bool m_Started;

		public bool useGUILayout { get; set; }

		internal override void OnDestroyObject()
		{
			base.OnDestroyObject();
			s_Live.Remove(this);
		}

		// Calls a private or public message method (no parameter or one) by name, as Unity does.
		internal bool CallMessage(string methodName, object arg, bool withArg)
		{
			MethodInfo mi = FindMessage(GetType(), methodName, withArg);
			if (mi == null)
				return false;
			try
			{
				mi.Invoke(this, withArg ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMessage(Type type, string methodName, bool withArg)
		{
			string key = type.AssemblyQualifiedName + ":" + methodName + ":" + withArg;
			MethodInfo found;
			lock (s_Messages)
				if (s_Messages.TryGetValue(key, out found))
					return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != methodName || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					if (n == (withArg ? 1 : 0)) { found = mi; break; }
				}
				if (found != null) break;
			}
			lock (s_Messages)
				s_Messages[key] = found;
			return found;
		}

	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs in this stub, whereas Unity also calls the new instance's
		/// Awake and OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T)); }
	}
}
