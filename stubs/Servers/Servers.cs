// Stand-in for the outside servers the app talks to, on loopback (127.0.0.1) only: the licence
// server (licensing.example, always refuses), the allowed-domains list (refuses), the store's script
// (the storeScript of the shipped Online/config.conf), plain web pages and images, and a mail server.
// The app reaches its .example hosts through http_proxy=http://127.0.0.1:PORT, and the mail server
// through settings.txt's keys of its own mail server. No address in the app is changed.
//   mono Servers.exe [--port P] [--smtp-port Q] [--root DIR] [--parent PID]
// Port 0 takes a free port. The ports taken are printed first ("http 127.0.0.1:P", "smtp 127.0.0.1:Q",
// then "ready"), then one line a request. With --parent it ends when the process PID ends.
// DIR keeps what the servers hold: store.txt (the store's contacts, location, minimum order and start
// collection), orders/, projects/ (uploaded design projects), saved/<user>/ (saved projects), mail/
// (every mail received) and www/<host>/<path> (the plain pages and images; a sample page and the
// collection packages are put there on the first start).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Servers
{
	public static string root = string.Empty;
	// The shipped content (Коллекции/<brand>/<collection>/tiles.txt ...), copied beside the exe.
	public static string contentFolder = string.Empty;

	/// <summary>
	/// Listens on a loopback port (0: a free one) and serves each connection on the thread pool;
	/// returns the port taken.
	/// </summary>
	public static int Listen(int _port, WaitCallback _serve)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, _port);
		listener.Start();
		Thread thread = new Thread(() =>
		{
			while (true)
			{
				ThreadPool.QueueUserWorkItem(_serve, listener.AcceptTcpClient());
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	public static int Main(string[] _args)
	{
		int port = 8480;
		int smtpPort = 8025;
		int parent = 0;
		root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "001_part_servers");
		for (int i = 0; i + 1 < _args.Length; i += 2)
		{
			if (_args[i] == "--port") port = int.Parse(_args[i + 1]);
			else if (_args[i] == "--smtp-port") smtpPort = int.Parse(_args[i + 1]);
			else if (_args[i] == "--root") root = _args[i + 1];
			else if (_args[i] == "--parent") parent = int.Parse(_args[i + 1]);
		}
		root = Path.GetFullPath(root);
		string exeFolder = AppDomain.CurrentDomain.BaseDirectory;
		contentFolder = Path.Combine(exeFolder, "Content");

		CopyMissing(Path.Combine(exeFolder, "www"), Path.Combine(root, "www"));
		CopyMissing(Path.Combine(exeFolder, "store.txt"), Path.Combine(root, "store.txt"));
		WritePackagesList(Path.Combine(root, "www", "prinevel.example", "uploads", "collections"));

		HttpServer http = new HttpServer(port, new StoreScript(ReadStoreScriptUri()));
		SmtpSink smtp = new SmtpSink(smtpPort, Path.Combine(root, "mail"));
		Console.WriteLine("http 127.0.0.1:" + http.port);
		Console.WriteLine("smtp 127.0.0.1:" + smtp.port);
		Console.WriteLine("ready (data in " + root + ")");
		while (parent == 0 || Running(parent))
		{
			Thread.Sleep(1000);
		}
		return 0;
	}

	static bool Running(int _pid)
	{
		try
		{
			return !Process.GetProcessById(_pid).HasExited;
		}
		catch (ArgumentException)
		{
			return false;
		}
	}

	/// <summary>
	/// The store script's address, as the shipped Online/config.conf gives it.
	/// </summary>
	static string ReadStoreScriptUri()
	{
		foreach (string line in File.ReadAllLines(Path.Combine(contentFolder, "Online", "config.conf"), Encoding.UTF8))
		{
			if (line.StartsWith("storeScript:")) return line.Substring("storeScript:".Length).Trim();
		}
		throw new InvalidDataException("config.conf names no storeScript");
	}

	/// <summary>
	/// The internet list of collection packages (the zips browser's internet mode) from the shipped
	/// packages: brands.txt (a brand a line), <brand>/collections.txt (a collection a line) and
	/// <brand>/<collection>.zip (the package that holds it).
	/// </summary>
	static void WritePackagesList(string _folder)
	{
		string packagesFolder = Path.Combine(contentFolder, "Пакеты");
		if (File.Exists(Path.Combine(_folder, "brands.txt")) || !Directory.Exists(packagesFolder)) return;
		SortedDictionary<string, SortedDictionary<string, string>> brands = new SortedDictionary<string, SortedDictionary<string, string>>(StringComparer.Ordinal);
		foreach (string zipFile in Directory.GetFiles(packagesFolder, "*.zip"))
		{
			using (ZipArchive zip = new ZipArchive(File.OpenRead(zipFile), ZipArchiveMode.Read, false, Encoding.UTF8))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					// Коллекции/<brand>/<collection>/tiles.txt
					string[] parts = entry.FullName.Replace('\\', '/').Split('/');
					if (parts.Length != 4 || parts[3] != "tiles.txt") continue;
					if (!brands.ContainsKey(parts[1])) brands[parts[1]] = new SortedDictionary<string, string>(StringComparer.Ordinal);
					brands[parts[1]][parts[2]] = zipFile;
				}
			}
		}
		Directory.CreateDirectory(_folder);
		foreach (KeyValuePair<string, SortedDictionary<string, string>> brand in brands)
		{
			string brandFolder = Path.Combine(_folder, brand.Key);
			Directory.CreateDirectory(brandFolder);
			foreach (KeyValuePair<string, string> collection in brand.Value)
			{
				File.Copy(collection.Value, Path.Combine(brandFolder, collection.Key + ".zip"), true);
			}
			File.WriteAllText(Path.Combine(brandFolder, "collections.txt"), string.Join("\n", brand.Value.Keys) + "\n", new UTF8Encoding(false));
		}
		File.WriteAllText(Path.Combine(_folder, "brands.txt"), string.Join("\n", brands.Keys) + "\n", new UTF8Encoding(false));
	}

	/// <summary>
	/// Copies a file, or a folder's files, where the target lacks them.
	/// </summary>
	static void CopyMissing(string _from, string _to)
	{
		if (File.Exists(_from))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_to));
			if (!File.Exists(_to)) File.Copy(_from, _to);
			return;
		}
		if (!Directory.Exists(_from)) return;
		foreach (string file in Directory.GetFiles(_from, "*", SearchOption.AllDirectories))
		{
			CopyMissing(file, Path.Combine(_to, file.Substring(_from.Length + 1)));
		}
	}

	/// <summary>
	/// A name made fit for a file or folder name.
	/// </summary>
	public static string SafeName(string _name)
	{
		string name = (_name ?? string.Empty).Trim();
		foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
		name = name.Replace('/', '_').Replace('\\', '_').Replace(':', '_');
		if (name == string.Empty || name == "." || name == "..") name = "_";
		return name;
	}

	public static void Log(string _line)
	{
		lock (typeof(Servers))
		{
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + _line);
			Console.Out.Flush();
		}
	}
}
