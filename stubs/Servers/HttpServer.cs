// Part of the stand-in for the outside servers: the HTTP side, a minimal HTTP/1.1 proxy-style
// server on 127.0.0.1 that answers for every host itself, dispatching by host and path:
//   licensing.example                                   the licence server: always refuses
//   prinevel.example/uploads/program_online/allowed_domains.txt   the domain list: refuses
//   the store's host (config.conf's storeScript)        the store script and its files (StoreScript)
//   any other host/path                                 the file DIR/www/<host>/<path>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class HttpServer
{
	public int port;
	StoreScript store;
	object busy = new object();

	public HttpServer(int _port, StoreScript _store)
	{
		store = _store;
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
				HttpRequest request = HttpRequest.Read(stream);
				if (request == null) return;
				// One request at a time: the store's numbering and folders need no other guard.
				lock (busy)
				{
					try
					{
						Dispatch(request);
					}
					catch (Exception e)
					{
						request.Reply(500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Error: " + e.Message));
					}
				}
				Servers.Log(request.method + " " + request.target + (request.fields.ContainsKey("reason") ? " reason=" + request.fields["reason"] : string.Empty) + " -> " + request.status + " (" + request.reply.Length + " bytes)");
				request.Write(stream);
			}
			catch (Exception e)
			{
				Servers.Log("connection failed: " + e.Message);
			}
		}
	}

	void Dispatch(HttpRequest _request)
	{
		if (_request.method == "CONNECT")
		{
			_request.Reply(501, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Only plain http is served"));
		}
		else if (_request.host == "licensing.example")
		{
			Licence(_request);
		}
		else if (_request.host == "prinevel.example" && _request.path == "/uploads/program_online/allowed_domains.txt")
		{
			// A list that allows no data folder: no line can be part of a path.
			_request.Text("http://allowed.shop.example/prinevel/\nhttp://city.shop.example/prinevel/\n");
		}
		else if (!store.Serve(_request))
		{
			string[] segments = new string[_request.segments.Length + 1];
			segments[0] = Servers.SafeName(_request.host);
			Array.Copy(_request.segments, 0, segments, 1, _request.segments.Length);
			_request.SendFile(Path.Combine(Servers.root, "www"), segments);
		}
	}

	/// <summary>
	/// The licence server refuses every activation: the users list comes back as a body that does
	/// not decrypt (the app reads that as a list error, never as an unreachable server), a user's
	/// activations are not found, and a write is never done.
	/// </summary>
	void Licence(HttpRequest _request)
	{
		if (_request.path.StartsWith("/uploads/others/Activator/UsersList"))
		{
			_request.Text("refused");
		}
		else if (_request.path == "/uploads/others/Activator/Activator.php")
		{
			_request.Text("Refused");
		}
		else
		{
			_request.NotFound();
		}
	}
}
