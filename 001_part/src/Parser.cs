using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Ionic.Zip;

/// <summary>
/// The tile base: brands, their collections and tiles, their images and interior (render) images,
/// the folders of the content, the edited copy of the base and the collection packages (zips).
///
/// The local base lies in the content folder (or in the shared content folder when the settings
/// name one that holds a base):
///   Коллекции/<brand>/<collection>/tiles.txt               one tile a line (below)
///   Коллекции/<brand>/<collection>/<image files>
///   Коллекции/<brand>/<collection>/Интерьеры/<render images>
///   Коллекции/<brand>/logo.png                             optional
///   Пакеты/*.zip                                           collection packages, laid out as the content
/// A tile line is the store's tile line: name;height;width;type;price;unit;image;article;id and,
/// optionally, ;countInBox;areaInBox;createdByUser (1 for a tile the user added). Sizes in mm,
/// height first; price "None" = 0; "\;" escapes a semicolon; the image is a file name inside the
/// collection's folder or a web address.
/// </summary>
public class Parser : MonoBehaviour
{
	public Links links;

	public List<Brand> brands = new List<Brand>();
	// The copy of the base that the collection editor changes; ApplyBase makes it the base.
	public List<Brand> brandsTemp_01 = new List<Brand>();
	public Collection selectedCollection = new Collection();
	public string startBrand = string.Empty;
	public string startCollection = string.Empty;
	// Collections waiting to be read in the current parsing run.
	public List<Collection> parseCollections = new List<Collection>();

	public List<ZipBrand> zipBrands = new List<ZipBrand>();
	// Where the internet list of collection packages lies: brands.txt (a brand a line),
	// <brand>/collections.txt (a collection a line) and <brand>/<collection>.zip.
	public string zipsWebUri = "http://prinevel.example/uploads/collections/";

	public Texture2D tileTextureDefault;
	public TileInCollection defaultFaceTic;
	public TileInCollection defaultFloorTic;

	// The base holds millimetres, ticSize holds metres.
	public float sizeScale = 0.001f;

	public string contentFolderUri = string.Empty;
	public string sharedContentFolderUri = string.Empty;
	public string settingsFileUri = string.Empty;
	public string statisticsFileUri = string.Empty;
	public string printsFolderUri = string.Empty;
	public string onlineDataFolderName = string.Empty;
	public string onlineFakeBaseDirectoryUri = string.Empty;

	// The AES key of the activation data. Its value is not part of this code.
	public string errorText = string.Empty;
	public string orderIndex = string.Empty;
	public string versionOptions = string.Empty;

	public bool finishParsing;
	public bool onApplyCollections;
	public bool isAllowedDomain;
	public bool logoFounded;
	public bool allowOnlineFakeBase;
	public bool demoZipCollectionsInstalled;
	public bool settingsCheked;

	public static string alphabet_rus = "абвгдеёжзийклмнопрстуфхцчшщъыьэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯ";

	const string baseFolderName = "Коллекции";
	const string zipsFolderName = "Пакеты";
	const string rendersFolderName = "Интерьеры";
	const string miscFolderName = "Разное";
	const string editorFolderName = "Редактор коллекций";
	const string tilesFileName = "tiles.txt";
	const string logoFileName = "logo.png";

	// The edited copy is rebuilt from the base whenever the editor is closed and the base changed.
	bool brandsTempOutdated = true;
	bool editWindowWasOpened;
	List<Brand> brandsForTemp;
	int countTicsForTemp = -1;

	void Awake()
	{
		// Outside the Online mode there is no domain list: the build is always allowed. In the
		// Online mode the Requester decides.
		isAllowedDomain = links.guiManager.guiMode != GUIMode.Online;
	}

	void Start()
	{
		CreateDefaultTics();
	}

	void Update()
	{
		// While the editor is closed, its copy follows the base.
		bool editWindowOpened = links.guiManager.onShowEditCollectionWindow;
		if (!editWindowOpened)
		{
			int countTics = CountTics(brands);
			if (brandsTempOutdated || editWindowWasOpened || brandsForTemp != brands || countTicsForTemp != countTics)
			{
				brandsTemp_01 = CopyBrandsForEdit(brands);
				brandsForTemp = brands;
				countTicsForTemp = countTics;
				brandsTempOutdated = false;
			}
		}
		editWindowWasOpened = editWindowOpened;
	}

	//=============================================================
	// Start-up

	/// <summary>
	/// Reads the local base (PC, Terminal and Mobile modes) into brands, once the settings are read
	/// (they may name a shared content folder). The start collection (startBrand, startCollection)
	/// becomes the first collection that has tiles, unless one is named already.
	/// </summary>
	public IEnumerator LoadLocalBase()
	{
		while (!settingsCheked)
		{
			yield return null;
		}
		CreateDefaultTics();

		brands = ReadBase(GetBaseFolderUri());
		brandsTempOutdated = true;
		yield return null;

		if (GetCollectionByNameAndBrand(startCollection, startBrand, GetAllCollectionsForBrands(brands)) == null)
		{
			foreach (Collection collection in GetAllCollectionsForBrands(brands))
			{
				if (collection.tics.Count > 0)
				{
					startBrand = collection.brandName;
					startCollection = collection.collectionName;
					break;
				}
			}
		}
	}

	/// <summary>
	/// The stand-in tiles for empty places of a layout, with the default texture.
	/// </summary>
	void CreateDefaultTics()
	{
		if (defaultFaceTic == null)
		{
			defaultFaceTic = CreateDefaultTic(TicType.Face);
		}
		if (defaultFloorTic == null)
		{
			defaultFloorTic = CreateDefaultTic(TicType.Floor);
		}
		// The layouter's materials may come later than the first call.
		SetTicMaterials(defaultFaceTic);
		SetTicMaterials(defaultFloorTic);
	}

	TileInCollection CreateDefaultTic(TicType _ticType)
	{
		TileInCollection tic = new TileInCollection();
		tic.ticName = tic.ticID = _ticType == TicType.Floor ? "defaultFloorTic" : "defaultFaceTic";
		tic.ticType = _ticType;
		tic.ticType_russianName = GetTicTypeRussianName(_ticType);
		tic.ticSize = new Vector2(0.3f, 0.3f);
		tic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
		tic.ticIsDummy = true;
		tic.ticIsDummyTexture = true;
		tic.ticAllowDefaultReservePercent = false;
		tic.ticTexture_vertical = tileTextureDefault;
		tic.ticTexture_horizontal = tileTextureDefault;
		return tic;
	}

	//=============================================================
	// Reading and writing the local base

	/// <summary>
	/// The folder of the base: the shared content folder when it holds a base, else the content
	/// folder. Ends with a separator.
	/// </summary>
	string GetBaseFolderUri()
	{
		if (sharedContentFolderUri != string.Empty && Directory.Exists(sharedContentFolderUri + baseFolderName))
		{
			return sharedContentFolderUri + baseFolderName + General.directorySeparator;
		}
		return contentFolderUri + baseFolderName + General.directorySeparator;
	}

	string GetCollectionFolderUri(string _brandName, string _collectionName)
	{
		return GetBaseFolderUri() + GetSafeFileName(_brandName) + General.directorySeparator + GetSafeFileName(_collectionName) + General.directorySeparator;
	}

	/// <summary>
	/// Reads every brand folder and collection folder under _baseFolderUri. The collection index
	/// runs over the whole base, so that it tells collections of different brands apart.
	/// </summary>
	List<Brand> ReadBase(string _baseFolderUri)
	{
		List<Brand> result = new List<Brand>();
		if (!Directory.Exists(_baseFolderUri))
		{
			print("Папка базы плиток не найдена: " + _baseFolderUri);
			return result;
		}

		string[] brandFolders = Directory.GetDirectories(_baseFolderUri);
		Array.Sort(brandFolders, StringComparer.OrdinalIgnoreCase);
		foreach (string brandFolder in brandFolders)
		{
			Brand brand = new Brand();
			brand.brandName = new DirectoryInfo(brandFolder).Name;
			string logoUri = brandFolder + General.directorySeparator + logoFileName;
			if (File.Exists(logoUri))
			{
				brand.brandLogo = LoadTextureFromFile(logoUri);
			}

			string[] collectionFolders = Directory.GetDirectories(brandFolder);
			Array.Sort(collectionFolders, StringComparer.OrdinalIgnoreCase);
			foreach (string collectionFolder in collectionFolders)
			{
				Collection collection = new Collection();
				collection.brandName = brand.brandName;
				collection.collectionName = new DirectoryInfo(collectionFolder).Name;
				brand.collections.Add(collection);
			}
			result.Add(brand);
		}

		result = SortBrands_CyrillicPriority(result);

		int index = 0;
		foreach (Collection collection in GetAllCollectionsForBrands(result))
		{
			collection.collectionIndex = index.ToString();
			index++;
			parseCollections.Add(collection);
		}
		while (parseCollections.Count > 0)
		{
			Collection collection = parseCollections[0];
			parseCollections.RemoveAt(0);
			string collectionFolderUri = _baseFolderUri + GetSafeFileName(collection.brandName) + General.directorySeparator + GetSafeFileName(collection.collectionName) + General.directorySeparator;
			ReadCollection(collection, collectionFolderUri);
		}
		return result;
	}

