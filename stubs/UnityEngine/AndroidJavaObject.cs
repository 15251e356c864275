// Stand-in for Unity's engine (UnityEngine): AndroidJavaObject, which here finds a C# class of the same full name among the loaded assemblies (the Player holds the phone's native side) and calls its static methods.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_ClassName;
		readonly Type m_Type;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				m_Type = asm.GetType(className, false);
				if (m_Type != null) break;
			}
		}

		// Null when the class or the method isn't found.
		public T CallStatic<T>(string methodName, params object[] args)
		{
			object r = Invoke(methodName, args);
			if (r == null) return default(T);
			if (r is T) return (T)r;
			if (typeof(T) == typeof(string)) return (T)(object)r.ToString();
			return (T)Convert.ChangeType(r, typeof(T));
		}
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return CallStatic<T>(methodName, args); }
		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		object Invoke(string methodName, object[] args)
		{
			if (m_Type == null) return null;
			if (args == null) args = new object[0];
			foreach (MethodInfo mi in m_Type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (mi.Name != methodName) continue;
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length != args.Length) continue;
				object[] a = new object[args.Length];
				for (int i = 0; i < args.Length; i++)
					a[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], ps[i].ParameterType);
				try
				{
					return mi.Invoke(null, a);
				}
				catch (TargetInvocationException e) when (e.InnerException != null)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			return null;
		}

		public void Dispose() { }
	}
}
