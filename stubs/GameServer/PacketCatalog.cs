// Stand-in for the game's login and game server: the game's own packet classes, found by id and by name,
// used to read requests and to write replies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Finds every ISerializePacket class in GameDll and the message id its constructor sets, reads a
/// received packet with the class of its id, writes a reply line into a packet, and prints a
/// packet's fields in the reply-file syntax.
/// </summary>
internal static class PacketCatalog
{
	//--------------------------------------------
	const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly object m_Lock = new object();
	static Dictionary<int, List<Type>> m_ById;
	static Dictionary<string, List<Type>> m_ByName;
	//--------------------------------------------
	static void Load()
	{
		lock (m_Lock)
		{
			if (m_ById != null)
				return;
			Dictionary<int, List<Type>> byId = new Dictionary<int, List<Type>>();
			Dictionary<string, List<Type>> byName = new Dictionary<string, List<Type>>();
			Type[] types;
			try
			{
				types = typeof(ISerializePacket).Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types.Where(t => t != null).ToArray();
			}
			foreach (Type t in types)
			{
				if (t.IsAbstract || t.ContainsGenericParameters || !t.IsSubclassOf(typeof(ISerializePacket)))
					continue;
				ISerializePacket p;
				try
				{
					p = Create(t);
				}
				catch (Exception)
				{
					continue;
				}
				AddTo(byId, p.m_Command, t);
				AddTo(byName, t.Name, t);
				if (t.FullName != t.Name)
					AddTo(byName, t.FullName.Replace('+', '.'), t);
			}
			m_ByName = byName;
			m_ById = byId;
		}
	}
	//--------------------------------------------
	static void AddTo<K>(Dictionary<K, List<Type>> d, K key, Type t)
	{
		if (!d.TryGetValue(key, out List<Type> list))
		{
			list = new List<Type>();
			d[key] = list;
		}
		list.Add(t);
	}
	//--------------------------------------------
	/// <summary>
	/// A blank packet of this class: its parameterless constructor, or else its (GaldevioPacket)
	/// constructor reading an all-zero body (every count 0, every text empty).
	/// </summary>
	static ISerializePacket Create(Type t)
	{
		ConstructorInfo c = t.GetConstructor(FIELDS, null, Type.EmptyTypes, null);
		if (c != null)
			return (ISerializePacket)c.Invoke(null);
		c = t.GetConstructor(FIELDS, null, new Type[] { typeof(GaldevioPacket) }, null);
		if (c == null)
			throw new MissingMethodException(t.Name + " has no constructor the server can call");
		GaldevioPacket zero = new GaldevioPacket(new byte[1 << 16]);
		zero.ReadHeader();
		return (ISerializePacket)c.Invoke(new object[] { zero });
	}
	//--------------------------------------------
	internal static List<Type> ClassesOf(int id)
	{
		Load();
		m_ById.TryGetValue(id, out List<Type> list);
		return list;
	}
	//--------------------------------------------
	internal static Type FindClass(string name)
	{
		Load();
		if (!m_ByName.TryGetValue(name, out List<Type> list))
			throw new FormatException("no packet class named " + name);
		if (list.Count > 1)
			throw new FormatException("more than one packet class named " + name + ": " + string.Join(", ", list.Select(t => t.FullName)));
		return list[0];
	}
	//--------------------------------------------
	/// <summary>
	/// Reads a received packet (header read, body decrypted) with a class of its id: the first
	/// that reads the body to its exact end (requests before replies: SC_* classes last), else the
	/// first that reads it without fault. Null when no class of that id can read it.
	/// </summary>
	internal static ISerializePacket Decode(GaldevioPacket packet, out string note)
	{
		note = null;
		List<Type> classes = ClassesOf(packet.m_nType);
		if (classes == null)
		{
			note = "no packet class for this id";
			return null;
		}
		ISerializePacket partial = null;
		int partialOffset = 0;
		foreach (Type t in classes.OrderBy(t => t.Name.StartsWith("SC_") || t.Name.StartsWith("Packet_SC_") ? 1 : 0))
		{
			packet.SetOffset(GaldevioPacket.GetHeaderLength());
			ISerializePacket p;
			try
			{
				ConstructorInfo c = t.GetConstructor(FIELDS, null, new Type[] { typeof(GaldevioPacket) }, null);
				if (c != null)
				{
					p = (ISerializePacket)c.Invoke(new object[] { packet });
				}
				else
				{
					p = Create(t);
					p.Deserialize(packet);
				}
			}
			catch (Exception)
			{
				continue;
			}
			if (packet.GetOffset() == packet.m_nLength)
				return p;
			if (partial == null)
			{
				partial = p;
				partialOffset = packet.GetOffset();
			}
		}
		if (partial != null)
			note = "read " + partialOffset + " of " + packet.m_nLength + " bytes";
		else
			note = "no class of this id could read it (" + string.Join(", ", classes.Select(t => t.Name)) + ")";
		return partial;
	}
	//--------------------------------------------
	/// <summary>
	/// Writes one reply line into a packet ready to send (header set, body encrypted as Network.Send
	/// does). The built packet object is given back too (null for a raw line), for the log.
	/// </summary>
	internal static GaldevioPacket Build(ServerReplies.Entry e, Func<string, string> subst, out ISerializePacket built)
	{
		built = null;
		GaldevioPacket w;
		try
		{
			if (e.m_nRawId >= 0)
			{
				w = new GaldevioPacket((ushort)e.m_nRawId);
				foreach (ServerReplies.Value v in e.m_RawValues)
					WriteRaw(w, subst(v.m_strText));
			}
			else
			{
				Type t = FindClass(e.m_strClass);
				ISerializePacket p = Create(t);
				SetFields(p, t, e.m_Fields, subst);
				w = new GaldevioPacket(p.m_Command);
				p.Serialize(w);
				built = p;
			}
		}
		catch (FormatException ex)
		{
			throw new FormatException(e.m_strSource + " line " + e.m_nLine + ": " + ex.Message);
		}
		catch (Exception ex)
		{
			throw new FormatException(e.m_strSource + " line " + e.m_nLine + ": " + ex.GetType().Name + ": " + ex.Message);
		}
		w.SetHeadLength();
		w.Encrypt(w.m_Offset);
		return w;
	}
	//--------------------------------------------
	internal static GaldevioPacket Build(ServerReplies.Entry e, Func<string, string> subst)
	{
		return Build(e, subst, out ISerializePacket built);
	}
	//--------------------------------------------
	static void WriteRaw(GaldevioPacket w, string typed)
	{
		int colon = typed.IndexOf(':');
		if (colon < 0)
			throw new FormatException("raw value '" + typed + "' has no type (u8 i8 bool u16 i16 u32 i32 f32 f64 str)");
		string type = typed.Substring(0, colon);
		string text = typed.Substring(colon + 1);
		switch (type)
		{
			case "u8": w.Write((byte)ParseInteger(text, typeof(byte))); break;
			case "i8": w.Write((sbyte)ParseInteger(text, typeof(sbyte))); break;
			case "bool": w.Write(ParseBool(text)); break;
			case "u16": w.Write((ushort)ParseInteger(text, typeof(ushort))); break;
			case "i16": w.Write((short)ParseInteger(text, typeof(short))); break;
			case "u32": w.Write((uint)ParseInteger(text, typeof(uint))); break;
			case "i32": w.Write((int)ParseInteger(text, typeof(int))); break;
			case "f32": w.Write(float.Parse(text, CultureInfo.InvariantCulture)); break;
			case "f64": w.Write(double.Parse(text, CultureInfo.InvariantCulture)); break;
			case "str": w.Write(text); break;
			default: throw new FormatException("unknown raw type '" + type + "'");
		}
	}
	//--------------------------------------------
	static void SetFields(object target, Type t, List<KeyValuePair<string, ServerReplies.Value>> fields, Func<string, string> subst)
	{
		foreach (KeyValuePair<string, ServerReplies.Value> f in fields)
		{
			FieldInfo fi = FindField(t, f.Key);
			if (fi != null)
			{
				fi.SetValue(target, Convert(f.Value, fi.FieldType, subst));
				continue;
			}
			PropertyInfo pi = t.GetProperty(f.Key, FIELDS);
			if (pi != null && pi.CanWrite)
			{
				pi.SetValue(target, Convert(f.Value, pi.PropertyType, subst));
				continue;
			}
			throw new FormatException(t.Name + " has no field " + f.Key + " (fields: " + string.Join(" ", AllFields(t).Select(x => x.Name)) + ")");
		}
	}
	//--------------------------------------------
	static FieldInfo FindField(Type t, string name)
	{
		for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
		{
			FieldInfo fi = x.GetField(name, FIELDS | BindingFlags.DeclaredOnly);
			if (fi != null && !fi.IsInitOnly)
				return fi;
		}
		return null;
	}
	//--------------------------------------------
	static IEnumerable<FieldInfo> AllFields(Type t)
	{
		List<Type> chain = new List<Type>();
		for (Type x = t; x != null && x != typeof(object) && x != typeof(ISerializePacket); x = x.BaseType)
			chain.Insert(0, x);
		foreach (Type x in chain)
			foreach (FieldInfo fi in x.GetFields(FIELDS | BindingFlags.DeclaredOnly))
				if (!fi.Name.Contains("<"))
					yield return fi;
	}
	//--------------------------------------------
	static object Convert(ServerReplies.Value v, Type type, Func<string, string> subst)
	{
		try
		{
			return ConvertValue(v, type, subst);
		}
		catch (FormatException ex) when (!ex.Message.StartsWith("line "))
		{
			throw new FormatException("line " + v.m_nLine + ": " + ex.Message);
		}
		catch (OverflowException ex)
		{
			throw new FormatException("line " + v.m_nLine + ": " + ex.Message);
		}
	}
	//--------------------------------------------
	static object ConvertValue(ServerReplies.Value v, Type type, Func<string, string> subst)
	{
		if (type.IsArray)
		{
			if (v.m_Kind != ServerReplies.ValueKind.List)
				throw new FormatException("a list [ ... ] is needed for " + type.Name);
			Array a = Array.CreateInstance(type.GetElementType(), v.m_Items.Count);
			for (int i = 0; i < v.m_Items.Count; ++i)
				a.SetValue(Convert(v.m_Items[i], type.GetElementType(), subst), i);
			return a;
		}
		if (typeof(IDictionary).IsAssignableFrom(type) && type.IsGenericType)
		{
			if (v.m_Kind != ServerReplies.ValueKind.Object)
				throw new FormatException("a map { key=value ... } is needed for " + type.Name);
			Type[] kv = type.GetGenericArguments();
			IDictionary d = (IDictionary)Activator.CreateInstance(type, true);
			foreach (KeyValuePair<string, ServerReplies.Value> f in v.m_Fields)
			{
				ServerReplies.Value key = new ServerReplies.Value { m_Kind = ServerReplies.ValueKind.Scalar, m_strText = f.Key, m_nLine = v.m_nLine };
				d[Convert(key, kv[0], subst)] = Convert(f.Value, kv[1], subst);
			}
			return d;
		}
		if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
		{
			if (v.m_Kind != ServerReplies.ValueKind.List)
				throw new FormatException("a list [ ... ] is needed for " + type.Name);
			Type element = type.GetGenericArguments()[0];
			IList list = (IList)Activator.CreateInstance(type, true);
			foreach (ServerReplies.Value item in v.m_Items)
				list.Add(Convert(item, element, subst));
			return list;
		}
		if (v.m_Kind == ServerReplies.ValueKind.Object)
		{
			if (type.IsPrimitive || type == typeof(string) || type.IsEnum)
				throw new FormatException("{ ... } given for a " + type.Name);
			object o = Activator.CreateInstance(type, true);
			SetFields(o, type, v.m_Fields, subst);
			return o;
		}
		if (v.m_Kind == ServerReplies.ValueKind.List)
			throw new FormatException("[ ... ] given for a " + type.Name);
		string text = subst(v.m_strText);
		if (type == typeof(string))
			return text;
		if (text == "null" && !type.IsValueType)
			return null;
		if (type == typeof(bool))
			return ParseBool(text);
		if (type.IsEnum)
			return Enum.Parse(type, text, true);
		if (type == typeof(float))
			return float.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(double))
			return double.Parse(text, CultureInfo.InvariantCulture);
		if (type.IsPrimitive)
			return System.Convert.ChangeType(ParseInteger(text, type), type, CultureInfo.InvariantCulture);
		throw new FormatException("cannot write '" + text + "' into a " + type.Name);
	}
	//--------------------------------------------
	static bool ParseBool(string text)
	{
		if (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase))
			return true;
		if (text == "0" || text.Equals("false", StringComparison.OrdinalIgnoreCase))
			return false;
		throw new FormatException("'" + text + "' is not a bool");
	}
	//--------------------------------------------
	/// <summary>A whole number (decimal, or hex with 0x), checked against the range of the target type.</summary>
	static decimal ParseInteger(string text, Type type)
	{
		decimal n;
		if (text.StartsWith("0x") || text.StartsWith("0X"))
			n = ulong.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		else if (!decimal.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
			throw new FormatException("'" + text + "' is not a whole number");
		decimal min, max;
		switch (Type.GetTypeCode(type))
		{
			case TypeCode.Byte: min = byte.MinValue; max = byte.MaxValue; break;
			case TypeCode.SByte: min = sbyte.MinValue; max = sbyte.MaxValue; break;
			case TypeCode.UInt16: min = ushort.MinValue; max = ushort.MaxValue; break;
			case TypeCode.Int16: min = short.MinValue; max = short.MaxValue; break;
			case TypeCode.UInt32: min = uint.MinValue; max = uint.MaxValue; break;
			case TypeCode.Int32: min = int.MinValue; max = int.MaxValue; break;
			case TypeCode.UInt64: min = ulong.MinValue; max = ulong.MaxValue; break;
			case TypeCode.Int64: min = long.MinValue; max = long.MaxValue; break;
			case TypeCode.Char: min = char.MinValue; max = char.MaxValue; break;
			default: throw new FormatException("cannot write a number into a " + type.Name);
		}
		if (n < min || n > max)
			throw new FormatException(text + " is out of range for " + type.Name);
		return n;
	}
	//--------------------------------------------
	/// <summary>
	/// Replaces $PORT, $HOST, $TIME (now, in Unix seconds) and $req.field (a field of the request
	/// being answered, dotted for nested fields). When checking a file (check=true) each stands for 0.
	/// </summary>
	internal static string Substitute(string text, int port, ISerializePacket request, bool check)
	{
		if (text == null || text.IndexOf('$') < 0)
			return text;
		return Regex.Replace(text, @"\$(PORT|HOST|TIME|req\.[A-Za-z0-9_.]+)", m =>
		{
			string name = m.Groups[1].Value;
			if (check)
				return name == "HOST" ? GameServerHost.HOST : "0";
			if (name == "PORT")
				return port.ToString(CultureInfo.InvariantCulture);
			if (name == "HOST")
				return GameServerHost.HOST;
			if (name == "TIME")
				return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
			if (request == null)
				throw new FormatException(m.Value + ": the request could not be read with a packet class");
			object o = request;
			foreach (string part in name.Substring(4).Split('.'))
			{
				FieldInfo fi = o == null ? null : FindField(o.GetType(), part);
				if (fi == null)
					throw new FormatException(m.Value + ": the request " + request.GetType().Name + " has no field " + part);
				o = fi.GetValue(o);
			}
			return o == null ? "" : System.Convert.ToString(o, CultureInfo.InvariantCulture);
		});
	}
	//--------------------------------------------
	/// <summary>
	/// The packet classes of an id (or the class of a name) with their fields and types, nested
	/// classes and list elements opened, for writing a reply file.
	/// </summary>
	internal static string Describe(string idOrName)
	{
		Load();
		List<Type> classes;
		if (int.TryParse(idOrName, out int id))
			classes = ClassesOf(id) ?? new List<Type>();
		else
			classes = new List<Type> { FindClass(idOrName) };
		if (classes.Count == 0)
			return "no packet class for id " + idOrName + "\n";
		StringBuilder sb = new StringBuilder();
		foreach (Type t in classes)
		{
			sb.Append(t.Name).Append(" (id ").Append(Create(t).m_Command).Append(")\n");
			DescribeFields(sb, t, 1, new HashSet<Type>());
		}
		return sb.ToString();
	}
	//--------------------------------------------
	static void DescribeFields(StringBuilder sb, Type t, int depth, HashSet<Type> open)
	{
		if (!open.Add(t))
			return;
		foreach (FieldInfo fi in AllFields(t))
		{
			if (fi.IsStatic || fi.IsLiteral)
				continue;
			Type ft = fi.FieldType;
			Type inner = ft.IsArray ? ft.GetElementType() : (ft.IsGenericType && typeof(IList).IsAssignableFrom(ft)) ? ft.GetGenericArguments()[0] : ft;
			sb.Append(new string(' ', depth * 2)).Append(fi.Name).Append(" : ").Append(TypeName(ft)).Append('\n');
			if (depth < 6 && !inner.IsPrimitive && !inner.IsEnum && inner != typeof(string) && !typeof(IDictionary).IsAssignableFrom(inner) && inner.Assembly == typeof(ISerializePacket).Assembly)
				DescribeFields(sb, inner, depth + 1, open);
		}
		open.Remove(t);
	}
	//--------------------------------------------
	static string TypeName(Type t)
	{
		if (t.IsGenericType)
			return t.Name.Substring(0, t.Name.IndexOf('`')) + "<" + string.Join(",", t.GetGenericArguments().Select(TypeName)) + ">";
		return t.Name;
	}
	//--------------------------------------------
	/// <summary>The packet's fields in the reply-file syntax: name=value name=[...] name={...}.</summary>
	internal static string Dump(object packet)
	{
		StringBuilder sb = new StringBuilder();
		DumpFields(sb, packet, 0);
		return sb.ToString();
	}
	//--------------------------------------------
	static void DumpFields(StringBuilder sb, object o, int depth)
	{
		bool first = true;
		foreach (FieldInfo fi in AllFields(o.GetType()))
		{
			if (fi.IsStatic)
				continue;
			if (!first)
				sb.Append(' ');
			first = false;
			sb.Append(fi.Name).Append('=');
			DumpValue(sb, fi.GetValue(o), depth + 1);
		}
	}
	//--------------------------------------------
	static void DumpValue(StringBuilder sb, object v, int depth)
	{
		if (v == null)
		{
			sb.Append("null");
			return;
		}
		if (depth > 6)
		{
			sb.Append("...");
			return;
		}
		Type t = v.GetType();
		if (v is string s)
		{
			sb.Append(Quote(s));
		}
		else if (v is bool b)
		{
			sb.Append(b ? "true" : "false");
		}
		else if (t.IsEnum || t.IsPrimitive || v is decimal)
		{
			sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture));
		}
		else if (v is IDictionary d)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in d)
			{
				sb.Append(first ? "" : " ");
				first = false;
				DumpValue(sb, e.Key, depth + 1);
				sb.Append('=');
				DumpValue(sb, e.Value, depth + 1);
			}
			sb.Append('}');
		}
		else if (v is IEnumerable list)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in list)
			{
				sb.Append(first ? "" : " ");
				first = false;
				DumpValue(sb, item, depth + 1);
			}
			sb.Append(']');
		}
		else
		{
			sb.Append('{');
			DumpFields(sb, v, depth);
			sb.Append('}');
		}
	}
	//--------------------------------------------
	static string Quote(string s)
	{
		bool plain = s.Length > 0;
		foreach (char c in s)
		{
			if (char.IsWhiteSpace(c) || "[]{}=\"#\\$".IndexOf(c) >= 0)
			{
				plain = false;
				break;
			}
		}
		if (plain)
			return s;
		return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\t", "\\t") + "\"";
	}
}
