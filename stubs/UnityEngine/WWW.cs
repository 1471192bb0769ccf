// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// WWW and WWWForm. Requests run on a background thread through HttpWebRequest (GET, or POST
// with a form: multipart when binary data was added, urlencoded otherwise); file: URIs and plain
// paths read the file. Mono's default proxy honours the http_proxy environment variable.
// A coroutine that yields a WWW goes on when it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string requestUrl;
		readonly byte[] postData;
		readonly Dictionary<string, string> requestHeaders;
		volatile bool done;
		volatile float downloadProgress;
		string requestError;
		byte[] responseBytes = new byte[0];
		Dictionary<string, string> headersReceived = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		Texture2D decodedTexture;
		HttpWebRequest running;

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] _postData) : this(url, _postData, null)
		{
		}

		public WWW(string url, byte[] _postData, Dictionary<string, string> _headers)
		{
			requestUrl = url;
			postData = _postData;
			requestHeaders = _headers != null ? new Dictionary<string, string>(_headers) : new Dictionary<string, string>();
			Thread t = new Thread(Run);
			t.IsBackground = true;
			t.Start();
		}

		public string url { get { return requestUrl; } }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : downloadProgress; } }
		/// <summary>
		/// Upload progress stays 0 until the request finishes in this stub, whereas Unity reports
		/// the share of the upload sent so far.
		/// </summary>
		public float uploadProgress { get { return done ? 1f : 0f; } }
		/// <summary>
		/// Reads 0 until the request is done in this stub, while Unity counts the bytes received so
		/// far during the download.
		/// </summary>
		public int bytesDownloaded { get { return done ? responseBytes.Length : 0; } }

		// null when the request succeeded, else what went wrong
		public string error { get { return done ? requestError : null; } }

		public byte[] bytes { get { return done ? responseBytes : new byte[0]; } }

		public string text
		{
			get
			{
				if (!done) return string.Empty;
				string s = Encoding.UTF8.GetString(responseBytes);
				if (s.Length > 0 && s[0] == '\uFEFF') s = s.Substring(1);
				return s;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return done ? headersReceived : new Dictionary<string, string>(); }
		}

		// the downloaded image (an 8x8 blank texture when it is not one)
		public Texture2D texture
		{
			get
			{
				if (!done) return new Texture2D(8, 8);
				if (decodedTexture == null)
				{
					decodedTexture = new Texture2D(2, 2);
					// Unity gives a small question-mark image for data that is not an image; this
					// stub only resizes the failed texture to 8x8.
					if (!decodedTexture.LoadImage(responseBytes)) decodedTexture.Resize(8, 8);
				}
				return decodedTexture;
			}
		}

		public Texture2D textureNonReadable
		{
			// Returns the same readable texture as texture in this stub, whereas Unity gives a
			// texture whose pixels cannot be read back.
			get { return texture; }
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (done && tex != null) tex.LoadImage(responseBytes);
		}

		public void Dispose()
		{
			HttpWebRequest r = running;
			if (r != null && !done)
			{
				try { r.Abort(); } catch (Exception) { }
			}
		}

		void Finish(byte[] data, string err)
		{
			responseBytes = data ?? new byte[0];
			requestError = err;
			done = true;
		}

		void Run()
		{
			try
			{
				string path = LocalPath(requestUrl);
				if (path != null)
				{
					if (!File.Exists(path))
					{
						Finish(null, "Couldn't open file " + path);
						return;
					}
					Finish(File.ReadAllBytes(path), null);
					return;
				}
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
				running = request;
				request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
				request.Method = postData != null ? "POST" : "GET";
				foreach (KeyValuePair<string, string> h in requestHeaders)
				{
					switch (h.Key.ToLowerInvariant())
					{
						case "content-type": request.ContentType = h.Value; break;
						case "user-agent": request.UserAgent = h.Value; break;
						case "accept": request.Accept = h.Value; break;
						case "referer": request.Referer = h.Value; break;
						case "content-length": break;
						default: request.Headers[h.Key] = h.Value; break;
					}
				}
				if (postData != null)
				{
					if (string.IsNullOrEmpty(request.ContentType)) request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = postData.Length;
					using (Stream s = request.GetRequestStream())
						s.Write(postData, 0, postData.Length);
				}
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)request.GetResponse();
				}
				catch (WebException we)
				{
					response = we.Response as HttpWebResponse;
					if (response == null)
					{
						Finish(null, we.Message);
						return;
					}
				}
				using (response)
				{
					headersReceived["STATUS"] = "HTTP/" + response.ProtocolVersion + " " + (int)response.StatusCode + " " + response.StatusDescription;
					foreach (string key in response.Headers.AllKeys)
						headersReceived[key] = response.Headers[key];
					long length = response.ContentLength;
					MemoryStream ms = new MemoryStream();
					using (Stream rs = response.GetResponseStream())
					{
						byte[] buffer = new byte[65536];
						int n;
						while ((n = rs.Read(buffer, 0, buffer.Length)) > 0)
						{
							ms.Write(buffer, 0, n);
							if (length > 0) downloadProgress = Math.Min(0.99f, (float)ms.Length / length);
						}
					}
					int code = (int)response.StatusCode;
					string err = code >= 400 ? code + " " + response.StatusDescription : null;
					Finish(ms.ToArray(), err);
				}
			}
			catch (Exception e)
			{
				Finish(null, e.Message);
			}
			finally
			{
				running = null;
			}
		}

		// the file a file: URI or a plain path names; null for a web address
		static string LocalPath(string u)
		{
			if (string.IsNullOrEmpty(u)) return string.Empty;
			if (u.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string p = u.Substring(5);
				if (p.StartsWith("///")) p = p.Substring(2);
				else if (p.StartsWith("//")) p = p.Substring(2);
				p = UnEscapeURL(p.Replace("+", "%2B"));
				// file:///C:/x on Windows
				if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
				return p;
			}
			int scheme = u.IndexOf("://", StringComparison.Ordinal);
			if (scheme > 0) return null;
			return u;
		}

		// ---- escaping ----

		public static string EscapeURL(string s)
		{
			return EscapeURL(s, Encoding.UTF8);
		}

		// letters, digits and -_. stay; a space becomes '+'; anything else %XX of its bytes
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.')
					sb.Append(c);
				else if (c == ' ')
					sb.Append('+');
				else
					sb.Append('%').Append(((int)b).ToString("X2"));
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string s)
		{
			return UnEscapeURL(s, Encoding.UTF8);
		}

		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '+') bytes.Add((byte)' ');
				else if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
				{
					bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
					i += 2;
				}
				else bytes.AddRange(e.GetBytes(c.ToString()));
			}
			return e.GetString(bytes.ToArray());
		}
	}

	public class WWWForm
	{
		List<string> fieldNames = new List<string>();
		List<byte[]> fieldData = new List<byte[]>();
		List<string> fileNames = new List<string>();
		List<string> types = new List<string>();
		bool containsFiles;
		readonly string boundary;

		public WWWForm()
		{
			Random r = new Random();
			StringBuilder sb = new StringBuilder();
			const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
			for (int i = 0; i < 40; i++) sb.Append(chars[r.Next(chars.Length)]);
			boundary = sb.ToString();
		}

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			fieldNames.Add(fieldName);
			fileNames.Add(null);
			fieldData.Add(e.GetBytes(value ?? string.Empty));
			types.Add("text/plain; charset=\"" + e.WebName + "\"");
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, null, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents, fileName, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			containsFiles = true;
			fieldNames.Add(fieldName);
			fileNames.Add(string.IsNullOrEmpty(fileName) ? "file.dat" : fileName);
			fieldData.Add(contents ?? new byte[0]);
			types.Add(string.IsNullOrEmpty(mimeType) ? "application/octet-stream" : mimeType);
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = containsFiles ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream ms = new MemoryStream();
				if (containsFiles)
				{
					for (int i = 0; i < fieldNames.Count; i++)
					{
						StringBuilder head = new StringBuilder();
						head.Append("--").Append(boundary).Append("\r\n");
						if (fileNames[i] == null)
						{
							head.Append("Content-Type: ").Append(types[i]).Append("\r\n");
							head.Append("Content-disposition: form-data; name=\"").Append(fieldNames[i]).Append("\"\r\n\r\n");
						}
						else
						{
							head.Append("Content-disposition: form-data; name=\"").Append(fieldNames[i]).Append("\"; filename=\"").Append(fileNames[i]).Append("\"\r\n");
							head.Append("Content-Type: ").Append(types[i]).Append("\r\n\r\n");
						}
						byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
						ms.Write(hb, 0, hb.Length);
						ms.Write(fieldData[i], 0, fieldData[i].Length);
						ms.Write(new byte[] { 13, 10 }, 0, 2);
					}
					byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
					ms.Write(end, 0, end.Length);
				}
				else
				{
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < fieldNames.Count; i++)
					{
						if (i > 0) sb.Append('&');
						sb.Append(WWW.EscapeURL(fieldNames[i])).Append('=').Append(WWW.EscapeURL(Encoding.UTF8.GetString(fieldData[i])));
					}
					byte[] b = Encoding.UTF8.GetBytes(sb.ToString());
					ms.Write(b, 0, b.Length);
				}
				return ms.ToArray();
			}
		}
	}
}
