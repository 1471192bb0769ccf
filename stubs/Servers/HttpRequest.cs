// Part of the stand-in for the outside servers: one HTTP/1.1 request as a proxy gets it (an
// absolute address in the request line, or a path and the Host header), its form fields (query,
// urlencoded or multipart body) and files, and the reply made for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Read parses one request from the connection byte by byte. It finds the blank line that ends the
/// head, splits the request line and headers, and rebuilds an absolute address from the target or
/// from the Host header (localhost when that header is absent). It answers Expect: 100-continue,
/// then reads a Content-Length or chunked body. It fills fields from the query first and then from
/// the body, so a body field overwrites a query field of the same name. A handler then sets status,
/// contentType and reply through Text, Reply, NotFound or SendFile, and Write sends them with
/// Connection: close and no body for HEAD.
/// </summary>
public class HttpRequest
{
	public string method = string.Empty;
	public string target = string.Empty;
	public string host = string.Empty;
	// The path still escaped, and its parts unescaped.
	public string path = string.Empty;
	public string[] segments = new string[0];
	public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	public byte[] body = new byte[0];
	public Dictionary<string, string> fields = new Dictionary<string, string>();
	public Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

	public int status = 200;
	public string contentType = "text/plain; charset=utf-8";
	public byte[] reply = new byte[0];

