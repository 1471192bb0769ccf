// Part of the stand-in for the outside servers: the store, at the host of the storeScript address in
// the shipped Online/config.conf. Its script answers one POST a request, dispatched on the field
// "reason", in the reply formats the app parses; the store's own facts (contacts, location, minimum
// order, start collection) are DIR/store.txt, its brands, collections and tiles the shipped content
// (Коллекции/<brand>/<collection>/tiles.txt, whose lines are the store's tile lines). It also serves
//   /prinevel/images/<brand>/<collection>/<file>   the tiles' and interiors' images
//   /prinevel/projects/<n>/                        uploaded design projects (DIR/projects/<n>)
//   /prinevel/saved/<user>/<name>/                 saved full projects (DIR/saved/<user>/<name>)
// Orders are numbered and kept in DIR/orders/<n>.txt, mails the script sends go to DIR/mail/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

public class StoreScript
{
	string host;
	string scriptPath;

	public StoreScript(string _scriptUri)
	{
		Uri uri = new Uri(_scriptUri);
		host = uri.Host.ToLowerInvariant();
		scriptPath = uri.AbsolutePath;
	}

	string CollectionsFolder { get { return Path.Combine(Servers.contentFolder, "Коллекции"); } }

	/// <summary>
	/// Answers a request to the store's host; false for any other host or path.
	/// </summary>
	public bool Serve(HttpRequest _request)
	{
		if (_request.host != host) return false;
		if (_request.path == scriptPath)
		{
			Script(_request);
			return true;
		}
		string[] s = _request.segments;
		if (s.Length < 3 || s[0] != "prinevel") return false;
		string[] rest = new string[s.Length - 2];
		Array.Copy(s, 2, rest, 0, rest.Length);
		if (s[1] == "images") _request.SendFile(CollectionsFolder, rest);
		else if (s[1] == "projects") _request.SendFile(Path.Combine(Servers.root, "projects"), rest);
		else if (s[1] == "saved") _request.SendFile(Path.Combine(Servers.root, "saved"), rest);
		else return false;
		return true;
	}

