// Part of the stand-in for the outside servers: the mail server, an SMTP sink on 127.0.0.1 that
// takes every mail (no authentication, no TLS offered) and keeps it, attachments and all, as the
// raw message in DIR/mail/<time>-<n>.eml. The app's mail comes here through settings.txt's keys of
// its own mail server (address 127.0.0.1, this port, SSL off).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class SmtpSink
{
	public int port;
	string folder;
	static int count;

	public SmtpSink(int _port, string _folder)
	{
		folder = _folder;
		port = Servers.Listen(_port, Serve);
	}

	void Serve(object _client)
	{
		using (TcpClient client = (TcpClient)_client)
		{
			try
			{
				client.ReceiveTimeout = 30000;
				NetworkStream stream = client.GetStream();
				Say(stream, "220 127.0.0.1 stand-in mail server");
				string from = string.Empty;
				string to = string.Empty;
				string line;
				while ((line = ReadLine(stream)) != null)
				{
					string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
					if (command == "EHLO" || command == "HELO")
					{
						Say(stream, "250 127.0.0.1");
					}
					else if (command == "MAIL")
					{
						from = line.Substring(line.IndexOf(':') + 1).Trim();
						to = string.Empty;
						Say(stream, "250 OK");
					}
					else if (command == "RCPT")
					{
						to += (to == string.Empty ? string.Empty : ", ") + line.Substring(line.IndexOf(':') + 1).Trim();
						Say(stream, "250 OK");
					}
					else if (command == "DATA" && to == string.Empty)
					{
						// As a mail server does: a mail goes to at least one recipient.
						Say(stream, "503 Need RCPT (recipient)");
					}
					else if (command == "DATA")
					{
						Say(stream, "354 End data with <CR><LF>.<CR><LF>");
						MemoryStream message = new MemoryStream();
						string dataLine;
						while ((dataLine = ReadLine(stream)) != null && dataLine != ".")
						{
							if (dataLine.StartsWith(".")) dataLine = dataLine.Substring(1);
							byte[] bytes = Encoding.GetEncoding(28591).GetBytes(dataLine + "\r\n");
							message.Write(bytes, 0, bytes.Length);
						}
						string file = Keep(folder, message.ToArray());
						Servers.Log("SMTP mail from " + from + " to " + to + " -> " + file);
						Say(stream, "250 OK kept");
					}
					else if (command == "RSET" || command == "NOOP")
					{
						Say(stream, "250 OK");
					}
					else if (command == "QUIT")
					{
						Say(stream, "221 Bye");
						break;
					}
					else
					{
						Say(stream, "502 Command not implemented");
					}
				}
			}
			catch (Exception e)
			{
				Servers.Log("SMTP connection failed: " + e.Message);
			}
		}
	}

	/// <summary>
	/// Keeps one mail in _folder; returns its file.
	/// </summary>
	public static string Keep(string _folder, byte[] _message)
	{
		Directory.CreateDirectory(_folder);
		string file = Path.Combine(_folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Interlocked.Increment(ref count) + ".eml");
		File.WriteAllBytes(file, _message);
		return file;
	}

	// A line without its CRLF, the bytes read as Latin-1 so that 8-bit text passes through whole.
	static string ReadLine(NetworkStream _stream)
	{
		MemoryStream line = new MemoryStream();
		int b;
		while ((b = _stream.ReadByte()) >= 0)
		{
			if (b == '\n') break;
			line.WriteByte((byte)b);
		}
		if (b < 0 && line.Length == 0) return null;
		byte[] bytes = line.ToArray();
		int length = bytes.Length > 0 && bytes[bytes.Length - 1] == '\r' ? bytes.Length - 1 : bytes.Length;
		return Encoding.GetEncoding(28591).GetString(bytes, 0, length);
	}

	static void Say(NetworkStream _stream, string _line)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(_line + "\r\n");
		_stream.Write(bytes, 0, bytes.Length);
	}
}