	/// <summary>
	/// Reads the tiles and the render images of one collection folder.
	/// </summary>
	void ReadCollection(Collection _collection, string _collectionFolderUri)
	{
		_collection.tics.Clear();
		string tilesUri = _collectionFolderUri + tilesFileName;
		if (File.Exists(tilesUri))
		{
			string[] lines = File.ReadAllText(tilesUri, Encoding.UTF8).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
			for (int j = 0; j < lines.Length; j++)
			{
				if (lines[j].Trim() == string.Empty)
				{
					continue;
				}
				TileInCollection tic = ParseTileLine(lines[j], _collection, _collectionFolderUri);
				if (tic != null)
				{
					_collection.tics.Add(tic);
				}
				else
				{
					print("Строка " + (j + 1) + " файла " + tilesUri + " пропущена: " + lines[j].Trim());
				}
			}
		}
		_collection.tics = GetTicsGroupedByTypeInAllOrientations(_collection.tics);

		UnloadRenderImage(_collection, true, true);
		string rendersFolderUri = _collectionFolderUri + rendersFolderName + General.directorySeparator;
		if (Directory.Exists(rendersFolderUri))
		{
			List<string> renders = new List<string>();
			foreach (string file in Directory.GetFiles(rendersFolderUri))
			{
				if (IsImageFile(file))
				{
					renders.Add(file);
				}
			}
			renders.Sort(StringComparer.OrdinalIgnoreCase);
			foreach (string render in renders)
			{
				_collection.collectionImageUris.Add(render);
				_collection.collectionImages.Add(null);
			}
		}
		_collection.collectionImageExists = _collection.collectionImageUris.Count > 0;
	}

	/// <summary>
	/// One tile from one line of a collection's tiles file, or null when the line has fewer than
	/// the 9 fields a tile needs or a number that does not read.
	/// </summary>
	TileInCollection ParseTileLine(string _line, Collection _collection, string _collectionFolderUri)
	{
		string[] subparts = _line.Replace(@"\;", @"\g").Trim().Split(new string[] { ";" }, StringSplitOptions.None);
		if (subparts.Length < 9)
		{
			return null;
		}
		for (int k = 0; k < subparts.Length; k++)
		{
			subparts[k] = subparts[k].Replace(@"\g", ";").Trim();
		}

		TileInCollection tic = new TileInCollection();
		tic.ticCollectionIndex = _collection.collectionIndex;
		tic.ticCollectionName = _collection.collectionName;
		tic.ticBrandName = _collection.brandName;
		tic.ticName = subparts[0];
		tic.ticType = GetTicTypeFromBaseName(subparts[3]);
		tic.ticType_russianName = GetTicTypeRussianName(tic.ticType);

		float height;
		float width;
		float price = 0;
		if (!TryParseFloat(subparts[1], out height) || !TryParseFloat(subparts[2], out width))
		{
			return null;
		}
		if (subparts[4] != "None" && subparts[4] != string.Empty && !TryParseFloat(subparts[4], out price))
		{
			return null;
		}
		tic.ticSize = new Vector2(width * sizeScale, height * sizeScale);
		tic.ticPrice = price;
		tic.ticUnits = GetTicUnitsFromBaseName(subparts[5], tic.ticType);

		tic.ticImageWebUri = subparts[6];
		tic.ticArticle = subparts[7];
		tic.ticID = subparts[8] != string.Empty ? subparts[8] : tic.ticName;

		float value;
		if (subparts.Length > 9 && TryParseFloat(subparts[9], out value))
		{
			tic.ticCountInBox = Mathf.RoundToInt(value);
		}
		if (subparts.Length > 10 && TryParseFloat(subparts[10], out value))
		{
			tic.ticAreaInBox = value;
		}
		// Tiles the user added himself (they count against the limit of added tiles).
		tic.ticIsCreatedByUser = subparts.Length > 11 && subparts[11] == "1";

		// The image is a file of the collection's folder unless it is a web address.
		if (tic.ticImageWebUri != string.Empty && !tic.ticImageWebUri.StartsWith("http"))
		{
			tic.ticImageUri = _collectionFolderUri + tic.ticImageWebUri;
		}
		else
		{
			tic.ticImageUri = GetPathTicImage(tic, false);
		}
		return tic;
	}