	void Script(HttpRequest _r)
	{
		string reason = _r.Field("reason");
		Dictionary<string, string> facts = ReadFacts();
		switch (reason)
		{
		case "getStoreContacts":
			_r.Text(facts["supportMail"] + ";" + facts["storePhone"] + ";" + facts["storeMail"] + ";" + facts["storeShedule"]);
			break;
		case "getUserLocation":
			_r.Text(facts["userLocation"]);
			break;
		case "getMinimumCostOrder":
			_r.Text(facts["minimumCostOrder"]);
			break;
		case "getStartCollection":
			_r.Text(facts["startCollection"]);
			break;
		case "getListOfBrands":
			_r.Text(JoinNames(Folders(CollectionsFolder)));
			break;
		case "getListOfCollectionsInBrand":
			_r.Text(JoinNames(Folders(Path.Combine(CollectionsFolder, Servers.SafeName(_r.Field("brand"))))));
			break;
		case "getListOfTilesInCollection":
			GetListOfTiles(_r);
			break;
		case "getCollectionImageUri":
			GetCollectionImageUri(_r);
			break;
		case "createOrder":
			CreateOrder(_r, facts);
			break;
		case "uploadProgect":
			UploadProject(_r);
			break;
		case "saveFullProject":
			SaveFullProject(_r);
			break;
		case "sendMailToCustomer":
			SendMailToCustomer(_r, facts);
			break;
		case "getListSavedProjects":
			GetListSavedProjects(_r);
			break;
		case "deleteProject":
			DeleteProject(_r);
			break;
		case "getTileByName":
			GetTileByName(_r);
			break;
		case "getTileByID":
			GetTileByID(_r);
			break;
		default:
			_r.Reply(500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Error: unknown reason \"" + reason + "\""));
			break;
		}
	}

	// ---- the tile base ----

	void GetListOfTiles(HttpRequest _r)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string[] tile in ReadTiles(_r.Field("brand"), _r.Field("collection")))
		{
			sb.Append(TileLine(_r, _r.Field("brand"), _r.Field("collection"), tile, 9)).Append('\n');
		}
		_r.Text(sb.ToString());
	}

	// Relative addresses: the app puts its store domain before them.
	void GetCollectionImageUri(HttpRequest _r)
	{
		string brand = Servers.SafeName(_r.Field("brand"));
		string collection = Servers.SafeName(_r.Field("collection"));
		List<string> uris = new List<string>();
		foreach (string file in Files(Path.Combine(CollectionsFolder, brand, collection, "Интерьеры")))
		{
			uris.Add("/prinevel/images/" + Escape(brand) + "/" + Escape(collection) + "/" + Escape("Интерьеры") + "/" + Escape(file));
		}
		_r.Text(string.Join(";", uris.ToArray()));
	}

	void GetTileByName(HttpRequest _r)
	{
		foreach (string[] tile in ReadTiles(_r.Field("brandName"), _r.Field("collectionName")))
		{
			if (Unescape(tile[0]) == _r.Field("tileName"))
			{
				_r.Text(TileLine(_r, _r.Field("brandName"), _r.Field("collectionName"), tile, 11));
				return;
			}
		}
		_r.Text(string.Empty);
	}

	// The reply by ID names the brand and the collection first.
	void GetTileByID(HttpRequest _r)
	{
		foreach (string brand in Folders(CollectionsFolder))
		{
			foreach (string collection in Folders(Path.Combine(CollectionsFolder, brand)))
			{
				foreach (string[] tile in ReadTiles(brand, collection))
				{
					if (Unescape(tile[8]) == _r.Field("id"))
					{
						_r.Text(brand.Replace(";", "\\;") + ";" + collection.Replace(";", "\\;") + ";" + TileLine(_r, brand, collection, tile, 11));
						return;
					}
				}
			}
		}
		_r.Text(string.Empty);
	}

	// The tiles of a collection, each line split into its fields (escaped ";" kept as "\;").
	List<string[]> ReadTiles(string _brand, string _collection)
	{
		List<string[]> tiles = new List<string[]>();
		string file = Path.Combine(CollectionsFolder, Servers.SafeName(_brand), Servers.SafeName(_collection), "tiles.txt");
		if (!File.Exists(file)) return tiles;
		foreach (string line in File.ReadAllText(file, Encoding.UTF8).Split('\n'))
		{
			string[] fields = line.Trim().Replace("\\;", "\u0001").Split(';');
			if (fields.Length < 9) continue;
			for (int i = 0; i < fields.Length; i++) fields[i] = fields[i].Replace("\u0001", "\\;").Trim();
			tiles.Add(fields);
		}
		return tiles;
	}

	// name;height;width;type;price;unit;image;article;id, with _count 11 also countInBox;areaInBox
	// ("None" when the base has none). Units are the store's words, images absolute addresses.
	string TileLine(HttpRequest _r, string _brand, string _collection, string[] _tile, int _count)
	{
		string[] line = new string[_count];
		for (int i = 0; i < _count; i++) line[i] = i < _tile.Length && _tile[i] != string.Empty ? _tile[i] : (i >= 9 ? "None" : string.Empty);
		switch (line[5])
		{
		case "sqm": line[5] = "м2"; break;
		case "pcs": line[5] = "шт"; break;
		case "box":
			// The app reads only "шт" and "м2": a box price goes as the price of a m2 of the box.
			line[4] = (double.Parse(_tile[4], CultureInfo.InvariantCulture) / double.Parse(_tile[10], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
			line[5] = "м2";
			break;
		}
		if (line[6] != string.Empty && !line[6].StartsWith("http"))
		{
			line[6] = "http://" + _r.host + "/prinevel/images/" + Escape(Servers.SafeName(_brand)) + "/" + Escape(Servers.SafeName(_collection)) + "/" + Escape(Unescape(line[6]));
		}
		return string.Join(";", line);
	}

	// ---- orders, projects, mail ----

	void CreateOrder(HttpRequest _r, Dictionary<string, string> _facts)
	{
		string tiles = _r.Field("tiles").Trim();
		float total;
		float.TryParse(_r.Field("totalCost").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out total);
		int minimum;
		int.TryParse(_facts["minimumCostOrder"], out minimum);
		if (tiles == string.Empty)
		{
			_r.Text("неудача;В заказе нет плиток");
			return;
		}
		if (total < minimum)
		{
			_r.Text("неудача;Сумма заказа меньше минимальной (" + minimum + ")");
			return;
		}
		string folder = Path.Combine(Servers.root, "orders");
		int number = NextNumber(folder);
		StringBuilder sb = new StringBuilder();
		sb.Append("Заказ ").Append(number).Append("\r\n");
		sb.Append("Дата: ").Append(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")).Append("\r\n");
		sb.Append("Имя: ").Append(_r.Field("nameCustomer")).Append("\r\n");
		sb.Append("E-mail: ").Append(_r.Field("emailCustomer")).Append("\r\n");
		sb.Append("Телефон: ").Append(_r.Field("phoneCustomer")).Append("\r\n");
		sb.Append("Адрес: ").Append(_r.Field("adressCustomer")).Append("\r\n");
		sb.Append("Комментарий: ").Append(_r.Field("commentCustomer")).Append("\r\n");
		sb.Append("Сумма: ").Append(_r.Field("totalCost")).Append("\r\n");
		sb.Append("Плитки (артикул;производитель;коллекция;название;цена;единица;количество;стоимость):\r\n").Append(tiles).Append("\r\n");
		File.WriteAllText(Path.Combine(folder, number + ".txt"), sb.ToString(), new UTF8Encoding(false));
		_r.Text("успех;" + number);
	}

	// A new design project (its pages image1..3) gets a number and an address; a duplicate (no
	// pages, the addresses it had) is only linked to the order.
	void UploadProject(HttpRequest _r)
	{
		string orderIndex = _r.Field("orderIndex");
		string uri = _r.Field("designProjectUri");
		if (uri != string.Empty)
		{
			string thumb = _r.Field("designProjectThumbnailUri");
			NoteInOrder(orderIndex, "Дизайн-проект: " + uri);
			_r.Text("успех;" + uri + ";" + thumb);
			return;
		}
		List<byte[]> pages = Pages(_r);
		if (pages.Count == 0)
		{
			_r.Text("неудача;Нет страниц дизайн-проекта");
			return;
		}
		string projects = Path.Combine(Servers.root, "projects");
		int number = NextNumber(projects);
		string folder = Path.Combine(projects, number.ToString());
		WriteProject(folder, pages, "Дизайн-проект " + number);
		File.WriteAllText(Path.Combine(folder, "info.txt"), "ids: " + _r.Field("ids") + "\r\norderIndex: " + orderIndex + "\r\n", new UTF8Encoding(false));
		string relative = "/prinevel/projects/" + number + "/";
		NoteInOrder(orderIndex, "Дизайн-проект: http://" + _r.host + relative);
		_r.Text("успех;" + number + ";" + relative + ";" + relative + "page1.jpg");
	}

	// Kept per user (userMail) under its name (projectName, else the time); answers its address.
	void SaveFullProject(HttpRequest _r)
	{
		string user = _r.Field("userMail");
		string name = _r.Field("projectName");
		if (name == string.Empty) name = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");
		string folder = Path.Combine(Servers.root, "saved", Servers.SafeName(user), Servers.SafeName(name));
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
		WriteProject(folder, Pages(_r), name);
		if (_r.Field("saveData") != string.Empty) File.WriteAllText(Path.Combine(folder, "saveData.xml"), _r.Field("saveData"), new UTF8Encoding(false));
		File.WriteAllText(Path.Combine(folder, "info.txt"), name + ";" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + ";" + user, new UTF8Encoding(false));
		_r.Text("http://" + _r.host + "/prinevel/saved/" + Escape(Servers.SafeName(user)) + "/" + Escape(Servers.SafeName(name)) + "/");
	}

	// CRLF lines saveName;saveTime;userName
	void GetListSavedProjects(HttpRequest _r)
	{
		List<string> lines = new List<string>();
		string user = _r.Field("userName");
		if (user != string.Empty)
		{
			string userFolder = Path.Combine(Servers.root, "saved", Servers.SafeName(user));
			foreach (string name in Folders(userFolder))
			{
				string info = Path.Combine(userFolder, name, "info.txt");
				if (File.Exists(info)) lines.Add(File.ReadAllText(info, Encoding.UTF8).Trim());
			}
		}
		_r.Text(string.Join("\r\n", lines.ToArray()));
	}

	void DeleteProject(HttpRequest _r)
	{
		string folder = Path.Combine(Servers.root, "saved", Servers.SafeName(_r.Field("userName")), Servers.SafeName(_r.Field("saveName")));
		if (_r.Field("userName") != string.Empty && Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
			_r.Text("успех");
		}
		else
		{
			_r.Text("неудача;Проект не найден");
		}
	}

	// The store mails the customer (or its support): the mail is kept as the mail server keeps it.
	void SendMailToCustomer(HttpRequest _r, Dictionary<string, string> _facts)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("From: ").Append(_facts["storeMail"]).Append("\r\n");
		sb.Append("To: ").Append(_r.Field("adress")).Append("\r\n");
		sb.Append("Subject: ").Append(_r.Field("title")).Append("\r\n");
		sb.Append("Content-Type: text/plain; charset=utf-8\r\n\r\n");
		sb.Append(_r.Field("text")).Append("\r\n\r\n");
		sb.Append("Заказ: ").Append(_r.Field("orderIndex")).Append("\r\n");
		sb.Append("Дизайн-проект: ").Append(_r.Field("designProject")).Append("\r\n");
		SmtpSink.Keep(Path.Combine(Servers.root, "mail"), Encoding.UTF8.GetBytes(sb.ToString()));
		_r.Text("успех");
	}

	// The pages sent as image1, image2, image3 (empty ones left out).
	static List<byte[]> Pages(HttpRequest _r)
	{
		List<byte[]> pages = new List<byte[]>();
		for (int i = 1; i <= 3; i++)
		{
			byte[] data;
			if (_r.files.TryGetValue("image" + i, out data) && data.Length > 0) pages.Add(data);
		}
		return pages;
	}

	static void WriteProject(string _folder, List<byte[]> _pages, string _title)
	{
		Directory.CreateDirectory(_folder);
		StringBuilder html = new StringBuilder();
		html.Append("<html><head><meta charset=\"utf-8\"><title>").Append(_title).Append("</title></head><body>\n<h1>").Append(_title).Append("</h1>\n");
		for (int i = 0; i < _pages.Count; i++)
		{
			File.WriteAllBytes(Path.Combine(_folder, "page" + (i + 1) + ".jpg"), _pages[i]);
			html.Append("<p><img src=\"page").Append(i + 1).Append(".jpg\"></p>\n");
		}
		html.Append("</body></html>\n");
		File.WriteAllText(Path.Combine(_folder, "index.html"), html.ToString(), new UTF8Encoding(false));
	}

	static void NoteInOrder(string _orderIndex, string _line)
	{
		int number;
		if (!int.TryParse(_orderIndex, out number)) return;
		string file = Path.Combine(Servers.root, "orders", number + ".txt");
		if (File.Exists(file)) File.AppendAllText(file, _line + "\r\n", new UTF8Encoding(false));
	}

	// ---- helpers ----

	// The facts of DIR/store.txt, "key: value" lines.
	static Dictionary<string, string> ReadFacts()
	{
		Dictionary<string, string> facts = new Dictionary<string, string>();
		foreach (string key in new string[] { "supportMail", "storePhone", "storeMail", "storeShedule", "userLocation", "minimumCostOrder", "startCollection" })
		{
			facts[key] = string.Empty;
		}
		string file = Path.Combine(Servers.root, "store.txt");
		if (!File.Exists(file)) return facts;
		foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
		{
			int colon = line.IndexOf(':');
			if (colon > 0) facts[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
		}
		return facts;
	}

	// The next free number among the files and folders named by numbers in _folder (from 1).
	static int NextNumber(string _folder)
	{
		Directory.CreateDirectory(_folder);
		int max = 0;
		foreach (string entry in Directory.GetFileSystemEntries(_folder))
		{
			int n;
			if (int.TryParse(Path.GetFileNameWithoutExtension(entry), out n) && n > max) max = n;
		}
		return max + 1;
	}

	static List<string> Folders(string _folder)
	{
		List<string> names = new List<string>();
		if (!Directory.Exists(_folder)) return names;
		foreach (string d in Directory.GetDirectories(_folder)) names.Add(Path.GetFileName(d));
		names.Sort(StringComparer.Ordinal);
		return names;
	}

	static List<string> Files(string _folder)
	{
		List<string> names = new List<string>();
		if (!Directory.Exists(_folder)) return names;
		foreach (string f in Directory.GetFiles(_folder)) names.Add(Path.GetFileName(f));
		names.Sort(StringComparer.Ordinal);
		return names;
	}

	// "A;B\;C" for the names A and B;C
	static string JoinNames(List<string> _names)
	{
		List<string> escaped = new List<string>();
		foreach (string name in _names) escaped.Add(name.Replace(";", "\\;"));
		return string.Join(";", escaped.ToArray());
	}

	static string Unescape(string _field)
	{
		return _field.Replace("\\;", ";");
	}

	static string Escape(string _segment)
	{
		return Uri.EscapeDataString(_segment);
	}
}