	/// <summary>
	/// Reads a request from the connection; null when the client sent none.
	/// </summary>
	public static HttpRequest Read(NetworkStream _stream)
	{
		MemoryStream head = new MemoryStream();
		int matched = 0;
		while (matched < 4)
		{
			int b = _stream.ReadByte();
			if (b < 0) return null;
			head.WriteByte((byte)b);
			matched = (b == (matched % 2 == 0 ? '\r' : '\n')) ? matched + 1 : (b == '\r' ? 1 : 0);
		}
		string[] lines = Encoding.UTF8.GetString(head.ToArray()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
		string[] requestLine = lines[0].Split(' ');
		if (requestLine.Length < 2) return null;

		HttpRequest request = new HttpRequest();
		request.method = requestLine[0].ToUpperInvariant();
		request.target = requestLine[1];
		for (int i = 1; i < lines.Length; i++)
		{
			int colon = lines[i].IndexOf(':');
			// A repeated header keeps only its last value here, where HTTP lets its values be
			// combined into one comma-separated list.
			if (colon > 0) request.headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
		}

		string hostHeader;
		request.headers.TryGetValue("Host", out hostHeader);
		Uri uri;
		if (!Uri.TryCreate(request.target, UriKind.Absolute, out uri) || !request.target.Contains("://"))
		{
			uri = new Uri("http://" + (string.IsNullOrEmpty(hostHeader) ? "localhost" : hostHeader) + request.target);
		}
		request.target = uri.AbsoluteUri;
		request.host = uri.Host.ToLowerInvariant();
		request.path = uri.AbsolutePath;
		List<string> segments = new List<string>();
		foreach (string s in request.path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
		{
			segments.Add(Uri.UnescapeDataString(s));
		}
		request.segments = segments.ToArray();

		string expect;
		if (request.headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
		{
			byte[] goOn = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
			_stream.Write(goOn, 0, goOn.Length);
		}
		string length;
		if (request.headers.TryGetValue("Content-Length", out length))
		{
			request.body = new byte[int.Parse(length)];
			int read = 0;
			while (read < request.body.Length)
			{
				int n = _stream.Read(request.body, read, request.body.Length - read);
				if (n <= 0) break;
				read += n;
			}
		}
		else if (request.headers.ContainsKey("Transfer-Encoding"))
		{
			// chunked: "<hex size>\r\n<data>\r\n" ... "0\r\n\r\n"
			MemoryStream body = new MemoryStream();
			int size;
			while ((size = Convert.ToInt32(ReadLine(_stream).Split(';')[0].Trim(), 16)) > 0)
			{
				byte[] chunk = new byte[size];
				int read = 0;
				while (read < size)
				{
					int n = _stream.Read(chunk, read, size - read);
					if (n <= 0) throw new EndOfStreamException();
					read += n;
				}
				body.Write(chunk, 0, size);
				ReadLine(_stream);
			}
			// Trailer fields after the last chunk are read past and dropped, not added to headers.
			while (ReadLine(_stream) != string.Empty) { }
			request.body = body.ToArray();
		}

		if (uri.Query.Length > 1) request.ReadUrlEncoded(uri.Query.Substring(1));
		string contentType;
		request.headers.TryGetValue("Content-Type", out contentType);
		contentType = contentType ?? string.Empty;
		if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
		{
			int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (at >= 0) request.ReadMultipart(contentType.Substring(at + "boundary=".Length).Trim('"'));
		}
		else if (request.body.Length > 0)
		{
			request.ReadUrlEncoded(Encoding.UTF8.GetString(request.body));
		}
		return request;
	}

	static string ReadLine(NetworkStream _stream)
	{
		StringBuilder line = new StringBuilder();
		int b;
		while ((b = _stream.ReadByte()) >= 0 && b != '\n')
		{
			if (b != '\r') line.Append((char)b);
		}
		if (b < 0) throw new EndOfStreamException();
		return line.ToString();
	}

	void ReadUrlEncoded(string _text)
	{
		foreach (string pair in _text.Split('&'))
		{
			if (pair == string.Empty) continue;
			int eq = pair.IndexOf('=');
			string name = eq >= 0 ? pair.Substring(0, eq) : pair;
			string value = eq >= 0 ? pair.Substring(eq + 1) : string.Empty;
			fields[Uri.UnescapeDataString(name.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
		}
	}

	// Parts are "--boundary\r\n<headers>\r\n\r\n<data>\r\n", the last boundary ends with "--".
	void ReadMultipart(string _boundary)
	{
		byte[] delimiter = Encoding.ASCII.GetBytes("--" + _boundary);
		int at = IndexOf(body, delimiter, 0);
		while (at >= 0)
		{
			int start = at + delimiter.Length;
			if (start + 2 > body.Length || (body[start] == '-' && body[start + 1] == '-')) break;
			int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
			int next = IndexOf(body, delimiter, start);
			if (headEnd < 0 || next < 0) break;
			string partHead = Encoding.UTF8.GetString(body, start, headEnd - start);
			int dataStart = headEnd + 4;
			int dataEnd = next - 2;
			byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
			Buffer.BlockCopy(body, dataStart, data, 0, data.Length);

			string name = HeaderParameter(partHead, "name");
			if (name != null)
			{
				if (HeaderParameter(partHead, "filename") != null) files[name] = data;
				else fields[name] = Encoding.UTF8.GetString(data);
			}
			at = next;
		}
	}

	// name="value" in a part's Content-Disposition line
	static string HeaderParameter(string _head, string _parameter)
	{
		foreach (string line in _head.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (!line.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase)) continue;
			foreach (string part in line.Split(';'))
			{
				string p = part.Trim();
				if (p.StartsWith(_parameter + "=", StringComparison.OrdinalIgnoreCase)) return p.Substring(_parameter.Length + 1).Trim('"');
			}
		}
		return null;
	}

	static int IndexOf(byte[] _data, byte[] _what, int _from)
	{
		for (int i = _from; i <= _data.Length - _what.Length; i++)
		{
			int j = 0;
			while (j < _what.Length && _data[i + j] == _what[j]) j++;
			if (j == _what.Length) return i;
		}
		return -1;
	}

	public string Field(string _name)
	{
		string value;
		return fields.TryGetValue(_name, out value) ? value : string.Empty;
	}

	public void Text(string _text)
	{
		Reply(200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(_text));
	}

	public void Reply(int _status, string _contentType, byte[] _reply)
	{
		status = _status;
		contentType = _contentType;
		reply = _reply;
	}

	public void NotFound()
	{
		Reply(404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Not Found: " + target));
	}

	/// <summary>
	/// Answers with a file under _folder (its index.html for a folder), 404 when there is none.
	/// </summary>
	public void SendFile(string _folder, string[] _segments)
	{
		string folder = Path.GetFullPath(_folder);
		string file = Path.GetFullPath(Path.Combine(folder, string.Join(Path.DirectorySeparatorChar.ToString(), _segments)));
		if (Directory.Exists(file)) file = Path.Combine(file, "index.html");
		if (!file.StartsWith(folder + Path.DirectorySeparatorChar) || !File.Exists(file))
		{
			NotFound();
			return;
		}
		string type;
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
		case ".html": case ".htm": type = "text/html; charset=utf-8"; break;
		case ".png": type = "image/png"; break;
		case ".jpg": case ".jpeg": type = "image/jpeg"; break;
		case ".gif": type = "image/gif"; break;
		case ".zip": type = "application/zip"; break;
		case ".xml": type = "text/xml; charset=utf-8"; break;
		case ".txt": type = "text/plain; charset=utf-8"; break;
		default: type = "application/octet-stream"; break;
		}
		Reply(200, type, File.ReadAllBytes(file));
	}

	public void Write(NetworkStream _stream)
	{
		// Any status other than these four goes out with the phrase Status instead of its standard
		// reason phrase.
		string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : status == 500 ? "Internal Server Error" : status == 501 ? "Not Implemented" : "Status";
		string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
			+ "Content-Type: " + contentType + "\r\n"
			+ "Content-Length: " + reply.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		_stream.Write(headBytes, 0, headBytes.Length);
		if (method != "HEAD") _stream.Write(reply, 0, reply.Length);
		_stream.Flush();
	}
}