	/// <summary>
	/// The line of the tiles file for one tile (the reverse of ParseTileLine).
	/// </summary>
	string GetTileLine(TileInCollection _tic)
	{
		string[] parts = new string[]
		{
			_tic.ticName,
			Mathf.RoundToInt(_tic.ticSize.y / sizeScale).ToString(CultureInfo.InvariantCulture),
			Mathf.RoundToInt(_tic.ticSize.x / sizeScale).ToString(CultureInfo.InvariantCulture),
			GetTicTypeBaseName(_tic.ticType),
			_tic.ticPrice.ToString(CultureInfo.InvariantCulture),
			GetTicUnitsBaseName(_tic.ticUnits),
			_tic.ticImageWebUri,
			_tic.ticArticle,
			_tic.ticID,
			_tic.ticCountInBox.ToString(CultureInfo.InvariantCulture),
			_tic.ticAreaInBox.ToString(CultureInfo.InvariantCulture),
			_tic.ticIsCreatedByUser ? "1" : "0"
		};
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = (parts[i] ?? string.Empty).Replace("\r", " ").Replace("\n", " ").Replace(";", @"\;");
		}
		return string.Join(";", parts);
	}

	/// <summary>
	/// The tiles grouped by type (face, floor, border, decor, other), each group expanded by the
	/// layouter to every orientation, as the store's tiles are.
	/// </summary>
	List<TileInCollection> GetTicsGroupedByTypeInAllOrientations(List<TileInCollection> _tics)
	{
		TicType[] order = new TicType[] { TicType.Face, TicType.Floor, TicType.Border, TicType.Decor, TicType.Other, TicType.DummyBorder };
		List<TileInCollection> result = new List<TileInCollection>();
		foreach (TicType ticType in order)
		{
			List<TileInCollection> group = new List<TileInCollection>();
			foreach (TileInCollection tic in _tics)
			{
				if (tic.ticType == ticType)
				{
					group.Add(tic);
				}
			}
			if (group.Count > 0)
			{
				result.AddRange(links.layouter.GetTicsInAllOrientations(group));
			}
		}
		return result;
	}

	TicType GetTicTypeFromBaseName(string _name)
	{
		string name = _name.Trim();
		if (name.Equals("настенная плитка", StringComparison.OrdinalIgnoreCase) || name.Equals("настенная", StringComparison.OrdinalIgnoreCase))
		{
			return TicType.Face;
		}
		if (name.Equals("декор", StringComparison.OrdinalIgnoreCase))
		{
			return TicType.Decor;
		}
		if (name.Equals("бордюр", StringComparison.OrdinalIgnoreCase) || name.Equals("карандаш", StringComparison.OrdinalIgnoreCase) || name.Equals("угловой бордюр", StringComparison.OrdinalIgnoreCase) || name.Equals("неизвестно", StringComparison.OrdinalIgnoreCase))
		{
			return TicType.Border;
		}
		if (name.Equals("напольная плитка", StringComparison.OrdinalIgnoreCase) || name.Equals("напольная", StringComparison.OrdinalIgnoreCase) || name.Equals("керамогранит", StringComparison.OrdinalIgnoreCase))
		{
			return TicType.Floor;
		}
		foreach (TicType ticType in Enum.GetValues(typeof(TicType)))
		{
			if (ticType.ToString() == name)
			{
				return ticType;
			}
		}
		return TicType.Decor;
	}

	string GetTicTypeBaseName(TicType _ticType)
	{
		switch (_ticType)
		{
			case TicType.Face: return "настенная плитка";
			case TicType.Decor: return "декор";
			case TicType.Floor: return "напольная плитка";
			case TicType.Border: return "бордюр";
			default: return _ticType.ToString();
		}
	}

	/// <summary>
	/// The units of a tile: a unit's name (sqm, pcs, box) or its shown text; anything else falls
	/// back by type as for the store's tiles (area for face and floor, pieces for decor and border).
	/// </summary>
	string GetTicUnitsFromBaseName(string _name, TicType _ticType)
	{
		foreach (Units units in new Units[] { Units.sqm, Units.pcs, Units.box })
		{
			if (_name == units.ToString() || _name == UnitsManager.GetUnitStringByEnum(units))
			{
				return UnitsManager.GetUnitStringByEnum(units);
			}
		}
		if (_ticType == TicType.Decor || _ticType == TicType.Border)
		{
			return UnitsManager.GetUnitStringByEnum(Units.pcs);
		}
		return UnitsManager.GetUnitStringByEnum(Units.sqm);
	}

	string GetTicUnitsBaseName(string _ticUnits)
	{
		foreach (Units units in Enum.GetValues(typeof(Units)))
		{
			if (_ticUnits == UnitsManager.GetUnitStringByEnum(units))
			{
				return units.ToString();
			}
		}
		return _ticUnits;
	}

	static bool TryParseFloat(string _value, out float _result)
	{
		return float.TryParse(_value.Trim().Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out _result);
	}

	static bool IsImageFile(string _uri)
	{
		string extension = Path.GetExtension(_uri).ToLowerInvariant();
		return extension == ".png" || extension == ".jpg" || extension == ".jpeg";
	}

	/// <summary>
	/// A name usable as a file or folder name on every system: the characters Windows forbids
	/// become "_".
	/// </summary>
	static string GetSafeFileName(string _name)
	{
		StringBuilder result = new StringBuilder();
		foreach (char c in _name.Trim())
		{
			if ("\\/:*?\"<>|".IndexOf(c) != -1 || c < ' ')
			{
				result.Append('_');
			}
			else
			{
				result.Append(c);
			}
		}
		string safe = result.ToString().TrimEnd('.', ' ');
		return safe == string.Empty ? "_" : safe;
	}

	/// <summary>
	/// Writes the edited copy into the base folder and makes it the base: a tiles file a
	/// collection, the tiles' images (edited ones from their textures), the render images and logos
	/// of collections that moved; folders of brands and collections that are gone are removed. Then
	/// the editor closes and the main screen shows the selected collection from the new base.
	/// </summary>
	public IEnumerator ApplyBase()
	{
		onApplyCollections = true;
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт сохранение базы плиток"));
		for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

		string baseFolderUri = GetBaseFolderUri();
		Tools.CreateDirectory(baseFolderUri);
		List<string> keptFolders = new List<string>();

		int index = 0;
		foreach (Brand brand in brandsTemp_01)
		{
			string brandFolderUri = baseFolderUri + GetSafeFileName(brand.brandName) + General.directorySeparator;
			Tools.CreateDirectory(brandFolderUri);
			keptFolders.Add(NormalizeFolder(brandFolderUri));
			if (brand.brandLogo != null && !File.Exists(brandFolderUri + logoFileName))
			{
				File.WriteAllBytes(brandFolderUri + logoFileName, brand.brandLogo.EncodeToPNG());
			}

			foreach (Collection collection in brand.collections)
			{
				collection.brandName = brand.brandName;
				collection.collectionIndex = index.ToString();
				index++;
				string collectionFolderUri = brandFolderUri + GetSafeFileName(collection.collectionName) + General.directorySeparator;
				Tools.CreateDirectory(collectionFolderUri);
				keptFolders.Add(NormalizeFolder(collectionFolderUri));
				WriteCollection(collection, collectionFolderUri);
				yield return null;
			}
		}

		// Folders of brands and collections that are no longer in the base.
		foreach (string brandFolder in Directory.GetDirectories(baseFolderUri))
		{
			if (!keptFolders.Contains(NormalizeFolder(brandFolder)))
			{
				Directory.Delete(brandFolder, true);
				continue;
			}
			foreach (string collectionFolder in Directory.GetDirectories(brandFolder))
			{
				if (!keptFolders.Contains(NormalizeFolder(collectionFolder)))
				{
					Directory.Delete(collectionFolder, true);
				}
			}
		}

		// The editor's working files and the unpacked packages are in the base now.
		foreach (string workFolder in new string[] { editorFolderName, zipsFolderName })
		{
			string workFolderUri = contentFolderUri + miscFolderName + General.directorySeparator + workFolder;
			if (Directory.Exists(workFolderUri))
			{
				Directory.Delete(workFolderUri, true);
			}
		}

		// The edited copy becomes the base, each tile again in every orientation.
		string selectedBrandName = selectedCollection.brandName;
		string selectedCollectionName = selectedCollection.collectionName;
		Collection editedCollection = links.collectionEditor.collectionForEditCollectionWindow;

		List<Brand> newBrands = brandsTemp_01;
		foreach (Collection collection in GetAllCollectionsForBrands(newBrands))
		{
			collection.tics = GetTicsGroupedByTypeInAllOrientations(collection.tics);
		}
		brands = newBrands;
		brandsTemp_01 = new List<Brand>();
		brandsTempOutdated = true;

		Collection newSelected = GetCollectionByNameAndBrand(selectedCollectionName, selectedBrandName, GetAllCollectionsForBrands(brands));
		if (newSelected == null && editedCollection != null)
		{
			newSelected = GetCollectionByNameAndBrand(editedCollection.collectionName, editedCollection.brandName, GetAllCollectionsForBrands(brands));
		}
		if (newSelected == null)
		{
			List<Collection> all = GetAllCollectionsForBrands(brands);
			newSelected = all.Count > 0 ? all[0] : new Collection();
		}

		onApplyCollections = false;
		links.guiManager.CloseWaitWindow();
		links.guiManager.OpenCloseEditCollectionWindow(false);

		yield return StartCoroutine(links.general.ChangeCollectionWrapper_Online(newSelected, false, true, false));
		links.general.SetTicCellsPalette_selectedCollection();
		links.general.SetTicCellsPalette_searchedExtraCollections();
		links.layouter.SortTileTypes();
	}

	static string NormalizeFolder(string _uri)
	{
		return Path.GetFullPath(_uri).TrimEnd('/', '\\');
	}

	/// <summary>
	/// Writes one collection of the edited copy into its folder. A tile whose image is edited, or
	/// lies elsewhere, gets its image written into the folder as "<id>.png".
	/// </summary>
	void WriteCollection(Collection _collection, string _collectionFolderUri)
	{
		StringBuilder lines = new StringBuilder();
		List<string> keptFiles = new List<string>();
		keptFiles.Add(tilesFileName);

		foreach (TileInCollection tic in _collection.tics)
		{
			tic.ticBrandName = _collection.brandName;
			tic.ticCollectionName = _collection.collectionName;
			tic.ticCollectionIndex = _collection.collectionIndex;

			if (tic.ticImageWebUri == null) tic.ticImageWebUri = string.Empty;
			if (tic.ticImageUri == null) tic.ticImageUri = string.Empty;
			bool isWebImage = tic.ticImageWebUri.StartsWith("http") && !tic.imageEdited;
			bool inFolder = tic.ticImageUri != string.Empty && File.Exists(tic.ticImageUri)
				&& NormalizeFolder(Path.GetDirectoryName(tic.ticImageUri)) == NormalizeFolder(_collectionFolderUri);

			if (!isWebImage && (tic.imageEdited || !inFolder))
			{
				string fileName = GetSafeFileName(tic.ticID != string.Empty ? tic.ticID : tic.ticName) + ".png";
				string target = _collectionFolderUri + fileName;
				if (tic.ticTexture_vertical != null && !tic.ticIsDummyTexture)
				{
					Texture2D texture = tic.ticImageStartOrientation == LayoutOrientation.Horizontal && tic.ticTexture_horizontal != null ? tic.ticTexture_horizontal : tic.ticTexture_vertical;
					File.WriteAllBytes(target, texture.EncodeToPNG());
				}
				else if (tic.ticImageUri != string.Empty && File.Exists(tic.ticImageUri) && NormalizeFolder(tic.ticImageUri) != NormalizeFolder(target))
				{
					File.Copy(tic.ticImageUri, target, true);
				}
				tic.ticImageUri = target;
				tic.ticImageWebUri = fileName;
				tic.imageEdited = false;
			}
			else if (inFolder)
			{
				tic.ticImageWebUri = Path.GetFileName(tic.ticImageUri);
			}
			if (inFolder || File.Exists(tic.ticImageUri))
			{
				keptFiles.Add(Path.GetFileName(tic.ticImageUri));
			}
			lines.Append(GetTileLine(tic)).Append("\r\n");
		}
		File.WriteAllText(_collectionFolderUri + tilesFileName, lines.ToString(), new UTF8Encoding(false));

		// Render images of a collection that came from elsewhere (moved, renamed or installed).
		string rendersFolderUri = _collectionFolderUri + rendersFolderName + General.directorySeparator;
		for (int i = 0; i < _collection.collectionImageUris.Count; i++)
		{
			string uri = _collection.collectionImageUris[i];
			if (uri.StartsWith("http") || !File.Exists(uri))
			{
				continue;
			}
			if (NormalizeFolder(Path.GetDirectoryName(uri)) != NormalizeFolder(rendersFolderUri))
			{
				Tools.CreateDirectory(rendersFolderUri);
				string target = rendersFolderUri + Path.GetFileName(uri);
				File.Copy(uri, target, true);
				_collection.collectionImageUris[i] = target;
			}
		}
		_collection.collectionImageExists = _collection.collectionImageUris.Count > 0;

		// Image files of tiles that are gone.
		foreach (string file in Directory.GetFiles(_collectionFolderUri))
		{
			if (IsImageFile(file) && !keptFiles.Contains(Path.GetFileName(file)))
			{
				File.Delete(file);
			}
		}
	}

	/// <summary>
	/// The copy of the base for the collection editor: new brands, collections and tiles (one
	/// object a tile, the vertical one), sharing the textures.
	/// </summary>
	List<Brand> CopyBrandsForEdit(List<Brand> _brands)
	{
		List<Brand> result = new List<Brand>();
		foreach (Brand brand in _brands)
		{
			Brand brandCopy = new Brand();
			brandCopy.brandName = brand.brandName;
			brandCopy.brandLogo = brand.brandLogo;
			foreach (Collection collection in brand.collections)
			{
				Collection collectionCopy = new Collection();
				collectionCopy.brandName = collection.brandName;
				collectionCopy.collectionName = collection.collectionName;
				collectionCopy.collectionIndex = collection.collectionIndex;
				collectionCopy.collectionImageUris.AddRange(collection.collectionImageUris);
				collectionCopy.collectionImages.AddRange(collection.collectionImages);
				collectionCopy.currentImageUri = collection.currentImageUri;
				collectionCopy.collectionImageExists = collection.collectionImageExists;
				collectionCopy.isDummyCollection = collection.isDummyCollection;
				foreach (TileInCollection tic in collection.tics)
				{
					if (tic.ticOrientation == LayoutOrientation.Horizontal)
					{
						continue;
					}
					TileInCollection ticCopy = tic.Clone();
					ticCopy.ticOrientation = LayoutOrientation.Vertical;
					ticCopy.textfieldvalue_editcollection_ticSizeX_needReset = true;
					ticCopy.textfieldvalue_editcollection_ticSizeY_needReset = true;
					ticCopy.opened_comboboxType_editCollection = false;
					ticCopy.opened_comboboxUnits_editCollection = false;
					collectionCopy.tics.Add(ticCopy);
				}
				brandCopy.collections.Add(collectionCopy);
			}
			result.Add(brandCopy);
		}
		return result;
	}

	static int CountTics(List<Brand> _brands)
	{
		int count = 0;
		foreach (Brand brand in _brands)
		{
			count++;
			foreach (Collection collection in brand.collections)
			{
				count += 1 + collection.tics.Count;
			}
		}
		return count;
	}

	//=============================================================
	// Look-ups

	public Brand GetBrandByName(string _brandName, List<Brand> _brands)
	{
		foreach (Brand brand in _brands)
		{
			if (brand.brandName == _brandName)
			{
				return brand;
			}
		}
		return null;
	}

	/// <summary>
	/// The collection of that name and brand among _collections, or null.
	/// </summary>
	public Collection GetCollectionByNameAndBrand(string _collectionName, string _brandName, List<Collection> _collections)
	{
		foreach (Collection collection in _collections)
		{
			if (collection.collectionName == _collectionName && collection.brandName == _brandName)
			{
				return collection;
			}
		}
		return null;
	}

	public static List<Collection> GetAllCollectionsForBrands(List<Brand> _brands)
	{
		List<Collection> result = new List<Collection>();
		foreach (Brand brand in _brands)
		{
			result.AddRange(brand.collections);
		}
		return result;
	}

	/// <summary>
	/// A new list with the brands sorted by name, those whose names begin with a Russian letter
	/// first.
	/// </summary>
	public List<Brand> SortBrands_CyrillicPriority(List<Brand> _brands)
	{
		List<Brand> cyrillic = new List<Brand>();
		List<Brand> others = new List<Brand>();
		foreach (Brand brand in _brands)
		{
			if (brand.brandName != string.Empty && alphabet_rus.IndexOf(brand.brandName[0]) != -1)
			{
				cyrillic.Add(brand);
			}
			else
			{
				others.Add(brand);
			}
		}
		Comparison<Brand> byName = delegate(Brand _a, Brand _b) { return string.Compare(_a.brandName, _b.brandName, StringComparison.CurrentCultureIgnoreCase); };
		cyrillic.Sort(byName);
		others.Sort(byName);
		cyrillic.AddRange(others);
		return cyrillic;
	}

	/// <summary>
	/// _name when no other tile of _tics has it as name or ID, else the name with the next free
	/// number ("Плитка 1" -> "Плитка 2", "Плитка" -> "Плитка 2").
	/// </summary>
	public string GetUniqueTicName(TileInCollection _tic, string _name, List<TileInCollection> _tics)
	{
		string name = _name.Trim();
		if (IsTicNameFree(_tic, name, _tics))
		{
			return name;
		}

		string baseName = name;
		int number = 2;
		int space = name.LastIndexOf(' ');
		int parsedNumber;
		if (space > 0 && int.TryParse(name.Substring(space + 1), NumberStyles.None, CultureInfo.InvariantCulture, out parsedNumber))
		{
			baseName = name.Substring(0, space);
			number = parsedNumber + 1;
		}
		while (!IsTicNameFree(_tic, baseName + " " + number, _tics))
		{
			number++;
		}
		return baseName + " " + number;
	}

	bool IsTicNameFree(TileInCollection _tic, string _name, List<TileInCollection> _tics)
	{
		foreach (TileInCollection tic in _tics)
		{
			if ((object)tic == (object)_tic)
			{
				continue;
			}
			if (string.Equals(tic.ticName, _name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(tic.ticID, _name, StringComparison.CurrentCultureIgnoreCase))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The shown name of a tile type.
	/// </summary>
	public string GetTicTypeRussianName(TicType _ticType)
	{
		switch (_ticType)
		{
			case TicType.Face: return Translator.GetString("Настенная плитка");
			case TicType.Decor: return Translator.GetString("Декор");
			case TicType.Floor: return Translator.GetString("Напольная плитка");
			case TicType.Border: return Translator.GetString("Бордюр");
			case TicType.DummyBorder: return Translator.GetString("Бордюр");
			default: return Translator.GetString("Другое");
		}
	}

	/// <summary>
	/// The type whose shown name is _name; Other when none is.
	/// </summary>
	public TicType GetTicTypeNativeName(string _name)
	{
		foreach (TicType ticType in new TicType[] { TicType.Face, TicType.Decor, TicType.Floor, TicType.Border })
		{
			if (_name == GetTicTypeRussianName(ticType))
			{
				return ticType;
			}
		}
		return TicType.Other;
	}

	/// <summary>
	/// The copy of _tic (same brand, collection and ID, of type _ticType) in _orientation, looked
	/// for in the base and then in the edited copy; _tic itself when there is none.
	/// </summary>
	public TileInCollection GetHorizontalVerticalTic(TileInCollection _tic, LayoutOrientation _orientation, TicType _ticType)
	{
		if (_tic == null || _tic.ticOrientation == _orientation)
		{
			return _tic;
		}
		foreach (List<Brand> list in new List<Brand>[] { brands, brandsTemp_01 })
		{
			Collection collection = GetCollectionByNameAndBrand(_tic.ticCollectionName, _tic.ticBrandName, GetAllCollectionsForBrands(list));
			if (collection == null)
			{
				continue;
			}
			foreach (TileInCollection tic in collection.tics)
			{
				if (tic.ticID == _tic.ticID && tic.ticOrientation == _orientation && tic.ticType == _ticType)
				{
					if (tic.ticTexture_vertical == null && _tic.ticTexture_vertical != null)
					{
						ShareTextures(_tic, tic);
					}
					return tic;
				}
			}
		}
		return _tic;
	}

	/// <summary>
	/// -1 when version _a (dd.MM.yyyy) is older than _b, 1 when newer, 0 when the same. A version
	/// that does not read counts as the oldest.
	/// </summary>
	public int CompareVersions(string _a, string _b)
	{
		DateTime a = ParseVersion(_a);
		DateTime b = ParseVersion(_b);
		if (a < b) return -1;
		if (a > b) return 1;
		return 0;
	}

	static DateTime ParseVersion(string _version)
	{
		DateTime result;
		if (DateTime.TryParseExact((_version ?? string.Empty).Trim(), "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
		{
			return result;
		}
		return DateTime.MinValue;
	}

	/// <summary>
	/// The number of tiles the user added to the edited copy (each tile once, whatever its
	/// orientations).
	/// </summary>
	public int CheckCountAddedTiles()
	{
		List<string> counted = new List<string>();
		foreach (Collection collection in GetAllCollectionsForBrands(brandsTemp_01))
		{
			foreach (TileInCollection tic in collection.tics)
			{
				string key = collection.brandName + "\n" + collection.collectionName + "\n" + tic.ticID;
				if (tic.ticIsCreatedByUser && !counted.Contains(key))
				{
					counted.Add(key);
				}
			}
		}
		return counted.Count;
	}

	//=============================================================
	// Editing the copy

	/// <summary>
	/// Moves a collection of the edited copy to another brand (a name taken there gets a number)
	/// and shows it in the editor.
	/// </summary>
	public void MoveCollection(Collection _collection, Brand _brand)
	{
		if (_collection == null || _brand == null)
		{
			return;
		}
		foreach (Brand brand in brandsTemp_01)
		{
			brand.collections.Remove(_collection);
		}
		_collection.collectionName = GetUniqueCollectionName(_collection.collectionName, _brand);
		_collection.brandName = _brand.brandName;
		foreach (TileInCollection tic in _collection.tics)
		{
			tic.ticBrandName = _brand.brandName;
			tic.ticCollectionName = _collection.collectionName;
		}
		_brand.collections.Add(_collection);

		links.collectionEditor.ChangeBrandForEditCollectionWindow(_brand);
		links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collection);
	}

	/// <summary>
	/// _name when _brand has no collection of that name, else the name with the next free number.
	/// </summary>
	public string GetUniqueCollectionName(string _name, Brand _brand)
	{
		string name = _name;
		int number = 2;
		while (GetCollectionByNameAndBrand(name, _brand.brandName, _brand.collections) != null)
		{
			name = _name + " " + number;
			number++;
		}
		return name;
	}

	public void DeleteBrand(Brand _brand, List<Brand> _brands)
	{
		_brands.Remove(_brand);
	}

	//=============================================================
	// Images

	/// <summary>
	/// Loads the image of a tile into its vertical and horizontal textures and materials: from
	/// its local file, else from its web address (the download is kept in the local file), else
	/// from the file named in the base. Nothing changes when there is no image.
	/// _isPalette: the other orientation copies of the tile in _collection get the textures too.
	/// _forceReload: loads even when the tile has its textures already.
	/// _showWaitWindow: shows the wait window meanwhile.
	/// _fromWeb: takes the web address before the local file.
	/// </summary>
	public IEnumerator LoadTileImage(TileInCollection _tic, Collection _collection, bool _isPalette, bool _forceReload, bool _showWaitWindow, bool _fromWeb)
	{
		if (_tic == null)
		{
			yield break;
		}

		if (_forceReload || _tic.ticTexture_vertical == null || _tic.ticIsDummyTexture)
		{
			if (_showWaitWindow)
			{
				links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка изображения плитки"));
			}

			byte[] bytes = null;
			if (_tic.ticImageWebUri == null) _tic.ticImageWebUri = string.Empty;
			if (_tic.ticImageUri == null) _tic.ticImageUri = string.Empty;
			bool webUri = _tic.ticImageWebUri.StartsWith("http");
			bool localExists = _tic.ticImageUri != string.Empty && File.Exists(_tic.ticImageUri);

			if (localExists && !(_fromWeb && webUri))
			{
				bytes = File.ReadAllBytes(_tic.ticImageUri);
			}
			else if (webUri)
			{
				WWW www = new WWW(_tic.ticImageWebUri);
				yield return www;
				if (www.error == null || www.error == string.Empty)
				{
					bytes = www.bytes;
					if (_tic.ticImageUri != string.Empty && bytes != null && bytes.Length > 0)
					{
						try
						{
							Tools.CreateDirectory(Path.GetDirectoryName(_tic.ticImageUri));
							File.WriteAllBytes(_tic.ticImageUri, bytes);
						}
						catch (Exception e)
						{
							print("Изображение плитки не сохранено: " + e.Message);
						}
					}
				}
				else
				{
					print("Изображение плитки не загружено: " + _tic.ticImageWebUri + " " + www.error);
				}
			}
			else if (_tic.ticImageWebUri != string.Empty)
			{
				string uri = GetCollectionFolderUri(_tic.ticBrandName, _tic.ticCollectionName) + _tic.ticImageWebUri;
				if (File.Exists(uri))
				{
					bytes = File.ReadAllBytes(uri);
				}
			}

			if (bytes != null && bytes.Length > 0)
			{
				Texture2D texture = new Texture2D(8, 8, TextureFormat.ARGB32, false);
				if (texture.LoadImage(bytes))
				{
					if (links.graphicsSettingsManager.alphaBorderForTiles)
					{
						texture = AddAlphaStrokeToTexture(texture);
					}
					SetTicTextures(_tic, texture);
				}
			}

			if (_showWaitWindow && finishParsing)
			{
				links.guiManager.CloseWaitWindow();
			}
		}

		if (_isPalette && _collection != null && _tic.ticTexture_vertical != null)
		{
			foreach (TileInCollection tic in _collection.tics)
			{
				if ((object)tic != (object)_tic && tic.ticID == _tic.ticID && tic.ticBrandName == _tic.ticBrandName && tic.ticCollectionName == _tic.ticCollectionName)
				{
					ShareTextures(_tic, tic);
				}
			}
		}
	}

	/// <summary>
	/// Gives a tile an image: a wider-than-tall image is its horizontal texture, the other one is
	/// turned from it. The materials follow.
	/// </summary>
	public void SetTicTextures(TileInCollection _tic, Texture2D _texture)
	{
		if (_texture.width > _texture.height)
		{
			_tic.ticTexture_horizontal = _texture;
			_tic.ticTexture_vertical = Tools.GetVerticalTexture(_texture);
			_tic.ticImageStartOrientation = LayoutOrientation.Horizontal;
		}
		else
		{
			_tic.ticTexture_vertical = _texture;
			_tic.ticTexture_horizontal = Tools.GetHorizontalTexture(_texture);
			_tic.ticImageStartOrientation = LayoutOrientation.Vertical;
		}
		_tic.ticIsDummyTexture = false;
		SetTicMaterials(_tic);
	}

	void ShareTextures(TileInCollection _source, TileInCollection _target)
	{
		_target.ticTexture_vertical = _source.ticTexture_vertical;
		_target.ticTexture_horizontal = _source.ticTexture_horizontal;
		_target.ticImageStartOrientation = _source.ticImageStartOrientation;
		_target.ticIsDummyTexture = _source.ticIsDummyTexture;
		_target.ticMaterial_vertical = _source.ticMaterial_vertical;
		_target.ticMaterial_horizontal = _source.ticMaterial_horizontal;
		_target.ticMaterial_vertical_floor = _source.ticMaterial_vertical_floor;
		_target.ticMaterial_horizontal_floor = _source.ticMaterial_horizontal_floor;
	}

	/// <summary>
	/// The wall and floor materials of a tile, made from the layouter's tile materials and named
	/// after the tile's ID.
	/// </summary>
	public void SetTicMaterials(TileInCollection _tic)
	{
		if (links.layouter.tileMaterial_mat == null || links.layouter.tileMaterial_mat_floor == null)
		{
			return;
		}
		if (_tic.ticMaterial_horizontal == null) _tic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_mat);
		if (_tic.ticMaterial_vertical == null) _tic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_mat);
		if (_tic.ticMaterial_horizontal_floor == null) _tic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_mat_floor);
		if (_tic.ticMaterial_vertical_floor == null) _tic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);

		_tic.ticMaterial_horizontal.name = _tic.ticID;
		_tic.ticMaterial_vertical.name = _tic.ticID;
		_tic.ticMaterial_horizontal_floor.name = _tic.ticID + "_floor";
		_tic.ticMaterial_vertical_floor.name = _tic.ticID + "_floor";
		_tic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_horizontal);
		_tic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_vertical);
		_tic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_horizontal);
		_tic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_vertical);
	}

	/// <summary>
	/// The local file of a tile's image: in the tile's collection folder, named after the tile's ID
	/// (with the extension of its web address, PNG by default). With _edited, the editor's working
	/// file (always PNG) in the misc folder, which ApplyBase takes into the base.
	/// </summary>
	public string GetPathTicImage(TileInCollection _tic, bool _edited)
	{
		string fileName = GetSafeFileName(_tic.ticID != string.Empty ? _tic.ticID : _tic.ticName);
		if (_edited)
		{
			return contentFolderUri + miscFolderName + General.directorySeparator + editorFolderName + General.directorySeparator
				+ GetSafeFileName(_tic.ticBrandName) + General.directorySeparator + GetSafeFileName(_tic.ticCollectionName) + General.directorySeparator
				+ fileName + ".png";
		}
		string extension = ".png";
		try
		{
			string webExtension = Path.GetExtension(_tic.ticImageWebUri.Split('?')[0]).ToLowerInvariant();
			if (webExtension == ".jpg" || webExtension == ".jpeg" || webExtension == ".png")
			{
				extension = webExtension;
			}
		}
		catch (ArgumentException)
		{
		}
		return GetCollectionFolderUri(_tic.ticBrandName, _tic.ticCollectionName) + fileName + extension;
	}

	/// <summary>
	/// Makes the edge of a tile image transparent (a stroke of about 1% of its smaller side, at
	/// least one pixel), so that the joints between laid tiles show.
	/// </summary>
	public Texture2D AddAlphaStrokeToTexture(Texture2D _texture)
	{
		int width = _texture.width;
		int height = _texture.height;
		int stroke = Mathf.Max(1, Mathf.Min(width, height) / 100);
		Color[] pixels = _texture.GetPixels();
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				if (x < stroke || y < stroke || x >= width - stroke || y >= height - stroke)
				{
					Color color = pixels[y * width + x];
					color.a = 0;
					pixels[y * width + x] = color;
				}
			}
		}
		Texture2D result = new Texture2D(width, height, TextureFormat.ARGB32, false);
		result.SetPixels(pixels);
		result.Apply();
		return result;
	}

	Texture2D LoadTextureFromFile(string _uri)
	{
		Texture2D texture = new Texture2D(8, 8, TextureFormat.ARGB32, false);
		if (texture.LoadImage(File.ReadAllBytes(_uri)))
		{
			return texture;
		}
		return null;
	}

	/// <summary>
	/// Loads the render image _index of a collection (a local file or a web address) into its
	/// slot. _unloadOthers frees the collection's other render images; _setCurrent makes it the
	/// one the render window shows.
	/// </summary>
	public IEnumerator LoadRenderImage(Collection _collection, bool _showWaitWindow, int _index, bool _unloadOthers, bool _setCurrent)
	{
		if (_collection == null || _index < 0 || _index >= _collection.collectionImageUris.Count)
		{
			yield break;
		}
		while (_collection.collectionImages.Count < _collection.collectionImageUris.Count)
		{
			_collection.collectionImages.Add(null);
		}

		if (_collection.collectionImages[_index] == null)
		{
			if (_showWaitWindow)
			{
				links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка изображения коллекции"));
			}

			string uri = _collection.collectionImageUris[_index];
			byte[] bytes = null;
			if (uri.StartsWith("http") || uri.StartsWith("file:"))
			{
				WWW www = new WWW(uri);
				yield return www;
				if (www.error == null || www.error == string.Empty)
				{
					bytes = www.bytes;
				}
				else
				{
					print("Изображение коллекции не загружено: " + uri + " " + www.error);
				}
			}
			else if (File.Exists(uri))
			{
				bytes = File.ReadAllBytes(uri);
			}

			if (bytes != null && bytes.Length > 0 && _index < _collection.collectionImages.Count)
			{
				Texture2D texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
				if (texture.LoadImage(bytes))
				{
					_collection.collectionImages[_index] = texture;
				}
			}

			if (_showWaitWindow && finishParsing)
			{
				links.guiManager.CloseWaitWindow();
			}
		}

		if (_unloadOthers)
		{
			for (int i = 0; i < _collection.collectionImages.Count; i++)
			{
				if (i != _index && _collection.collectionImages[i] != null)
				{
					Destroy(_collection.collectionImages[i]);
					_collection.collectionImages[i] = null;
				}
			}
		}
		if (_setCurrent)
		{
			_collection.currentImageUri = _index;
		}
	}

	/// <summary>
	/// Frees the render images of a collection: _destroyTextures destroys the loaded ones,
	/// _removeSlots empties the list (its slots are added again for the new addresses), else the
	/// slots stay as nulls.
	/// </summary>
	public void UnloadRenderImage(Collection _collection, bool _destroyTextures, bool _removeSlots)
	{
		if (_collection == null)
		{
			return;
		}
		for (int i = 0; i < _collection.collectionImages.Count; i++)
		{
			if (_destroyTextures && _collection.collectionImages[i] != null && IsRenderImageOnlyHere(_collection, _collection.collectionImages[i]))
			{
				Destroy(_collection.collectionImages[i]);
			}
			_collection.collectionImages[i] = null;
		}
		if (_removeSlots)
		{
			_collection.collectionImages.Clear();
			_collection.currentImageUri = 0;
		}
	}

	// The editor's copy shares the render images of the base; those are not destroyed with it.
	bool IsRenderImageOnlyHere(Collection _collection, Texture2D _texture)
	{
		foreach (List<Brand> list in new List<Brand>[] { brands, brandsTemp_01 })
		{
			foreach (Collection collection in GetAllCollectionsForBrands(list))
			{
				if (collection != _collection && collection.collectionImages.Contains(_texture))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A new folder under the misc folder for an export: misc/_name/dd-MM-yyyy_HH-mm-ss/.
	/// </summary>
	string GetNewMiscFolderUri(string _name)
	{
		return contentFolderUri + miscFolderName + General.directorySeparator + _name + General.directorySeparator
			+ DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss", CultureInfo.InvariantCulture) + General.directorySeparator;
	}

	/// <summary>
	/// The file of a tile's image: its own file, else the file of that name in its collection's folder.
	/// </summary>
	string GetTicImageFileUri(TileInCollection _tic)
	{
		if (_tic.ticImageUri != string.Empty && File.Exists(_tic.ticImageUri))
		{
			return _tic.ticImageUri;
		}
		return GetCollectionFolderUri(_tic.ticBrandName, _tic.ticCollectionName) + _tic.ticImageWebUri;
	}

	/// <summary>
	/// Writes the whole base as a table (a UTF-8 text file, ";"-separated, with a header) and the
	/// tiles' images into a new folder under the misc folder.
	/// </summary>
	public IEnumerator ExportCollectionsAsTableWithImages()
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт выгрузка коллекций"));
		for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

		string folderUri = GetNewMiscFolderUri("Выгрузка коллекций");
		string imagesFolderUri = folderUri + "Изображения" + General.directorySeparator;
		Tools.CreateDirectory(imagesFolderUri);

		StringBuilder table = new StringBuilder();
		table.Append("Производитель;Коллекция;Название;Высота, мм;Ширина, мм;Тип;Цена;Единицы;Артикул;ID;Кол-во в упаковке;Площадь упаковки;Изображение\r\n");
		foreach (Collection collection in GetAllCollectionsForBrands(brands))
		{
			foreach (TileInCollection tic in collection.tics)
			{
				if (tic.ticOrientation == LayoutOrientation.Horizontal)
				{
					continue;
				}
				string imageName = string.Empty;
				string imageUri = GetTicImageFileUri(tic);
				if (File.Exists(imageUri))
				{
					imageName = GetSafeFileName(collection.brandName + " - " + collection.collectionName + " - " + tic.ticID) + Path.GetExtension(imageUri);
					File.Copy(imageUri, imagesFolderUri + imageName, true);
				}
				string[] cells = new string[]
				{
					collection.brandName,
					collection.collectionName,
					tic.ticName,
					Mathf.RoundToInt(tic.ticSize.y / sizeScale).ToString(CultureInfo.InvariantCulture),
					Mathf.RoundToInt(tic.ticSize.x / sizeScale).ToString(CultureInfo.InvariantCulture),
					tic.ticType_russianName,
					tic.ticPrice.ToString("f2", CultureInfo.InvariantCulture),
					tic.ticUnits,
					tic.ticArticle,
					tic.ticID,
					tic.ticCountInBox.ToString(CultureInfo.InvariantCulture),
					tic.ticAreaInBox.ToString(CultureInfo.InvariantCulture),
					imageName
				};
				for (int i = 0; i < cells.Length; i++)
				{
					cells[i] = cells[i].Replace(";", ",").Replace("\r", " ").Replace("\n", " ");
				}
				table.Append(string.Join(";", cells)).Append("\r\n");
			}
			yield return null;
		}
		File.WriteAllText(folderUri + "Коллекции.csv", table.ToString(), new UTF8Encoding(true));
		print("Коллекции выгружены: " + folderUri);

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Writes a sticker (a PNG label for the showroom's sample) for each tile of the base into a new
	/// folder under the misc folder: brand, collection, name, size, article and price. A colour
	/// sticker also shows the tile's image; a black one is black text on white.
	/// </summary>
	public IEnumerator CreateStickers(bool _isColor)
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт создание стикеров"));
		for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

		string folderUri = GetNewMiscFolderUri("Стикеры");
		Tools.CreateDirectory(folderUri);

		foreach (Collection collection in GetAllCollectionsForBrands(brands))
		{
			foreach (TileInCollection tic in collection.tics)
			{
				if (tic.ticOrientation == LayoutOrientation.Horizontal)
				{
					continue;
				}
				string text = collection.brandName + "\n" + collection.collectionName + "\n" + tic.ticName + "\n"
					+ Mathf.RoundToInt(tic.ticSize.x / sizeScale) + "x" + Mathf.RoundToInt(tic.ticSize.y / sizeScale) + " " + Translator.GetString("мм") + "\n"
					+ Translator.GetString("Артикул") + ": " + tic.ticArticle + "\n"
					+ tic.ticPrice.ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language) + "/" + UnitsManager.GetUnitsSquareForTile(tic);
				string imageUri = GetTicImageFileUri(tic);
				using (System.Drawing.Bitmap sticker = new System.Drawing.Bitmap(600, 300))
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(sticker))
				using (System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 16f))
				{
					graphics.Clear(System.Drawing.Color.White);
					// Grey-scale smoothing, so that the black sticker's text holds no coloured fringes.
					graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					float textX = 20f;
					if (_isColor && File.Exists(imageUri))
					{
						using (System.Drawing.Image image = System.Drawing.Image.FromFile(imageUri))
						{
							float scale = 260f / Mathf.Max(image.Width, image.Height);
							graphics.DrawImage(image, 20f, 20f, image.Width * scale, image.Height * scale);
						}
						textX = 300f;
					}
					graphics.DrawString(text, font, System.Drawing.Brushes.Black, textX, 20f);
					sticker.Save(folderUri + GetSafeFileName(collection.brandName + " - " + collection.collectionName + " - " + tic.ticID) + ".png", System.Drawing.Imaging.ImageFormat.Png);
				}
			}
			yield return null;
		}
		print("Стикеры созданы: " + folderUri);

		links.guiManager.CloseWaitWindow();
	}

	//=============================================================
	// Collection packages (zips)

	/// <summary>
	/// Reads the local packages folder: each package holds collections laid out as the content
	/// ("Коллекции/<brand>/<collection>/tiles.txt" ...).
	/// </summary>
	public IEnumerator LoadZipsCollections()
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт поиск пакетов коллекций"));
		for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

		zipBrands.Clear();
		string zipsFolderUri = contentFolderUri + zipsFolderName + General.directorySeparator;
		if (Directory.Exists(zipsFolderUri))
		{
			string[] files = Directory.GetFiles(zipsFolderUri, "*.zip");
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			foreach (string file in files)
			{
				try
				{
					using (ZipFile zip = ZipFile.Read(file, new ReadOptions { Encoding = Encoding.UTF8 }))
					{
						foreach (string[] names in GetCollectionsInZip(zip))
						{
							ZipBrand zipBrand = GetZipBrand(names[0]);
							if (GetZipCollection(zipBrand, names[1]) == null)
							{
								ZipCollection zipCollection = new ZipCollection();
								zipCollection.brandName = names[0];
								zipCollection.collectionName = names[1];
								zipCollection.zipUri = file;
								zipBrand.zipCollections.Add(zipCollection);
							}
						}
					}
				}
				catch (Exception e)
				{
					print("Пакет не прочитан: " + file + " " + e.Message);
				}
				yield return null;
			}
		}
		CheckZipsInstalled();

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Starts reading the internet list of package brands.
	/// </summary>
	public void LaunchGetBrandsList_fromPrinevelRu()
	{
		StartCoroutine(GetBrandsList_fromPrinevelRu());
	}

	IEnumerator GetBrandsList_fromPrinevelRu()
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка списка производителей"));
		for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

		zipBrands.Clear();
		WWW www = new WWW(zipsWebUri + "brands.txt");
		yield return www;
		if (www.error == null || www.error == string.Empty)
		{
			foreach (string line in www.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (line.Trim() != string.Empty)
				{
					GetZipBrand(line.Trim());
				}
			}
		}
		else
		{
			print("Список производителей не загружен: " + www.error);
		}
		CheckZipsInstalled();

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Reads the internet list of a brand's packages.
	/// </summary>
	public IEnumerator GetCollectionsListForBrand_fromPrinevelRu(ZipBrand _zipBrand)
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка списка коллекций"));
		for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

		string brandUri = zipsWebUri + Uri.EscapeDataString(_zipBrand.brandName) + "/";
		WWW www = new WWW(brandUri + "collections.txt");
		yield return www;
		if (www.error == null || www.error == string.Empty)
		{
			_zipBrand.zipCollections.Clear();
			foreach (string line in www.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				string name = line.Trim();
				if (name != string.Empty && GetZipCollection(_zipBrand, name) == null)
				{
					ZipCollection zipCollection = new ZipCollection();
					zipCollection.brandName = _zipBrand.brandName;
					zipCollection.collectionName = name;
					zipCollection.zipUri = brandUri + Uri.EscapeDataString(name) + ".zip";
					_zipBrand.zipCollections.Add(zipCollection);
				}
			}
		}
		else
		{
			print("Список коллекций не загружен: " + www.error);
		}
		CheckZipsInstalled();

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Installs a package into the edited copy (ApplyBase takes it into the base). A collection
	/// already there gets the package's tiles it lacks. When the collection in the editor was an
	/// empty one just created (_brandIsEmpty), it gives way to the installed one.
	/// </summary>
	public IEnumerator InstallZipCollection(ZipCollection _zipCollection, bool _web, bool _brandIsEmpty)
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт установка коллекции") + " «" + _zipCollection.collectionName + "»");
		for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();

		byte[] bytes = null;
		if (_web || _zipCollection.zipUri.StartsWith("http"))
		{
			WWW www = new WWW(_zipCollection.zipUri);
			yield return www;
			if (www.error == null || www.error == string.Empty)
			{
				bytes = www.bytes;
			}
			else
			{
				print("Пакет не загружен: " + _zipCollection.zipUri + " " + www.error);
			}
		}
		else if (File.Exists(_zipCollection.zipUri))
		{
			bytes = File.ReadAllBytes(_zipCollection.zipUri);
		}

		Collection installed = null;
		if (bytes != null)
		{
			try
			{
				installed = InstallZipCollectionFromBytes(_zipCollection, bytes);
			}
			catch (Exception e)
			{
				print("Пакет не установлен: " + _zipCollection.zipUri + " " + e.Message);
			}
		}

		if (installed != null)
		{
			Collection edited = links.collectionEditor.collectionForEditCollectionWindow;
			if (_brandIsEmpty && edited != null && edited != installed && edited.tics.Count == 0)
			{
				Brand editedBrand = GetBrandByName(edited.brandName, brandsTemp_01);
				if (editedBrand != null)
				{
					editedBrand.collections.Remove(edited);
					if (editedBrand.collections.Count == 0)
					{
						DeleteBrand(editedBrand, brandsTemp_01);
					}
				}
			}
			links.collectionEditor.ChangeBrandForEditCollectionWindow(GetBrandByName(installed.brandName, brandsTemp_01));
			links.collectionEditor.ChangeCollectionForEditCollectionWindow(installed);
		}
		CheckZipsInstalled();

		links.guiManager.CloseWaitWindow();
	}

	Collection InstallZipCollectionFromBytes(ZipCollection _zipCollection, byte[] _bytes)
	{
		string prefix = baseFolderName + "/" + _zipCollection.brandName + "/" + _zipCollection.collectionName + "/";
		string folderUri = contentFolderUri + miscFolderName + General.directorySeparator + zipsFolderName + General.directorySeparator
			+ GetSafeFileName(_zipCollection.brandName) + General.directorySeparator + GetSafeFileName(_zipCollection.collectionName) + General.directorySeparator;
		if (Directory.Exists(folderUri))
		{
			Directory.Delete(folderUri, true);
		}
		Tools.CreateDirectory(folderUri);

		bool found = false;
		using (MemoryStream stream = new MemoryStream(_bytes))
		using (ZipFile zip = ZipFile.Read(stream, new ReadOptions { Encoding = Encoding.UTF8 }))
		{
			foreach (ZipEntry entry in zip.Entries)
			{
				string name = entry.FileName.Replace('\\', '/');
				if (entry.IsDirectory || !name.StartsWith(prefix))
				{
					continue;
				}
				string relative = name.Substring(prefix.Length);
				if (relative == string.Empty || relative.Contains(".."))
				{
					continue;
				}
				string target = folderUri + relative.Replace("/", General.directorySeparator);
				Tools.CreateDirectory(Path.GetDirectoryName(target));
				using (FileStream file = File.Create(target))
				{
					entry.Extract(file);
				}
				if (relative == tilesFileName)
				{
					found = true;
				}
			}
		}
		if (!found)
		{
			print("В пакете нет коллекции " + prefix);
			return null;
		}

		Brand brand = GetBrandByName(_zipCollection.brandName, brandsTemp_01);
		if (brand == null)
		{
			brand = new Brand();
			brand.brandName = _zipCollection.brandName;
			brandsTemp_01.Add(brand);
		}
		Collection package = new Collection();
		package.brandName = brand.brandName;
		package.collectionName = _zipCollection.collectionName;
		ReadCollection(package, folderUri);
		List<TileInCollection> packageTics = new List<TileInCollection>(package.tics);

		Collection collection = GetCollectionByNameAndBrand(_zipCollection.collectionName, brand.brandName, brand.collections);
		if (collection == null)
		{
			collection = package;
			collection.tics.Clear();
			collection.collectionIndex = GetAllCollectionsForBrands(brandsTemp_01).Count.ToString();
			brand.collections.Add(collection);
		}
		else if (collection.collectionImageUris.Count == 0)
		{
			collection.collectionImageUris.AddRange(package.collectionImageUris);
			collection.collectionImages.AddRange(package.collectionImages);
			collection.collectionImageExists = collection.collectionImageUris.Count > 0;
		}
		foreach (TileInCollection tic in packageTics)
		{
			if (tic.ticOrientation == LayoutOrientation.Horizontal)
			{
				continue;
			}
			bool exists = false;
			foreach (TileInCollection other in collection.tics)
			{
				if (other.ticID == tic.ticID)
				{
					exists = true;
					break;
				}
			}
			if (!exists)
			{
				tic.ticCollectionIndex = collection.collectionIndex;
				collection.tics.Add(tic);
			}
		}
		return collection;
	}

	/// <summary>
	/// Installs every package of a brand (for the internet list, its packages are listed first).
	/// </summary>
	public IEnumerator InstallZipBrand(ZipBrand _zipBrand, bool _web, bool _brandIsEmpty)
	{
		if (_web && _zipBrand.zipCollections.Count == 0)
		{
			yield return StartCoroutine(GetCollectionsListForBrand_fromPrinevelRu(_zipBrand));
		}
		bool brandIsEmpty = _brandIsEmpty;
		foreach (ZipCollection zipCollection in new List<ZipCollection>(_zipBrand.zipCollections))
		{
			yield return StartCoroutine(InstallZipCollection(zipCollection, _web, brandIsEmpty));
			brandIsEmpty = false;
		}
	}

	public IEnumerator InstallAllZipCollections(bool _web, bool _waitWindow)
	{
		bool brandIsEmpty = links.collectionEditor.collectionForEditCollectionWindow != null && links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0;
		foreach (ZipBrand zipBrand in new List<ZipBrand>(zipBrands))
		{
			yield return StartCoroutine(InstallZipBrand(zipBrand, _web, brandIsEmpty));
			brandIsEmpty = false;
		}
		if (_waitWindow)
		{
			links.guiManager.CloseWaitWindow();
		}
	}

	/// <summary>
	/// Removes the package's collection from the edited copy. The brand stays, even when it has no
	/// collection left.
	/// </summary>
	public void DeleteZipCollection(ZipCollection _zipCollection)
	{
		Brand brand = GetBrandByName(_zipCollection.brandName, brandsTemp_01);
		if (brand != null)
		{
			Collection collection = GetCollectionByNameAndBrand(_zipCollection.collectionName, brand.brandName, brand.collections);
			if (collection != null)
			{
				brand.collections.Remove(collection);
			}
		}
		CheckZipsInstalled();
	}

	public IEnumerator DeleteZipBrand(ZipBrand _zipBrand, bool _web, bool _waitWindow)
	{
		if (_web && _zipBrand.zipCollections.Count == 0)
		{
			yield return StartCoroutine(GetCollectionsListForBrand_fromPrinevelRu(_zipBrand));
		}
		if (_waitWindow)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт удаление коллекций") + " «" + _zipBrand.brandName + "»");
			for (int j = 0; j < 3; j++) yield return new WaitForEndOfFrame();
		}
		foreach (ZipCollection zipCollection in _zipBrand.zipCollections)
		{
			DeleteZipCollection(zipCollection);
		}
		Brand brand = GetBrandByName(_zipBrand.brandName, brandsTemp_01);
		if (brand != null && brand.collections.Count == 0)
		{
			DeleteBrand(brand, brandsTemp_01);
		}
		CheckEditedCollection();
		CheckZipsInstalled();
		if (_waitWindow)
		{
			links.guiManager.CloseWaitWindow();
		}
	}

	public IEnumerator DeleteAllZipCollections(bool _web, bool _waitWindow)
	{
		foreach (ZipBrand zipBrand in new List<ZipBrand>(zipBrands))
		{
			yield return StartCoroutine(DeleteZipBrand(zipBrand, _web, _waitWindow));
		}
	}

	/// <summary>
	/// After deletions: the editor keeps a collection of the edited copy (the first one, or a new
	/// empty brand with an empty collection when none is left).
	/// </summary>
	void CheckEditedCollection()
	{
		Collection edited = links.collectionEditor.collectionForEditCollectionWindow;
		if (edited != null && GetAllCollectionsForBrands(brandsTemp_01).Contains(edited))
		{
			return;
		}
		if (brandsTemp_01.Count > 0)
		{
			links.collectionEditor.ChangeBrandForEditCollectionWindow(brandsTemp_01[0]);
		}
		else
		{
			links.collectionEditor.AddBrand(false, true, true, brandsTemp_01);
		}
	}

	/// <summary>
	/// A package is installed when the edited copy has its collection; a brand, when all of its
	/// listed packages are.
	/// </summary>
	void CheckZipsInstalled()
	{
		List<Collection> collections = GetAllCollectionsForBrands(brandsTemp_01);
		foreach (ZipBrand zipBrand in zipBrands)
		{
			bool all = zipBrand.zipCollections.Count > 0;
			foreach (ZipCollection zipCollection in zipBrand.zipCollections)
			{
				zipCollection.isInstalled = GetCollectionByNameAndBrand(zipCollection.collectionName, zipCollection.brandName, collections) != null;
				all &= zipCollection.isInstalled;
			}
			zipBrand.isInstalled = all;
		}
	}

	ZipBrand GetZipBrand(string _brandName)
	{
		foreach (ZipBrand zipBrand in zipBrands)
		{
			if (zipBrand.brandName == _brandName)
			{
				return zipBrand;
			}
		}
		ZipBrand created = new ZipBrand();
		created.brandName = _brandName;
		zipBrands.Add(created);
		return created;
	}

	static ZipCollection GetZipCollection(ZipBrand _zipBrand, string _collectionName)
	{
		foreach (ZipCollection zipCollection in _zipBrand.zipCollections)
		{
			if (zipCollection.collectionName == _collectionName)
			{
				return zipCollection;
			}
		}
		return null;
	}

	/// <summary>
	/// The brand and collection names of the collections a package holds.
	/// </summary>
	static List<string[]> GetCollectionsInZip(ZipFile _zip)
	{
		List<string[]> result = new List<string[]>();
		foreach (ZipEntry entry in _zip.Entries)
		{
			string[] parts = entry.FileName.Replace('\\', '/').Split('/');
			if (parts.Length == 4 && parts[0] == baseFolderName && parts[3] == tilesFileName)
			{
				result.Add(new string[] { parts[1], parts[2] });
			}
		}
		return result;
	}
}
