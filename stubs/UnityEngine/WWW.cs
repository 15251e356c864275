// Stand-in for Unity's engine (UnityEngine): WWW, really fetching http:// (with the given headers) and file:// URLs on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(60) };
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		volatile string m_Error;
		byte[] m_Bytes;
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Dictionary<string, string> h = headers != null ? new Dictionary<string, string>(headers) : null;
			Task.Run(() => Fetch(url, postData, h));
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path;
					try { path = new Uri(url).LocalPath; }
					catch (UriFormatException) { path = url.Substring(7); }
					if (!File.Exists(path))
						path = Uri.UnescapeDataString(url.Substring(7));
					m_Bytes = File.ReadAllBytes(path);
				}
				else
				{
					HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
					if (postData != null)
						req.Content = new ByteArrayContent(postData);
					if (headers != null)
					{
						foreach (KeyValuePair<string, string> kv in headers)
						{
							if (string.Equals(kv.Key, "host", StringComparison.OrdinalIgnoreCase))
								req.Headers.Host = kv.Value;
							else if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
								req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
						}
					}
					using (HttpResponseMessage resp = await s_Http.SendAsync(req, m_Cancel.Token))
					{
						if (!resp.IsSuccessStatusCode)
						{
							m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
							return;
						}
						Dictionary<string, string> rh = new Dictionary<string, string>();
						// Header names are upper-cased as in Unity, but this stub adds no STATUS
						// entry, which Unity does. On a failed status no headers are kept.
						foreach (var kv in resp.Headers) rh[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
						foreach (var kv in resp.Content.Headers) rh[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
						responseHeaders = rh;
						m_Bytes = await resp.Content.ReadAsByteArrayAsync(m_Cancel.Token);
					}
				}
			}
			catch (Exception e)
			{
				m_Error = m_Cancel.IsCancellationRequested ? "aborted" : e.Message;
			}
			finally
			{
				m_Done = true;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Only 0 or 1 here, while Unity's progress moves through fractions as the data arrives.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		/// <summary>
		/// Before the fetch ends this stub gives an empty array, where Unity throws because the
		/// download is not ready.
		/// </summary>
		public byte[] bytes { get { return m_Done && m_Error == null ? m_Bytes : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public int bytesDownloaded { get { return m_Done && m_Bytes != null ? m_Bytes.Length : 0; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && m_Done && m_Error == null && m_Bytes != null)
					m_Bundle = AssetBundle.CreateFromMemoryImmediate(m_Bytes);
				return m_Bundle;
			}
		}
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { if (!m_Done) m_Cancel.Cancel(); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	// No art exists: a bundle's main asset is a blank object of the Unity type its bytes start with
	// ("GameObject", "Texture2D", "Material", "AudioClip", "Font", "Mesh"), otherwise null; Load(name, type) answers a blank object of that type.
	// A GameObject's further lines, if any, name its child objects (blank, one a line), or, as "clip NAME SECONDS",
	// a clip of that length on its Animation, or, as "box CX CY CZ SX SY SZ", a BoxCollider of that centre and size.
	public class AssetBundle : Object
	{
		byte[] m_Bytes;
		Object m_MainAsset;
		bool m_MainAssetMade;

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			if (binary == null) return null;
			AssetBundle b = new AssetBundle();
			b.m_Bytes = binary;
			return b;
		}
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? CreateFromMemoryImmediate(File.ReadAllBytes(path)) : null; }

		public Object mainAsset
		{
			get
			{
				if (!m_MainAssetMade)
				{
					m_MainAssetMade = true;
					string head = Encoding.ASCII.GetString(m_Bytes, 0, Math.Min(m_Bytes.Length, 16));
					foreach (Type t in new Type[] { typeof(GameObject), typeof(Texture2D), typeof(Material), typeof(AudioClip), typeof(Font), typeof(Mesh) })
						if (head.StartsWith(t.Name, StringComparison.Ordinal))
						{
							m_MainAsset = Placeholder.Create(t, name);
							if (t == typeof(GameObject))
								foreach (string child in Encoding.UTF8.GetString(m_Bytes).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)[1..])
								{
									string[] clip = child.Split(' ', StringSplitOptions.RemoveEmptyEntries);
									GameObject go = (GameObject)m_MainAsset;
									if (clip.Length == 3 && clip[0] == "clip")
										(go.GetComponent<Animation>() ?? go.AddComponent<Animation>()).AddClip(new AnimationClip { name = clip[1], length = float.Parse(clip[2], System.Globalization.CultureInfo.InvariantCulture) }, clip[1]);
									else if (clip.Length == 7 && clip[0] == "box")
									{
										float[] f = Array.ConvertAll(clip[1..], v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture));
										BoxCollider box = go.AddComponent<BoxCollider>();
										box.center = new Vector3(f[0], f[1], f[2]);
										box.size = new Vector3(f[3], f[4], f[5]);
									}
									else
										GameObject.CreateAsset(child).transform.SetParent(go.transform, false);
								}
							break;
						}
				}
				return m_MainAsset;
			}
		}
		/// <summary>
		/// Any name gives a new blank GameObject here, while Unity returns null for a name the
		/// bundle does not hold.
		/// </summary>
		public Object Load(string name) { return Placeholder.Create(typeof(GameObject), name); }
		public Object Load(string name, Type type) { return Placeholder.Create(type, name); }
		public T Load<T>(string name) where T : Object { return (T)Placeholder.Create(typeof(T), name); }
		/// <summary>
		/// Always true in this stub, while Unity answers whether the bundle holds the named asset.
		/// </summary>
		public bool Contains(string name) { return true; }
		/// <summary>
		/// Does nothing here, while Unity frees the bundle and, when asked, the objects loaded from
		/// it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	// Blank objects for Resources and AssetBundle.
	internal static class Placeholder
	{
		internal static Object Create(Type type, string name)
		{
			Object o;
			if (type == typeof(GameObject) || type == typeof(Object))
				o = GameObject.CreateAsset(name);
			else if (type == typeof(Texture2D) || type == typeof(Texture))
				o = new Texture2D(2, 2);
			else if (type == typeof(Material))
				o = new Material((Shader)null);
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				o = (Object)Activator.CreateInstance(type, true);
				// As Unity loads an asset, its serialized (public) array fields are empty, never null.
				foreach (System.Reflection.FieldInfo f in type.GetFields())
					if (f.FieldType.IsArray && !f.IsStatic && f.GetValue(o) == null)
						f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			else
				return null;
			o.name = name;
			return o;
		}
	}

	public static class Resources
	{
		// A path whose last part names a font answers a Font; anything else a blank GameObject (not in the scene).
		public static Object Load(string path)
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			return Placeholder.Create(last.ToLowerInvariant().Contains("font") ? typeof(Font) : typeof(GameObject), last);
		}
		public static Object Load(string path, Type type) { return Placeholder.Create(type, path.Substring(path.LastIndexOf('/') + 1)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static void UnloadUnusedAssets() { }
		public static void UnloadAsset(Object o) { }
	}
}
