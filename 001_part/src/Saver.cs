/*
 * Stores and restores a room tile-layout project. Save copies the room outline, walls, mini walls,
 * tiles, borders, pannos, items, pinned tiles and camera into a SaveObject and serializes it as
 * UTF-8 XML. The XML is kept in saveXML or, through UploadSave, zipped with a PNG per used tile.
 * Load reads that XML from the zip, resolves each referenced tile from the server, the catalogue
 * or the zip, rebuilds the room, and relinks tiles, borders, crosses and pannos by object name.
 * Saves are listed in saves, filtered and sorted into displayedSaves, and cached offline in
 * SavesList.txt so only uncached zips are opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Ionic.Zip;
using System.Text;
using System.Runtime.Serialization;

using UnityEngine;

public class Saver : MonoBehaviour 
{
	/// <summary>
	/// The room creator, layouter, GUI, parser, camera and other managers are reached through this
	/// reference, so it has to be assigned before any method here runs.
	/// </summary>
	public Links links;

	/// <summary>
	/// Working object for one save or load. Save and UploadSave replace it with an empty object
	/// when done, GetSaveEntryInfo overwrites it while reading list details, and after Load it
	/// still holds the loaded project.
	/// </summary>
	public SaveObject saveObject;

	/// <summary>
	/// Folder holding one zip per save; zip paths join it to the save name with
	/// General.directorySeparator.
	/// </summary>
	[HideInInspector]
	public string savesFolderUri = string.Empty;
	/// <summary>
	/// Cache of list details, one line per save in the form name_-_time_-_user ending in CRLF.
	/// SaveSavesToList writes it, and CheckSaves_offline reads it and also sets this path.
	/// </summary>
	[HideInInspector]
	public string savesListFileUri = string.Empty;

	/// <summary>
	/// Current save name. It becomes the zip's base name and the XML entry name on save, and picks
	/// the zip to open on load. CheckSaves_offline and CheckSaves_online set it to a timestamp or
	/// to the first listed save, and UploadSave strips illegal characters from it.
	/// </summary>
	[HideInInspector]
	public string saveName = "save_01";
	[HideInInspector]
	public string userName = string.Empty;

	/// <summary>
	/// Characters removed from saveName before it becomes a file name. The dot is included, so a
	/// name such as "a.b" is saved as "ab".
	/// </summary>
	string[] illegarCharacterForNames = new string[12] {"/", "\\", ":", "*", "?", "\"", "<", ">", "|", ".", ",", ";"};

	/// <summary>
	/// All known saves, refilled from the zips on disk by CheckSaves_offline or from the server
	/// reply by CheckSaves_online.
	/// </summary>
	[HideInInspector]
	public List<SaveEntry> saves = new List<SaveEntry> ();
	/// <summary>
	/// Tiles fetched from the server during the last Load; their textures are destroyed at the
	/// start of the next Load.
	/// </summary>
	public List<TileInCollection> tics_loadedFromServer = new List<TileInCollection> ();
	/// <summary>
	/// Tiles rebuilt from the save's own data and zip images during the last Load; released the
	/// same way as tics_loadedFromServer.
	/// </summary>
	public List<TileInCollection> tics_restored = new List<TileInCollection> ();
	/// <summary>
	/// Case-insensitive substring filter on save names; an empty string shows every save.
	/// </summary>
	[HideInInspector]
	public string savesFilterString = string.Empty;

	/// <summary>
	/// Set at the start of Load and cleared at its last step.
	/// </summary>
	[HideInInspector]
	public bool onLoad;

	/// <summary>
	/// Set while CheckSaves_online waits for and processes the server's list.
	/// </summary>
	[HideInInspector]
	public bool onCheck;

	/// <summary>
	/// Filled only when Save runs without upload; cleared at the start of every Save.
	/// </summary>
	[HideInInspector]
	public string saveXML = string.Empty; // XML для сохранения

	public int savesSortMode = 1; // способ сортировки сохранений: 0 - по имени, 1 - по дате
	public List<SaveEntry> displayedSaves = new List<SaveEntry> (); // сохранения, отображаемые при загрузке проекта с  учетом фильтрации

	/// <summary>
	/// Scratch slot for the tile being resolved, shared by Load and RequestTicByName_online; Load
	/// resets it before each lookup.
	/// </summary>
	TileInCollection returnedTic;
	/// <summary>
	/// Result slot for RequestTicByName_online, since a coroutine cannot return a value; it stays
	/// null when the request fails or the reply is empty.
	/// </summary>
	TileInCollection requestedTic_online;


	/// <summary>
	/// Rebuilds the offline save list from the zips in savesFolderUri. _mode 0 prepares the save
	/// window by picking a fresh timestamp name, 1 prepares the load window by preselecting the
	/// first save, and any other value only refreshes the list.
	/// </summary>
	public void CheckSaves_offline (int _mode) 
	{
		links.saver.savesListFileUri = links.saver.savesFolderUri + "SavesList.txt";

		// In save mode with no cache file yet, ConvertOldSaves is started as a coroutine. It first
		// waits two frames, so this call carries on without it and skips the cache block below,
		// because the file still does not exist.
		if (_mode == 0 && !Tools.FileExists (savesListFileUri)) 
		{
			StartCoroutine (ConvertOldSaves ());
		}

		saves.Clear ();

		Tools.CreateDirectory (savesFolderUri);
		string[] files = Tools.GetFilesFromDirectory (savesFolderUri, "*.zip", 1);

		foreach (string file in files) 
		{
			// The name is the file name with ".zip" removed; Replace removes every occurrence, so
			// "a.zip.zip" gives "a". Time and user stay empty until the cache or the zip fills
			// them.
			saves.Add (new SaveEntry (string.Empty, Path.GetFileName(file).Replace(".zip", string.Empty), string.Empty));
		}

		if (Tools.FileExists (savesListFileUri)) 
		{
			// A copy, so entries can be removed while saves is still being looped over; whatever
			// is left afterwards needs its zip opened.
			var savesToCheck = new List<SaveEntry> (saves);

			string text_full = Tools.ReadAllText (savesListFileUri);

			if (text_full != string.Empty)
			{
				// Cache lines are split on "_-_" and kept only with exactly three parts. For
				// example, "save_01_-_t_-_u" gives name "save_01", time "t" and user "u"; any
				// other line is ignored.
				var parts = text_full.Split (new string[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
				foreach (string part in parts)
				{
					var subparts = part.Split (new string[]{"_-_"}, StringSplitOptions.None);
					if (subparts.Length == 3)
					{
						foreach (var save in saves)
						{
							// Only the first entry with that name is updated. Cache lines naming
							// zips no longer on disk match nothing and disappear when the cache is
							// rewritten below.
							if (save.saveName == subparts[0])
							{
								save.saveTime = subparts[1];
								save.userName = subparts[2];
								savesToCheck.Remove (save);
								break;
							}
						}
					}
				}
			}

			// Only saves missing from the cache cost a zip open and an XML parse.
			foreach (var save in savesToCheck)
			{
				GetSaveEntryInfo (save);
			}

			// Rewritten from the current list, so stale lines are dropped and newly read details
			// are kept for the next call.
			SaveSavesToList (saves);
		}

		if (_mode == 0) // для сохранения
		{
			// Timestamp name. Each list entry equal to the current name appends one "a", and later
			// entries are compared with the longer name; for example, entries X then Xa turn X
			// into Xaa.
			saveName = DateTime.Now.ToString ("dd-MM-yyyy_HH-mm-ss");
			foreach (SaveEntry se in saves)
			{
				if (se.saveName == saveName)
				{
					saveName += "a";
				}
			}
		}
		else if (_mode == 1) // для загрузки
		{
			if (saves.Count > 0)
			{
				// Preselection follows the order of saves, which is the order the files were
				// listed in, not the sorted displayedSaves.
				saveName = saves[0].saveName;
			}
		}

		CreateDisplayedSavesList ();
	}
		

	/// <summary>
	/// Online counterpart of CheckSaves_offline. It posts a getListSavedProjects request for
	/// userName to the store script and replaces saves with the reply. Instead of taking a mode
	/// argument, it picks the timestamp or first-save name according to whichever save or load
	/// window is showing.
	/// </summary>
	public IEnumerator CheckSaves_online () 
	{
		onCheck = true;

		WWWForm form = new WWWForm ();
		form.AddField ("reason", "getListSavedProjects");
		form.AddField ("userName", userName);
		form.AddField ("saveName", string.Empty);
		form.AddField ("saveTime", string.Empty);
		WWW www = new WWW (links.settingsManager.storeScriptUri, form);

		yield return www;

		// A null or empty error counts as success. On failure, saves keeps its previous contents
		// and the name choice below still runs on them.
		if (www.error == null || www.error == string.Empty) 
		{
			print (www.text);

			saves.Clear ();
			// One save per CRLF-separated line, with fields split on ';' and trimmed. The first
			// field is the save name; the third and second fields fill the constructor's first and
			// third arguments. A line with fewer than three fields throws and ends the coroutine.
			var lines = www.text.Split (new string[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
			foreach (string line in lines)
			{
				var parts = line.Split (new string[]{";"}, StringSplitOptions.None);
				saves.Add (new SaveEntry (parts[2].Trim(), parts[0].Trim(), parts[1].Trim()));
			}                    
		} 
		else 
		{
			print (www.error);
		}

		if (links.guiManager.onShowSaveProjectWindow) 
		{
			saveName = DateTime.Now.ToString ("dd-MM-yyyy_HH-mm-ss");
			foreach (SaveEntry se in saves) 
			{
				if (se.saveName == saveName) 
				{
					saveName += "a";
				}
			}
		} 
		else if (links.guiManager.onShowLoadProjectWindow) 
		{
			if (saves.Count > 0) 
			{
				saveName = saves [0].saveName;
			}
		}

		CreateDisplayedSavesList ();

		// The wait window is closed here if one is open, which covers a window opened by a caller
		// such as DeleteSave_online.
		if (links.guiManager.onShowWaitWindow) 
		{
			links.guiManager.CloseWaitWindow ();
		}

		onCheck = false;
	}

	/// <summary>
	/// Filters saves by savesFilterString case-insensitively, so "KIT" keeps "kitchen_2". It then
	/// sorts by name for mode 0 or by date for mode 1; any other mode keeps the order of saves.
	/// </summary>
	public void CreateDisplayedSavesList ()
	{
		displayedSaves.Clear ();

		foreach (var save in links.saver.saves)
		{
			if (links.saver.savesFilterString == String.Empty || save.saveName.ToLower().Contains (links.saver.savesFilterString.ToLower()))
			{
				displayedSaves.Add (save);
			}
		}

		if (savesSortMode == 0) // по имени
		{
			displayedSaves.Sort (new SavesComparerByName ());
		}
		else if (savesSortMode == 1) // по дате
		{
			displayedSaves.Sort (new SavesComparerByDate ());
		}
	}


	/// <summary>
	/// Builds a SaveObject from the current scene and serializes it. With _uploadSave, UploadSave
	/// zips the XML; otherwise the XML is kept as text in saveXML.
	/// </summary>
	public IEnumerator Save (bool _uploadSave) 
	{
		yield return null; // избавляемся от лишней сортировки тайлов в списке групп бордюров в файле roomCreator.cs

		// After opening the wait window, three frames are allowed to finish, so the window is
		// drawn before the gathering below, which runs without yielding until serialization.
		links.guiManager.OpenWaitWindow (Translator.GetString("Идёт сохранение проекта"), false);

		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame ();
		}

		// A new object, so the lists appended to below hold only this save's data.
		saveObject = new SaveObject ();
		saveXML = string.Empty;

		saveObject.prinevelVersion = links.general.currentVersion;

		saveObject.saveName = saveName;
		saveObject.saveTime = DateTime.Now.ToString ("dd-MM-yyyy_HH-mm-ss");
		saveObject.userName = userName;

		saveObject.roomMode = links.roomCreator.roomMode;
		saveObject.kitchenCreateStep = links.roomCreator.kitchenCreateStep;

		saveObject.standartRoom = links.roomCreator.selectedStandartRoom;
		saveObject.roomDrawed = links.roomCreator.roomDrawed;

		saveObject.wallsHeight = links.roomCreator.wallsHeight;

		// Copied element by element into a new array, so later edits of the GUI array do not reach
		// the saved object.
		saveObject.roomSizes = new string[links.guiManager.roomSizes.Length];
		for (int i = 0; i < links.guiManager.roomSizes.Length; i++)
		{
			saveObject.roomSizes [i] = links.guiManager.roomSizes [i];
		}
			
		// World positions of the room points; Load builds a StandartRoom from them instead of
		// redrawing the room.
		saveObject.pointsPosition = new Vector3[links.roomCreator.roomPoints.Count];
		for (int i = 0; i < links.roomCreator.roomPoints.Count; i++)
		{
			saveObject.pointsPosition [i] = links.roomCreator.roomPoints [i].transform.position;
		}

		// A collection has to be selected here, since its fields are read without a check.
		saveObject.selectedBrand = links.parser.selectedCollection.brandName;
		saveObject.selectedCollection = links.parser.selectedCollection.collectionName;

		// Four arrays parallel to roomItems by index. Load copies them back by index, so each
		// saved value lands on whatever room item holds the same position.
		saveObject.itemsSize = new Vector4[links.roomCreator.roomItems.Count];
		saveObject.item_allowLayoutForItem = new bool[links.roomCreator.roomItems.Count];
		saveObject.item_allowLayoutBehindItem = new bool[links.roomCreator.roomItems.Count];
		saveObject.item_allowLayoutUnderItem = new bool[links.roomCreator.roomItems.Count];
		for (int i = 0; i < links.roomCreator.roomItems.Count; i++)
		{
			saveObject.itemsSize [i] = links.roomCreator.roomItems [i].roomItemSize;
			saveObject.item_allowLayoutForItem[i] = links.roomCreator.roomItems [i].allowLayoutForItem;
			saveObject.item_allowLayoutBehindItem[i] = links.roomCreator.roomItems [i].allowLayoutBehindItem;
			saveObject.item_allowLayoutUnderItem[i] = links.roomCreator.roomItems [i].allowLayoutUnderItem;
		}

		// Each placed item is wrapped by SaveItem; Load rebuilds items from the stored name, type
		// flags and transforms.
		saveObject.items = new SaveObject.SaveItem[links.roomCreator.items.Count];
		for (int i = 0; i < links.roomCreator.items.Count; i++)
		{
			saveObject.items [i] = new SaveObject.SaveItem (links.roomCreator.items [i]);
		}

		// Pinned palette entries are stored as tile descriptions; Load re-finds them in the
		// catalogue or among the restored tiles.
		saveObject.pinnedTics = new SaveObject.SaveTileInCollection[links.guiManager.ticCellsPalette_pinned.Count];
		for (int i = 0; i < links.guiManager.ticCellsPalette_pinned.Count; i++)
		{
			saveObject.pinnedTics [i] = new SaveObject.SaveTileInCollection (links.guiManager.ticCellsPalette_pinned [i].tic);
		}

		saveObject.cameraPosition = links.cameraManager.camera_in.transform.position;
		saveObject.cameraAngle = links.cameraManager.camera_in.transform.eulerAngles;
		saveObject.cameraSizeForDrawRoom = links.cameraManager.cameraSizeForDrawRoom;


		// Ordinary walls and mini walls are gathered once. Every per-wall array below lists
		// walls_all first and the mini walls after, and Load reads them back in that order.
		List<Wall> walls_all = links.roomCreator.GetWalls (GetWallsMode.All);
		List<Wall> miniWalls = links.roomCreator.GetWalls (GetWallsMode.Mini);

		// Neighbours and the owning item are stored by name, not by reference, and Load relinks
		// recreated mini walls by these names. A missing neighbour is stored as an empty string.
		// miniWall_item is read without a check, so each mini wall needs an owning item.
		saveObject.miniWalls = new SaveObject.SaveMiniWall[miniWalls.Count];
		for (int i = 0; i < miniWalls.Count; i++)
		{
			Wall miniWall = miniWalls [i];
			saveObject.miniWalls [i] = new SaveObject.SaveMiniWall ();
			saveObject.miniWalls [i].name = miniWall.name;
			saveObject.miniWalls [i].position = miniWall.transform.position;
			saveObject.miniWalls [i].angle = miniWall.transform.eulerAngles;
			saveObject.miniWalls [i].scale = miniWall.transform.localScale;
			saveObject.miniWalls [i].isMiniWall = miniWall.isMiniWall;
			saveObject.miniWalls [i].miniWallIndex = miniWall.miniWallIndex;
			saveObject.miniWalls [i].layoutOrientation = miniWall.layoutOrientation;
			saveObject.miniWalls [i].miniWall_item = miniWall.miniWall_item.name;
			saveObject.miniWalls [i].prevWall = miniWall.prevWall != null ? miniWall.prevWall.name : string.Empty;
			saveObject.miniWalls [i].nextWall = miniWall.nextWall != null ? miniWall.nextWall.name : string.Empty;
		}

		// For example, 4 walls and 2 mini walls give 6 entries: indices 0 to 3 for the walls, and
		// 4 and 5 for the mini walls. Load compares this count with its own to decide which wall
		// list the roots belong to.
		int wallsTotalCount = walls_all.Count + miniWalls.Count;

		saveObject.tilesRoots_position = new Vector3[wallsTotalCount];
		saveObject.tilesRoots_angle = new Vector3[wallsTotalCount];
		saveObject.tilesRoots_sideBorders_position = new Vector3[wallsTotalCount];
		saveObject.tilesRoots_sideBorders_angle = new Vector3[wallsTotalCount];
		for (int i = 0; i < walls_all.Count; i++)
		{
			Wall wall = walls_all [i];
			saveObject.tilesRoots_position [i] = wall.tilesRoot.position;
			saveObject.tilesRoots_angle [i] = wall.tilesRoot.eulerAngles;
			saveObject.tilesRoots_sideBorders_position [i] = wall.tilesRoot_sideBorders.position;
			saveObject.tilesRoots_sideBorders_angle [i] = wall.tilesRoot_sideBorders.eulerAngles;
		}
		// Second half of the arrays. Index i minus walls_all.Count picks the mini wall, so entry 4
		// in the example above maps to miniWalls[0].
		for (int i = walls_all.Count; i < walls_all.Count + miniWalls.Count; i++)
		{
			Wall wall = miniWalls [i - walls_all.Count];
			saveObject.tilesRoots_position [i] = wall.tilesRoot.position;
			saveObject.tilesRoots_angle [i] = wall.tilesRoot.eulerAngles;
			saveObject.tilesRoots_sideBorders_position [i] = wall.tilesRoot_sideBorders.position;
			saveObject.tilesRoots_sideBorders_angle [i] = wall.tilesRoot_sideBorders.eulerAngles;
		}

		saveObject.walls_specialHeight = new float[wallsTotalCount];
		saveObject.walls_wallThickness = new WallThickness[wallsTotalCount];
		saveObject.walls_tilesInterval = new float[wallsTotalCount];
		saveObject.walls_tilesIntervalColor = new Color[wallsTotalCount];
		saveObject.walls_layoutOrientation = new string[wallsTotalCount];
		List<SaveObject.SaveHollow> saveHollows = new List<SaveObject.SaveHollow> ();

		// Per-wall settings are written in the order of the tile roots: walls_all, then the mini
		// walls. Load applies them in the same order.
		for (int i = 0; i < wallsTotalCount; i++)
		{
			Wall wall = i < walls_all.Count ? walls_all [i] : miniWalls [i - walls_all.Count];
			saveObject.walls_specialHeight [i] = wall.specialHeight;
			saveObject.walls_wallThickness [i] = wall.wallThickness;
			saveObject.walls_tilesInterval [i] = wall.tilesInterval;
			saveObject.walls_tilesIntervalColor [i] = wall.tilesIntervalColor;
			saveObject.walls_layoutOrientation [i] = wall.layoutOrientation.ToString ();

			// The hollows of every wall are flattened into one list. Each SaveHollow keeps its
			// wall's name, which is how Load finds the wall again.
			foreach (var hollow in wall.hollows)
			{
				var saveHollow = new SaveObject.SaveHollow (hollow);
				saveHollows.Add (saveHollow);
			}
		}

		saveObject.walls_hollows = saveHollows.ToArray ();


		// Tiles go in walls_all order, then mini walls. Load pairs the i-th created tile with
		// saveObject.tiles[i] to relink references, so both sides need the same sequence.
		foreach (var wall in walls_all)
		{
			foreach (var tile in wall.tiles)
			{
				saveObject.tiles.Add (new SaveObject.SaveTile (tile));
			}
		}
		foreach (var miniWall in miniWalls)
		{
			foreach (var tile in miniWall.tiles)
			{
				saveObject.tiles.Add (new SaveObject.SaveTile (tile));
			}
		}

		// Border rows, crosses, corner rects and pannos follow the same walls-then-mini-walls
		// order.
		foreach (var wall in walls_all)
		{
			foreach (var borderRow in wall.borderRows)
			{
				saveObject.borderRows.Add (new SaveObject.SaveBorderRow (borderRow));
			}
		}
		foreach (var miniWall in miniWalls)
		{
			foreach (var borderRow in miniWall.borderRows)
			{
				saveObject.borderRows.Add (new SaveObject.SaveBorderRow (borderRow));
			}
		}

		foreach (var wall in walls_all)
		{
			foreach (var borderCross in wall.borderCrosses)
			{
				saveObject.borderCrosses.Add (new SaveObject.SaveBorderCross (borderCross));
			}
		}
		foreach (var miniWall in miniWalls)
		{
			foreach (var borderCross in miniWall.borderCrosses)
			{
				saveObject.borderCrosses.Add (new SaveObject.SaveBorderCross (borderCross));
			}
		}

		foreach (var wall in walls_all)
		{
			foreach (var cornerBorderRects in wall.cornerBorderRects)
			{
				saveObject.cornerBorderRects.Add (new SaveObject.SaveCornerBorderRect (cornerBorderRects));
			}
		}
		foreach (var miniWall in miniWalls)
		{
			foreach (var cornerBorderRects in miniWall.cornerBorderRects)
			{
				saveObject.cornerBorderRects.Add (new SaveObject.SaveCornerBorderRect (cornerBorderRects));
			}
		}

		// The panno's tile is taken from its first tile, so a panno is expected to hold at least
		// one tile.
		foreach (var wall in walls_all)
		{
			foreach (var panno in wall.pannos)
			{
				saveObject.pannos.Add (new SaveObject.SavePanno (panno, wall.name, panno.pannoTiles [0].tic, panno.pannoCountX, panno.pannoCountY, panno.pannoOrientation, panno.pannoTileSize));
			}
		}
		foreach (var miniWall in miniWalls)
		{
			foreach (var panno in miniWall.pannos)
			{
				saveObject.pannos.Add (new SaveObject.SavePanno (panno, miniWall.name, panno.pannoTiles [0].tic, panno.pannoCountX, panno.pannoCountY, panno.pannoOrientation, panno.pannoTileSize));
			}
		}
			
		// Serialized into memory with two-space indentation and UTF-8, so the same bytes can go
		// either to a string or into the zip.
		MemoryStream ms = new MemoryStream ();
		XmlTextWriter xtw = new XmlTextWriter (ms, System.Text.Encoding.UTF8);
		xtw.Formatting = Formatting.Indented;
		xtw.Indentation = 2;

		try 
		{
			XmlSerializer xsr = new XmlSerializer (typeof(SaveObject));
			xsr.Serialize (xtw, saveObject);
			print ("Serialize Done");
		} 
		catch (SerializationException e) 
		{
			print("Failed to serialize. Reason: " + e.Message);
			throw;
		}


		ms = (MemoryStream)xtw.BaseStream;

		// On upload, the stream and writer are handed to UploadSave, which closes them after
		// writing the zip. Otherwise they are closed here once the XML has been copied into
		// saveXML.
		if (_uploadSave) 
		{
			yield return StartCoroutine (UploadSave (ms, xtw));
		} 
		else 
		{
			saveXML = System.Text.Encoding.UTF8.GetString(ms.ToArray());
			ms.Close ();
			xtw.Close ();
			saveObject = new SaveObject();
		}
	}
		

	/// <summary>
	/// Writes the serialized save to savesFolderUri as a zip named after saveName: the XML as one
	/// entry, plus a PNG under "/t/" and its ID for each used tile with a real texture. It then
	/// refreshes the offline list, which also picks a new timestamp name, and closes the wait
	/// window.
	/// </summary>
	IEnumerator UploadSave (MemoryStream _ms, XmlTextWriter _xtw) 
	{
		foreach (var illegalChar in illegarCharacterForNames)
		{
			// Each illegal character is removed wherever it occurs; for example, "my:save.v2"
			// becomes "mysavev2".
			while (saveName.IndexOf (illegalChar) != -1)
			{
				saveName = saveName.Remove (saveName.IndexOf (illegalChar), 1);
			}
		}

		yield return null;

		Tools.CreateDirectory (savesFolderUri);
		string zipUri = savesFolderUri + General.directorySeparator + saveName + ".zip";
		print (zipUri);

		// Any old zip with this name is deleted first, so the archive is written from scratch.
		Tools.DeleteFile (zipUri);

		ZipFile zip = new ZipFile (zipUri, System.Text.Encoding.UTF8);

		// The XML entry is named after the save; readers take the first entry whose name contains
		// ".xml".
		zip.AddEntry (saveName + ".xml", _ms.ToArray());

		foreach (var usedTic in links.layouter.usedTics)
		{
			if (!usedTic.tic.ticIsDummyTexture)
			{
				string uri = "/t/" + usedTic.tic.ticID;

				try 
				{
					Texture2D texture = null;
					// The horizontal texture is stored when the tile starts horizontal and has
					// one; otherwise the vertical one is stored. Any exception, for example from a
					// null texture, skips this tile's image, and a tile later rebuilt from the zip
					// then keeps the default texture.
					if (usedTic.tic.ticImageStartOrientation == LayoutOrientation.Horizontal && usedTic.tic.ticTexture_horizontal != null)
					{
						texture = usedTic.tic.ticTexture_horizontal;
					}
					else
					{
						texture = usedTic.tic.ticTexture_vertical;
					}
					zip.AddEntry(uri, texture.EncodeToPNG());
				}
				catch
				{

				}
			}
		}

		zip.Save();
		zip.Dispose();
		_ms.Close ();
		_xtw.Close ();

		saveObject = new SaveObject ();

		// Refreshing in save mode rereads the folder, brings the new zip into the list and cache,
		// and picks a fresh timestamp name.
		CheckSaves_offline (0);
		links.guiManager.CloseWaitWindow ();
	}

	/// <summary>
	/// True when the list already holds a tile description equal in name, brand, collection, ID and
	/// orientation; Load uses this to collect each distinct tile once.
	/// </summary>
	bool SavedTicsListContainTic (List<SaveObject.SaveTileInCollection> _list, SaveObject.SaveTileInCollection _tic)
	{
		foreach (var t in  _list)
		{
			if (t.ticName == _tic.ticName && t.ticBrandName == _tic.ticBrandName && t.ticCollectionName == _tic.ticCollectionName && 
				t.ticID == _tic.ticID && t.ticOrientation == _tic.ticOrientation)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Reads user and time for one list entry straight from its zip. A missing file leaves the
	/// entry unchanged, and a zip that cannot be opened gives a fixed placeholder user and an empty
	/// time. Otherwise, the first entry whose name contains ".xml" is deserialized into the shared
	/// saveObject, and its user and time are copied over.
	/// </summary>
	void GetSaveEntryInfo (SaveEntry _saveEntry)
	{
		var saveUri = savesFolderUri + General.directorySeparator + _saveEntry.saveName + ".zip";
		if (!Tools.FileExists (saveUri))
		{
			return;
		}

		ZipFile zip = null;
		try {
			zip = new ZipFile (saveUri, System.Text.Encoding.UTF8);
		} catch {
		}

		if (zip != null) 
		{
			List<ZipEntry> entries = new List<ZipEntry> (zip.Entries);



			foreach (ZipEntry entry in entries) 
			{
				if (entry.FileName.Contains (".xml")) 
				{
					MemoryStream ms = new MemoryStream ();
					entry.Extract (ms);
					ms.Seek (0, SeekOrigin.Begin);
					StreamReader sr = new StreamReader (ms, System.Text.Encoding.UTF8);

					try 
					{
						XmlSerializer xsr = new XmlSerializer (typeof(SaveObject));
						saveObject = (SaveObject)xsr.Deserialize (sr);
					} 
					catch (SerializationException e) 
					{
						Debug.Log ("Failed to deserialize. Reason: " + e.Message);
						throw;
					}

					ms.Close ();
					sr.Close ();

					break;
				}
			}

			_saveEntry.userName = saveObject.userName;
			_saveEntry.saveTime = saveObject.saveTime;
		}
		else 
		{
			print ("Zip is null: " + _saveEntry.saveName);
			_saveEntry.userName = "неизвестно";
			_saveEntry.saveTime = string.Empty;
		}
	}

	/// <summary>
	/// Loads the project named by saveName from its zip and rebuilds the scene. The order matters:
	/// tiles are resolved before the collection switch. The room and mini walls must exist before
	/// per-wall settings and items are applied. All tiles must exist before border rows, crosses
	/// and pannos are linked to them by name. The camera and budget are set last.
	/// </summary>
	public IEnumerator Load () 
	{
		onLoad = true;

		yield return null;

		print ("Load Project: " + saveName);
		links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт загрузка проекта"), false);
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame ();
		}
		saveObject = new SaveObject ();

		// Textures from the previous Load are destroyed, except those flagged as dummy. Those
		// point at the parser's shared default texture, and destroying it would remove it from
		// every tile using it.
		foreach (var tic in tics_loadedFromServer)
		{
			if (!tic.ticIsDummyTexture)
			{
				if (tic.ticTexture_vertical != null)
				{
					Destroy (tic.ticTexture_vertical);
				}
				if (tic.ticTexture_horizontal != null)
				{
					Destroy (tic.ticTexture_horizontal);
				}
			}
		}
		foreach (var tic in tics_restored)
		{
			if (!tic.ticIsDummyTexture)
			{
				if (tic.ticTexture_vertical != null)
				{
					Destroy (tic.ticTexture_vertical);
				}
				if (tic.ticTexture_horizontal != null)
				{
					Destroy (tic.ticTexture_horizontal);
				}
			}
		}

		tics_loadedFromServer.Clear ();
		tics_restored.Clear ();

		// If the zip is missing, the wait window closes, the load window reopens and the load
		// stops here.
		string fullFileName = savesFolderUri + General.directorySeparator + saveName + ".zip";
		if (!Tools.FileExists (fullFileName)) 
		{
			links.guiManager.CloseWaitWindow ();
			links.guiManager.OpenCloseLoadProjectWindow (true);
			yield break;
		} 

		ZipFile zip = new ZipFile (fullFileName, System.Text.Encoding.UTF8);

		List<ZipEntry> entries = new List<ZipEntry> (zip.Entries);
		// Only the first entry whose name contains ".xml" is read.
		foreach (ZipEntry entry in entries) 
		{
			if (entry.FileName.Contains (".xml")) 
			{
				MemoryStream ms = new MemoryStream ();
				entry.Extract (ms);
				ms.Seek (0, SeekOrigin.Begin);
				StreamReader sr = new StreamReader (ms, System.Text.Encoding.UTF8);

				try 
				{
					XmlSerializer xsr = new XmlSerializer (typeof(SaveObject));
					saveObject = (SaveObject)xsr.Deserialize (sr);
				} 
				catch (SerializationException e) 
				{
					Debug.Log ("Failed to deserialize. Reason: " + e.Message);
					throw;
				}

				ms.Close ();
				sr.Close ();
				break;
			}
		}

		if (saveObject.prinevelVersion == string.Empty) // конвертация сохранений, сделанных для версии 18.03.2014
		{
			saveObject.prinevelVersion = "01.01.1900";
		}

		tics_loadedFromServer.Clear ();
		// Collects each distinct tile used by non-dummy tiles, pinned cells, border rows and both
		// sides of border crosses, so each one is fetched or rebuilt only once.
		var tics = new List<SaveObject.SaveTileInCollection> ();
		foreach (var tile in saveObject.tiles)
		{
			if (!tile.isDummy)
			{
				if (!SavedTicsListContainTic (tics, tile.tic))
				{
					tics.Add (tile.tic);
				}
			}
		}
		foreach (var pinnedTic in saveObject.pinnedTics)
		{
			if (!SavedTicsListContainTic (tics, pinnedTic))
			{
				tics.Add (pinnedTic);
			}
		}
		foreach (var br in saveObject.borderRows)
		{
			if (!SavedTicsListContainTic (tics, br.tic))
			{
				tics.Add (br.tic);
			}
		}
		foreach (var bc in saveObject.borderCrosses)
		{
			if (!SavedTicsListContainTic (tics, bc.tic_horizontal))
			{
				tics.Add (bc.tic_horizontal);
			}
			if (!SavedTicsListContainTic (tics, bc.tic_vertical))
			{
				tics.Add (bc.tic_vertical);
			}
		}

		foreach (var tic in tics)
		{
			// Online mode asks the server first; RequestTicByName_online leaves
			// requestedTic_online null on failure, which sends the tile to the zip path below. In
			// other modes returnedTic stays null, so every tile is rebuilt from the save.
			returnedTic = null;
			if (links.guiManager.guiMode == GUIMode.Online)
			{
				yield return StartCoroutine (RequestTicByName_online (tic.ticBrandName, tic.ticCollectionName, tic.ticName, tic.ticID));
				returnedTic = requestedTic_online;
			}

			if (returnedTic != null)
			{
				// The server copy takes the saved size and orientation rather than keeping its
				// own.
				returnedTic.ticSize = tic.ticSize;
				returnedTic.ticOrientation = (LayoutOrientation) Enum.Parse(typeof(LayoutOrientation), tic.ticOrientation);
				tics_loadedFromServer.Add (returnedTic);
			}
			else
			{				
				// The tile is rebuilt from saved fields and the zip's PNG, then the parser tries
				// to load an image for it. If both textures are still null, it gets the default
				// texture and the dummy flag.
				returnedTic = RestoreTicFromSave (tic, zip);
				yield return StartCoroutine (links.parser.LoadTileImage (returnedTic, new Collection(), false, false, false, false));

				if (returnedTic.ticTexture_horizontal == null && returnedTic.ticTexture_vertical == null)
				{
					returnedTic.ticTexture_horizontal = links.parser.tileTextureDefault;
					returnedTic.ticTexture_vertical = links.parser.tileTextureDefault;
					returnedTic.ticIsDummyTexture = true;
				}

				tics_restored.Add (returnedTic);
			}
		}

		// With no saved collection, the first collected tile's brand and collection are used, and
		// failing that the first collection of the first loaded brand.
		if (saveObject.selectedCollection == string.Empty)
		{
			if (tics.Count > 0)
			{
				saveObject.selectedBrand = tics [0].ticBrandName;
				saveObject.selectedCollection = tics [0].ticCollectionName;
			}
			if (saveObject.selectedCollection == string.Empty)
			{
				if (links.parser.brands.Count > 0)
				{
					if (links.parser.brands [0].collections.Count > 0)
					{
						saveObject.selectedBrand = links.parser.brands [0].brandName;
						saveObject.selectedCollection = links.parser.brands [0].collections [0].collectionName;
					}
				}
			}
		}
	
		// The catalogue is switched to the saved brand and collection. Online mode also switches
		// the brand and calls the switch without checking the lookup, while the other modes skip
		// the switch when the collection is not found.
		if (links.guiManager.guiMode == GUIMode.Online)
		{	
			var foundedBrand = links.parser.GetBrandByName (saveObject.selectedBrand, links.parser.brands);
			yield return StartCoroutine (links.general.ChangeBrandForLeftPanelOfMainScreen (foundedBrand));
			var foundedCollection = links.parser.GetCollectionByNameAndBrand (saveObject.selectedCollection, saveObject.selectedBrand, Parser.GetAllCollectionsForBrands (links.parser.brands));
			yield return StartCoroutine (links.general.ChangeCollectionWrapper_Online (foundedCollection, true, true, false));
		}
		else if (links.guiManager.guiMode == GUIMode.PC)
		{
			var foundedCollection = links.parser.GetCollectionByNameAndBrand (saveObject.selectedCollection, saveObject.selectedBrand, Parser.GetAllCollectionsForBrands (links.parser.brands));
			if (foundedCollection != null)
			{
				yield return StartCoroutine (links.general.ChangeCollectionWrapper_Online (foundedCollection, true, true, false));
			}
		}
		else if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.Mobile)
		{	
			var foundedCollection = links.parser.GetCollectionByNameAndBrand (saveObject.selectedCollection, saveObject.selectedBrand, Parser.GetAllCollectionsForBrands (links.parser.brands));
			if (foundedCollection != null)
			{ 
				yield return StartCoroutine (links.general.ChangeCollectionWrapper_Online (foundedCollection, true, true, false));
			}  
		}
			

		// RoomMode.None is treated as a bathroom at the wall-drawing step.
		if (saveObject.roomMode != RoomMode.None)
		{
			links.roomCreator.roomMode = saveObject.roomMode;
			links.roomCreator.kitchenCreateStep = saveObject.kitchenCreateStep;
		}
		else
		{
			links.roomCreator.roomMode = RoomMode.Bathroom;
			links.roomCreator.kitchenCreateStep = KitchenCreateStep.DrawWalls;
		}

		links.roomCreator.selectedStandartRoom = saveObject.standartRoom;
		links.cameraManager.cameraSizeForDrawRoom = saveObject.cameraSizeForDrawRoom;

		// For rooms saved as drawn, onDrawRoom is held true only around OnUpdateRoom below.
		if (saveObject.roomDrawed)
		{
			links.guiManager.onDrawRoom = true;
		}

		// The saved index picks a standard room only for its start floor layout point. The outline
		// comes from the saved points, and no wall is marked as the door wall.
		var selectedStandartRoom = links.roomCreator.standartRooms [saveObject.standartRoom];
		var room = new StandartRoom();
		room.doorWallIndex = -1;
		room.startFloorLayoutPoint = selectedStandartRoom.startFloorLayoutPoint;
		room.points = new List<Vector3>(saveObject.pointsPosition);
		int counter = 0;
		// Waits in one-second steps while an auto layout is running, at most ten times, then
		// creates the room whether or not the layout has finished.
		while (links.layouter.onCreateAutoLayout && counter < 10)
		{
			yield return new WaitForSeconds (1f);
			counter++;
		}

		links.roomCreator.CreateStandartRoom (room); 

		// The room point markers are hidden once the room is built.
		foreach (var rp in links.roomCreator.roomPoints)
		{
			rp.GetComponent<Renderer> ().enabled = false;
		}

		links.roomCreator.wallsHeight = saveObject.wallsHeight;

		// Sizes are copied only where both arrays have an entry, so a longer or shorter saved
		// array is tolerated.
		for (int i = 0; i < saveObject.roomSizes.Length; i++)
		{
			if (links.guiManager.roomSizes.Length > i)
			{
				links.guiManager.roomSizes [i] = saveObject.roomSizes [i];
			}
		}

		links.general.OnUpdateRoom ();

		if (saveObject.roomDrawed)
		{
			links.guiManager.onDrawRoom = false;
		}

		List<Wall> loadedMiniWalls = new List<Wall> ();
		if (saveObject.miniWalls != null)
		{
			for (int i = 0; i < saveObject.miniWalls.Length; i++)
			{
				var savedMiniWall = saveObject.miniWalls [i];

				// Orientation fallback for a mini wall saved without one: first the single global
				// orientation of saves without per-wall arrays, else the first per-wall
				// orientation, else Vertical.
				LayoutOrientation layoutOrientation = savedMiniWall.layoutOrientation;
				if (layoutOrientation == LayoutOrientation.None)
				{
					if (saveObject.walls_layoutOrientation == null) // старые проекты
					{
						layoutOrientation = (LayoutOrientation) Enum.Parse(typeof(LayoutOrientation), saveObject.layoutOrientation);
					}
					else if (saveObject.walls_layoutOrientation.Length > 0)
					{
						layoutOrientation = (LayoutOrientation) Enum.Parse(typeof(LayoutOrientation), saveObject.walls_layoutOrientation[0]);
					}
					else
					{
						layoutOrientation = LayoutOrientation.Vertical;
					}
				}

				var miniWall = links.roomCreator.CreateMiniWall (savedMiniWall.name, savedMiniWall.position, savedMiniWall.angle, savedMiniWall.scale, 
					savedMiniWall.miniWallIndex, layoutOrientation);
				loadedMiniWalls.Add (miniWall);
			}
		}

		// Neighbours are relinked by name. loadedMiniWalls[i] was created from
		// saveObject.miniWalls[i] above, so the same index reads its saved neighbour names.
		for (int i = 0; i < loadedMiniWalls.Count; i++)
		{
			for (int j = 0; j < loadedMiniWalls.Count; j++)
			{
				if (loadedMiniWalls [j].name == saveObject.miniWalls [i].prevWall)
				{
					loadedMiniWalls [i].SetPrevWall (loadedMiniWalls [j]);
				}
				if (loadedMiniWalls [j].name == saveObject.miniWalls [i].nextWall)
				{
					loadedMiniWalls [i].SetNextWall (loadedMiniWalls [j]);
				}
			}
		}


		var walls_walls = links.roomCreator.GetWalls (GetWallsMode.Walls);
		var walls_wallsPlusMini = links.roomCreator.GetWalls (GetWallsMode.WallsPlusMini);
		var walls_all = links.roomCreator.GetWalls (GetWallsMode.All);
		var walls_allPlusMini = links.roomCreator.GetWalls (GetWallsMode.AllPlusMini);
		var walls_forLoadTilesRoots = new List<Wall> ();
		// If the saved tile-root count equals walls_all plus the loaded mini walls, the roots
		// belong to walls_all; otherwise they belong to walls_walls. For example, 6 roots with 4
		// walls and 2 mini walls selects walls_all.
		if (saveObject.tilesRoots_position.Length == (walls_all.Count + loadedMiniWalls.Count)) // не при открытии старых проектов
		{
			walls_forLoadTilesRoots = walls_all;
		}
		else // при открытии старых проектов
		{
			walls_forLoadTilesRoots = walls_walls;
		}

		// Special heights go to walls_allPlusMini by index; walls past the end of the saved array
		// keep their current height.
		if (saveObject.walls_specialHeight != null)
		{
			if (saveObject.walls_specialHeight.Length > 0) // не при открытии старых проектов
			{
				for (int i = 0; i < walls_allPlusMini.Count; i++)
				{
					var wall = walls_allPlusMini [i];
					if (saveObject.walls_specialHeight.Length > i)
					{
						wall.SetSpecialHeight (saveObject.walls_specialHeight [i]);
					}
				}
			}
		}

		if (saveObject.walls_hollows != null)
		{
			if (saveObject.walls_hollows.Length > 0) // не при открытии старых проектов
			{
				// Each saved hollow is added to every wall in walls_all whose name equals the one
				// stored with it.
				for (int i = 0; i < saveObject.walls_hollows.Length; i++) 
				{
					var saveHollow = saveObject.walls_hollows [i];

					foreach (var wall in walls_all)
					{
						if (wall.name == saveHollow.wall) 
						{
							var hollow = new Hollow ();
							hollow.wall = wall;
							hollow.hollowPosition = saveHollow.hollowPosition;
							hollow.width = saveHollow.width;
							hollow.height = saveHollow.height;
							hollow.side = saveHollow.side;

							wall.hollows.Add (hollow);
						}
					}
				}
			}
		}

		// Every wall and mini wall is set to Slim. In kitchen mode, the mesh is regenerated when
		// the thickness reads Slim after that call.
		for (int i = 0; i < walls_wallsPlusMini.Count; i++)
		{
			var wall = walls_wallsPlusMini [i];
			wall.SetWallThickness (WallThickness.Slim);

			if (links.roomCreator.roomMode == RoomMode.Kitchen && wall.wallThickness == WallThickness.Slim)
			{
				wall.GenerateMesh ();
			}
		}

		// Projects older than this version stored a single interval width, a colour index into
		// tilesIntervalColors and one orientation for all walls. Newer ones store these per wall,
		// in walls_allPlusMini order (as Save writes them).
		if (links.parser.CompareVersions(saveObject.prinevelVersion, "09.08.2015") == -1)
		{
			for (int i = 0; i < walls_wallsPlusMini.Count; i++)
			{
				var wall = walls_wallsPlusMini [i];
				wall.SetTilesIntervalWidth (saveObject.tilesInterval);
				wall.tilesIntervalColor = links.layouter.tilesIntervalColors [saveObject.tilesIntervalColor];
				wall.SetWallColor (wall.tilesIntervalColor);
				wall.layoutOrientation = (LayoutOrientation) Enum.Parse(typeof(LayoutOrientation), saveObject.layoutOrientation);
			}
		}
		else
		{
			for (int i = 0; i < walls_allPlusMini.Count; i++)
			{
				var wall = walls_allPlusMini [i];
				wall.SetTilesIntervalWidth (saveObject.walls_tilesInterval [i]);
				wall.tilesIntervalColor = saveObject.walls_tilesIntervalColor [i];
				wall.SetWallColor (wall.tilesIntervalColor);
				wall.layoutOrientation = (LayoutOrientation) Enum.Parse(typeof(LayoutOrientation), saveObject.walls_layoutOrientation [i]);
			}
		}

		// Tile roots are placed, then their limits and their cropping on sides 0 to 3 are updated.
		// Doors on these walls are shown with their top icons hidden.
		for (int i = 0; i < walls_forLoadTilesRoots.Count; i++)
		{
			var wall = walls_forLoadTilesRoots [i];
			wall.tilesRoot.position = saveObject.tilesRoots_position [i];
			wall.tilesRoot.eulerAngles = saveObject.tilesRoots_angle [i];
			wall.tilesRoot_sideBorders.position = saveObject.tilesRoots_sideBorders_position [i];
			wall.tilesRoot_sideBorders.eulerAngles = saveObject.tilesRoots_sideBorders_angle [i];

			links.layouter.SetTilesRootLimits (wall);
			links.layouter.UpdateCroppingOfTilesForWall (wall, true, new int[]{ 0, 1, 2, 3 });

			foreach (var door in wall.doors)
			{
				door.SetVisibility_item (true);
				door.SetVisibilityTopIcon_item (false);
			}
		}
		// Mini-wall roots follow the chosen wall list; for example, with 4 walls chosen, the first
		// loaded mini wall reads entry 4.
		for (int i = walls_forLoadTilesRoots.Count; i < walls_forLoadTilesRoots.Count + loadedMiniWalls.Count; i++)
		{
			var wall = loadedMiniWalls [i - walls_forLoadTilesRoots.Count];
			wall.tilesRoot.position = saveObject.tilesRoots_position [i];
			wall.tilesRoot.eulerAngles = saveObject.tilesRoots_angle [i];
			wall.tilesRoot_sideBorders.position = saveObject.tilesRoots_sideBorders_position [i];
			wall.tilesRoot_sideBorders.eulerAngles = saveObject.tilesRoots_sideBorders_angle [i];

			links.layouter.SetTilesRootLimits (wall);
			links.layouter.UpdateCroppingOfTilesForWall (wall, true, new int[]{ 0, 1, 2, 3 });
		}


		// Item sizes and layout flags go back by index. A stored w of 0 on an item that allows
		// over-height is replaced with its default w, so (1, 2, 0.5, 0) becomes (1, 2, 0.5,
		// default w).
		for (int i = 0; i < links.roomCreator.roomItems.Count; i++)
		{
			if (saveObject.itemsSize.Length > i)
			{
				links.roomCreator.roomItems [i].roomItemSize = saveObject.itemsSize [i];
				if (links.roomCreator.roomItems [i].roomItemSize.w == 0 && links.roomCreator.roomItems [i].allowOverHeight)
				{
					links.roomCreator.roomItems [i].roomItemSize.w = links.roomCreator.roomItems [i].roomItemDefaultSize.w;
				}
			}
			if (saveObject.item_allowLayoutForItem.Length > i)
			{
				links.roomCreator.roomItems [i].allowLayoutForItem = saveObject.item_allowLayoutForItem [i];
				links.roomCreator.roomItems [i].allowLayoutBehindItem = saveObject.item_allowLayoutBehindItem [i];
				links.roomCreator.roomItems [i].allowLayoutUnderItem = saveObject.item_allowLayoutUnderItem [i];
			}
		}
		for (int i = 0; i < saveObject.items.Length; i++)
		{
			var savedItem = saveObject.items [i];


			// заменяем старые имена предметов на новые
			if (savedItem.name.Contains ("Bath") || savedItem.isBath)
			{
				// The checks run in this order and the first match wins, so a name containing both
				// "Bath" and "Door" becomes a bath. Names matching none keep their stored type.
				savedItem.itemType = ItemType.Bath;
			}
			else if (savedItem.name.Contains ("Door") || savedItem.isDoor)
			{
				savedItem.itemType = ItemType.Door;
			}
			else if (savedItem.name.Contains ("HorizontalBox") || savedItem.isHorizontalBox)
			{
				savedItem.itemType = ItemType.HorizontalBox;
			}
			else if (savedItem.name.Contains ("Shower"))
			{
				savedItem.itemType = ItemType.Shower;
			}
			else if (savedItem.name.Contains ("Sink"))
			{
				savedItem.itemType = ItemType.Sink;
			}
			else if (savedItem.name.Contains ("Stand"))
			{
				savedItem.itemType = ItemType.Stand;
			}
			else if (savedItem.name.Contains ("Toilet"))
			{
				savedItem.itemType = ItemType.Toilet;
			}
			else if (savedItem.name.Contains ("Towel"))
			{
				savedItem.itemType = ItemType.Towel;
			}
			else if (savedItem.name.Contains ("Washing"))
			{
				savedItem.itemType = ItemType.Washing;
			}
			else if (savedItem.name.Contains ("Window") || savedItem.isWindow)
			{
				savedItem.itemType = ItemType.Window;
			}
			else if (savedItem.name.Contains ("Mirror"))
			{
				savedItem.itemType = ItemType.Mirror;
			}

			if (savedItem.itemType == ItemType.Window)
			{
				// Windows are reinserted only when Tools.More_01 accepts the saved position
				// against 0 and a wall with the aligned name exists; with repeated names, the last
				// such wall wins.
				if (Tools.More_01(savedItem.windowPosition, 0))
				{
					Wall targetWall = null;
					foreach (var wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
					{
						if (wall.name == savedItem.alignWall_01) 
						{
							targetWall = wall;
						}
					}
					if (targetWall != null)
					{
						var createdWindow = links.roomCreator.InsertWindow (targetWall, savedItem.windowPosition, savedItem.windowBottomLevel, new Vector2 (savedItem.windowWidth, savedItem.windowHeight));
						if (createdWindow != null)
						{
							createdWindow.SetVisibility_item (true);
							createdWindow.SetVisibilityTopIcon_item (false);
						}
					}
				}
			}
			else if (savedItem.itemType == ItemType.Door)
			{
				// Doors follow the same rule as windows: Tools.More_01 must accept the saved
				// position, and the last ordinary wall with the aligned name is used.
				if (Tools.More_01(savedItem.doorPosition, 0))
				{
					Wall targetWall = null;
					foreach (var wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
					{
						if (wall.name == savedItem.alignWall_01) 
						{
							targetWall = wall;
						}
					}
					if (targetWall != null) 
					{
						var createdDoor = links.roomCreator.InsertDoor (targetWall, savedItem.doorPosition, new Vector2 (savedItem.doorWidth, savedItem.doorHeight),
																	   	false);
						if (createdDoor != null)
						{
							createdDoor.SetVisibility_item (true);
							createdDoor.SetVisibilityTopIcon_item (false);
						}
					}
				}
			}
			else
			{
				// The last "_"-separated segment is dropped, so "Sink_withStandAndMirror_3"
				// becomes "Sink_withStandAndMirror". A name with no underscore becomes empty.
				string roomItemName = savedItem.name;

				var parts = roomItemName.Split(new string[] {"_"}, StringSplitOptions.RemoveEmptyEntries);
				roomItemName = string.Empty;

				for (int j = 0; j < parts.Length - 1; j++)
				{
					roomItemName += parts[j];
					if (j < parts.Length - 2)
					{
						roomItemName += "_";
					}
				}

				// The version comparison only decides whether the renaming below runs. Its checks
				// use Contains, and the first match wins.
				int resultCompare = links.parser.CompareVersions (saveObject.prinevelVersion, "01.05.2015");

				if (resultCompare == -1) // загружается проект старой версии
				{
					if (roomItemName.Contains ("Bath_01"))
					{
						roomItemName = "Bath_standart_standart";
					}
					else if (roomItemName.Contains ("Bath_02"))
					{
						roomItemName = "Bath_corner_halfCircle";
					}
					else if (roomItemName.Contains ("Bidet_01"))
					{
						roomItemName = "Toilet_bidet";
					}
					else if (roomItemName.Contains ("Door_01"))
					{
						roomItemName = "Door";
					}
					else if (roomItemName.Contains ("HorizontalBox_01"))
					{
						roomItemName = "HorizontalBox";
					}
					else if (roomItemName.Contains ("Shower_01"))
					{
						roomItemName = "Shower_corner_glassAndPallet_01";
					}
					else if (roomItemName.Contains ("Shower_02"))
					{
						roomItemName = "Shower_corner_halfCircle";
					}
					else if (roomItemName.Contains ("Sink_01"))
					{
						roomItemName = "Sink_withStandAndMirror";
					}
					else if (roomItemName.Contains ("Toilet_01"))
					{
						roomItemName = "Toilet_standart";
					}
					else if (roomItemName.Contains ("Towel_01"))
					{
						roomItemName = "Towel_coil";
					}
					else if (roomItemName.Contains ("Washing_01"))
					{
						roomItemName = "Washing_standart";
					}
					else if (roomItemName.Contains ("Window_01"))
					{
						roomItemName = "Window";
					}
				}
					

				RoomItem targetRoomItem = null;

				// An exact match on assetBundleName is tried first, then the first room item whose
				// bundle name occurs inside the name; for example, "Toilet_standart_white" matches
				// "Toilet_standart". Items with no match are skipped.
				foreach (var roomItem in links.roomCreator.roomItems)
				{
					if (roomItemName == roomItem.assetBundleName)
					{
						targetRoomItem = roomItem;
						break;
					}			
				}

				if (targetRoomItem == null)
				{
					foreach (var roomItem in links.roomCreator.roomItems)
					{
						if (roomItemName.Contains(roomItem.assetBundleName))
						{
							targetRoomItem = roomItem;
							break;
						}			
					}
				}
					

				if (targetRoomItem != null) 
				{
					if (targetRoomItem.model != null) // для случая (бывалое и раньше), когда был битый бандл и почему-то проект с ним сохранялся
					{
						var createdItem = links.roomCreator.CreateItem (targetRoomItem);
						if (createdItem != null)
						{
							// Align walls are looked up among ordinary walls only; an unknown name
							// gives null.
							createdItem.alignWall_01 = GetWallAtName (savedItem.alignWall_01, walls_walls);
							createdItem.alignWall_02 = GetWallAtName (savedItem.alignWall_02, walls_walls);
							createdItem.itemPoints_world = savedItem.itemPoints_world;
							createdItem.item_center = savedItem.item_center;
							createdItem.itemSize = savedItem.itemSize;
							createdItem.itemSize_half = savedItem.itemSize_half;
							createdItem.miniWalls_withoutTiles = savedItem.miniWalls_withoutTiles;
							createdItem.allowLayoutForItem = savedItem.allowLayoutForItem;
							createdItem.allowLayoutBehindItem = savedItem.allowLayoutBehindItem;
							createdItem.allowLayoutUnderItem = savedItem.allowLayoutUnderItem;
							createdItem.transform.position = savedItem.position;
							createdItem.transform.eulerAngles = savedItem.angle;
							createdItem.transform.localScale = savedItem.scale;

							// Each named mini wall is attached to the item and gets the item as
							// its owner, which the mini-wall pass below reads.
							foreach (var miniWallA in savedItem.miniWalls)
							{
								foreach (var loadedMiniWall in loadedMiniWalls)
								{
									if (loadedMiniWall.name == miniWallA)
									{
										createdItem.miniWalls.Add (loadedMiniWall);
										loadedMiniWall.miniWall_item = createdItem;
										break;
									}
								}
							}

							createdItem.SetVisibility_item (true);
							createdItem.SetVisibilityTopIcon_item (false);
						}
					}
				}
			}
		}
			
		// After processing, the mini walls of a bath lose their renderer at indices 3, 4 and 5,
		// and at any index listed in the item's miniWalls_withoutTiles.
		foreach (var miniWall in loadedMiniWalls)
		{
			miniWall.WallProcess (false);
			if (miniWall.miniWall_item.roomItem_01.roomItemType == ItemType.Bath)
			{
				if (miniWall.miniWallIndex == 3 || miniWall.miniWallIndex == 4 || miniWall.miniWallIndex == 5)
				{
					miniWall.SetWallRendererEnabled (false);
				}

				if (miniWall.miniWall_item.miniWalls_withoutTiles.Contains (miniWall.miniWallIndex))
				{
					miniWall.SetWallRendererEnabled (false);
				}
			}
		}

		var walls_all_plusMiniWalls = links.roomCreator.GetWalls (GetWallsMode.AllPlusMini);

		// For pinned cells, PC, terminal and mobile modes search the loaded catalogue by brand,
		// collection, ID and orientation and load each image. Online mode uses GetTicFromSave,
		// which falls back to the parser's default floor tile, so an unmatched pin still adds a
		// cell unless that default is null.
		links.guiManager.ticCellsPalette_pinned.Clear ();
		if (links.guiManager.guiMode == GUIMode.PC)
		{
			foreach (var collection in Parser.GetAllCollectionsForBrands (links.parser.brands)) 
			{
				foreach (var tic in collection.tics)
				{
					foreach (var pinnedTic in saveObject.pinnedTics)
					{
						if (tic.ticBrandName == pinnedTic.ticBrandName && tic.ticCollectionName == pinnedTic.ticCollectionName &&
							tic.ticID == pinnedTic.ticID && tic.ticOrientation.ToString() == pinnedTic.ticOrientation)
						{
							var ticCell = new TicCell ();
							ticCell.tic = tic;
							ticCell.isTicCellVertical = tic.ticOrientation == LayoutOrientation.Vertical;
							links.guiManager.ticCellsPalette_pinned.Add (ticCell);
							yield return StartCoroutine (links.parser.LoadTileImage (tic, collection, true, false, false, false));
							break;
						}
					}
				}
			}
		}
		else if (links.guiManager.guiMode == GUIMode.Online)
		{
			foreach (var pinnedTic in saveObject.pinnedTics)
			{
				returnedTic = GetTicFromSave (pinnedTic);
				if (returnedTic != null)
				{
					var ticCell = new TicCell ();
					ticCell.tic = returnedTic;
					ticCell.isTicCellVertical = returnedTic.ticOrientation == LayoutOrientation.Vertical;
					links.guiManager.ticCellsPalette_pinned.Add (ticCell);
				}
			}
		}
		else if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.Mobile)
		{
			foreach (var collection in Parser.GetAllCollectionsForBrands (links.parser.brands)) 
			{
				foreach (var tic in collection.tics)
				{
					foreach (var pinnedTic in saveObject.pinnedTics)
					{
						if (tic.ticBrandName == pinnedTic.ticBrandName && tic.ticCollectionName == pinnedTic.ticCollectionName &&
							tic.ticID == pinnedTic.ticID && tic.ticOrientation.ToString() == pinnedTic.ticOrientation)
						{
							var ticCell = new TicCell ();
							ticCell.tic = tic;
							ticCell.isTicCellVertical = tic.ticOrientation == LayoutOrientation.Vertical;
							links.guiManager.ticCellsPalette_pinned.Add (ticCell);
							yield return StartCoroutine (links.parser.LoadTileImage (tic, collection, true, false, false, false));
							break;
						}
					}
				}
			}
		}


		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame ();
		}

		TileInCollection targetTic = null;
		// The current layout is cleared before the saved tiles are recreated.
		links.layouter.ClearLayoutForWalls (false, links.roomCreator.GetWalls (GetWallsMode.AllPlusMini));

		var createdTiles = new List<Tile> ();
		var prevTics = new List<TileInCollection>();
		// Tiles are recreated in saved order. prevTics holds each resolved tile, so GetTicFromSave
		// can reuse it for later tiles instead of searching or rebuilding again.
		foreach (var saveTile in saveObject.tiles)
		{
			var targetWall = GetWallAtName (saveTile.wall, walls_all_plusMiniWalls);

			targetTic = null;
			var sideBorderDummy = (SideBorderDummy) Enum.Parse(typeof(SideBorderDummy), saveTile.isSideBorderDummy);

			// Dummy tiles use the parser's default floor or face tile, depending on whether their
			// wall is a floor.
			if (saveTile.isDummy)
			{
				if (targetWall.isFloor)
				{
					targetTic = links.parser.defaultFloorTic;
				}
				else
				{
					targetTic = links.parser.defaultFaceTic;
				} 
			}
			else 
			{
				targetTic = GetTicFromSave (saveTile.tic, zip, prevTics);
			}

			// A non-dummy tile without a horizontal texture has its image loaded from its
			// collection before the tile is created.
			if (!targetTic.ticIsDummy)
			{
				var foundedCollection = links.parser.GetCollectionByNameAndBrand (targetTic.ticCollectionName, targetTic.ticBrandName, Parser.GetAllCollectionsForBrands (links.parser.brands));
				if (targetTic.ticTexture_horizontal == null)
				{
					yield return StartCoroutine (links.parser.LoadTileImage (targetTic, foundedCollection, false, false, false, false));
				}
			}
			prevTics.Add (targetTic);
				

			bool isSideBorderTile = false;

			var borderAlign = (BorderAlign) Enum.Parse(typeof(BorderAlign), saveTile.borderAlign); 

			// Any of the four side alignments marks the tile as a side-border tile for CreateTile.
			if (borderAlign == BorderAlign.BottomBorder || borderAlign == BorderAlign.LeftBorder || borderAlign == BorderAlign.RightBorder || borderAlign == BorderAlign.TopBorder)
			{
				isSideBorderTile = true;
			}

			var createdTile = links.layouter.CreateTile (targetWall, targetTic, saveTile.position, (TileType) Enum.Parse(typeof(TileType), saveTile.tileType),
															isSideBorderTile, false, false);

			// Name, transform and flags are then set from the save, overriding what CreateTile
			// placed, so the names used for relinking below match the saved ones.
			createdTile.name = saveTile.name;
			createdTile.transform.position = saveTile.position;
			createdTile.transform.eulerAngles = saveTile.angle;
			createdTile.transform.localScale = saveTile.scale;

			createdTile.tileType = (TileType) Enum.Parse(typeof(TileType), saveTile.tileType);
			createdTile.borderAlign = borderAlign;
			createdTile.isBorderDummy = saveTile.isBorderDummy;
			createdTile.isSideBorderDummy = sideBorderDummy;
			createdTile.isOneBorder = saveTile.isOneBorder;
			createdTile.isOneCornerBorder = saveTile.isOneCornerBorder;
			createdTile.isOverDecor = saveTile.isOverDecor;
			createdTile.isEstrella = saveTile.isEstrella;
			createdTile.pannoIndex = saveTile.pannoIndex;

			Material targetMaterial = null;

			// Decor, border and other tiles take the material for their own orientation, while the
			// remaining types follow the wall's orientation. Floor walls get the floor variant in
			// both cases.
			if (createdTile.tic.ticType == TicType.Decor || createdTile.tic.ticType == TicType.Border || createdTile.tic.ticType == TicType.Other)
			{
				if (createdTile.tic.ticOrientation == LayoutOrientation.Horizontal)	
				{
					targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_horizontal_floor : targetTic.ticMaterial_horizontal;
				}
				else
				{
					targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_vertical_floor : targetTic.ticMaterial_vertical;
				}
			}
			else
			{
				if (targetWall.layoutOrientation == LayoutOrientation.Horizontal)	
				{
					targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_horizontal_floor : targetTic.ticMaterial_horizontal;
				}
				else
				{
					targetMaterial = createdTile.tileWall.isFloor ? targetTic.ticMaterial_vertical_floor : targetTic.ticMaterial_vertical;
				}
			}

			createdTile.SetSharedMaterial (targetMaterial);

			// Tiles cropped by one borders get back their uncropped local position and full tile
			// size, with the layouter's tile depth.
			if (saveTile.croppedByOneBorders)
			{
				createdTile.transform.localPosition = saveTile.originalPosition;
				createdTile.transform.localScale = new Vector3 (targetTic.ticSize.x, targetTic.ticSize.y, links.layouter.tileDepth);
			}

			if (saveTile.textureAngle != 0)
			{
				links.layouter.RotateTile(createdTile, saveTile.textureAngle);
			}

			createdTiles.Add (createdTile);
		}

		// This second pass restores references to other tiles by name within the same wall,
		// relying on createdTiles[i] coming from saveObject.tiles[i]. For example, saved
		// oneBorderTiles {"t5", "t9"} and a wall tile named "t9" fill slot 1. With duplicate
		// names, the last tile checked wins.
		for (int i = 0; i < createdTiles.Count; i++)
		{
			var saveTile = saveObject.tiles [i];

			foreach (var tile in createdTiles [i].tileWall.tiles)
			{
				int indexA = Array.IndexOf (saveTile.oneBorderTiles, tile.name);
				int indexB = Array.IndexOf (saveTile.oneCornerBorderTiles, tile.name);

				if (indexA != -1) 
				{
					createdTiles [i].oneBorderTiles [indexA] = tile;
				}
				if (indexB != -1) 
				{
					createdTiles [i].oneCornerBorderTiles[indexB] = tile;
				}
				if (tile.name == saveTile.parentBorder) 
				{
					createdTiles [i].parentBorder = tile;
				}
				if (tile.name == saveTile.childOverDecor)
				{
					createdTiles [i].childOverDecor = tile;
				}
				for (int j = 0; j < saveTile.estrellaTiles.Length; j++)
				{
					if (tile.name == saveTile.estrellaTiles[j])
					{
						createdTiles [i].estrellaTiles[j] = tile;
					}
				}
			}
		}
			

		// Border rows are cleared and rebuilt from the save. Tiles whose names are listed are
		// attached from any wall and point back at their row.
		foreach (var wall in walls_all_plusMiniWalls)
		{
			wall.borderRows.Clear ();
		}
		foreach (var saveBorderRow in saveObject.borderRows)
		{
			var targetWall = GetWallAtName (saveBorderRow.wall, walls_all_plusMiniWalls); 

			// GetTicFromSave already returns the default floor tile when nothing matches, so the
			// null branch is reached only if that default is null.
			returnedTic = GetTicFromSave (saveBorderRow.tic);
			targetTic = null;
			if (returnedTic != null)
			{
				targetTic = returnedTic;
			}
			else
			{
				targetTic = links.parser.defaultFloorTic;
			}


			var borderRow = new BorderRow ();
			borderRow.borderAlign = (BorderAlign) Enum.Parse(typeof(BorderAlign), saveBorderRow.borderAlign);
			borderRow.tileType = (TileType) Enum.Parse(typeof(TileType), saveBorderRow.tileType);
			borderRow.tic = targetTic;
			borderRow.isSideBorder = saveBorderRow.isSideBorder;
			borderRow.borderRowID = saveBorderRow.borderRowID;
			borderRow.borderRowHeightFloor = saveBorderRow.borderRowHeightFloor;
			borderRow.borderRow_xMin = saveBorderRow.borderRow_xMin;
			borderRow.borderRow_xMax = saveBorderRow.borderRow_xMax;
			borderRow.borderRow_yMin = saveBorderRow.borderRow_yMin;
			borderRow.borderRow_yMax = saveBorderRow.borderRow_yMax;
			borderRow.borderRow_width = saveBorderRow.borderRow_width;
			borderRow.borderRow_height = saveBorderRow.borderRow_height;
			borderRow.borderCrossesID = new List<int> (saveBorderRow.borderCrossesID);

			foreach (var wall in walls_all_plusMiniWalls)
			{
				foreach (var tile in wall.tiles)
				{
					if (Array.IndexOf(saveBorderRow.tiles, tile.name) != -1)
					{
						borderRow.tiles.Add (tile);
						tile.borderRow = borderRow;
					}
				}
			}
				
			// A row stored with a dummy tile takes the tile of its first attached tile when that
			// one is real.
			if (borderRow.tic.ticIsDummy && borderRow.tiles.Count > 0 && !borderRow.tiles[0].tic.ticIsDummy)
			{
				borderRow.tic = borderRow.tiles [0].tic;	
			}

			targetWall.borderRows.Add (borderRow);
		}


		// Crosses are rebuilt in two passes. The first creates each cross and links its rows by ID
		// and its dummy tile by name. The second fills neighbour IDs and areas, which need every
		// cross on the wall to exist already.
		foreach (var wall in walls_all_plusMiniWalls)
		{
			wall.borderCrosses.Clear ();
		}
		foreach (var saveBorderCross in saveObject.borderCrosses)
		{
			var targetWall = GetWallAtName (saveBorderCross.wall, walls_all_plusMiniWalls); 

			var borderCross = new BorderCross ();
			borderCross.borderCrossID = saveBorderCross.borderCrossID;
			borderCross.innerArea = saveBorderCross.innerArea;

			borderCross.borderRow_horizontal = links.layouter.GetBorderRowAtID (saveBorderCross.borderRowID_horizontal);
			borderCross.borderRow_vertical = links.layouter.GetBorderRowAtID (saveBorderCross.borderRowID_vertical);
			returnedTic = GetTicFromSave (saveBorderCross.tic_horizontal);
			if (returnedTic != null)
			{
				borderCross.tic_horizontal = returnedTic;
			}
			returnedTic = GetTicFromSave (saveBorderCross.tic_vertical);
			if (returnedTic != null)
			{
				borderCross.tic_vertical = returnedTic;
			}
		
			borderCross.dummyTile = GetTileAtName (saveBorderCross.dummyTile);
			// The dummy tile is looked up by name and written to at once, so it has to be among
			// the recreated tiles.
			borderCross.dummyTile.borderCross = borderCross;
							
			targetWall.borderCrosses.Add (borderCross);
		}
		foreach (var saveBorderCross in saveObject.borderCrosses)
		{
			foreach (var wall in walls_all_plusMiniWalls)
			{
				if (wall.name == saveBorderCross.wall)
				{
					foreach (var borderCross in wall.borderCrosses)
					{
						if (borderCross.borderCrossID == saveBorderCross.borderCrossID)
						{
							borderCross.leftBorderCrossID = saveBorderCross.leftBorderCrossID;
							borderCross.rightBorderCrossID = saveBorderCross.rightBorderCrossID;
							borderCross.bottomBorderCrossID = saveBorderCross.bottomBorderCrossID;
							borderCross.topBorderCrossID = saveBorderCross.topBorderCrossID;
							borderCross.leftCrossArea = GetAreaForBorderCrossFromSave (saveBorderCross.leftCrossArea, wall.borderCrosses);
							borderCross.rightCrossArea = GetAreaForBorderCrossFromSave (saveBorderCross.rightCrossArea, wall.borderCrosses);
							borderCross.bottomCrossArea = GetAreaForBorderCrossFromSave (saveBorderCross.bottomCrossArea, wall.borderCrosses);
							borderCross.topCrossArea = GetAreaForBorderCrossFromSave (saveBorderCross.topCrossArea, wall.borderCrosses);
							break;
						}
					}
					break;
				}
			}
		}


		// For each panno, its tile is found by reference among the restored and server tiles. The
		// matching texture, vertical when the stored orientation is "vertical", is split into
		// pannoCountX by pannoCountY pieces, which are then picked by each tile's pannoIndex.
		foreach (var savePanno in saveObject.pannos)
		{
			var loadedTic = GetTicFromSave (savePanno.pannoTic);
			foreach (var tic in tics_restored)
			{
				if (loadedTic == tic)
				{
					var textures = Tools.SplitPannoTexture (savePanno.pannoOrientation == "vertical" ? tic.ticTexture_vertical : tic.ticTexture_horizontal,
																		savePanno.pannoCountX,
																		savePanno.pannoCountY);
					tic.pannoTextures = textures;
				}
			} 
			foreach (var tic in tics_loadedFromServer)
			{
				if (loadedTic == tic)
				{
					var textures = Tools.SplitPannoTexture (savePanno.pannoOrientation == "vertical" ? tic.ticTexture_vertical : tic.ticTexture_horizontal,
						savePanno.pannoCountX,
						savePanno.pannoCountY);
					tic.pannoTextures = textures;
				}
			} 
		}
		foreach (var wall in walls_all_plusMiniWalls)
		{
			wall.pannos.Clear ();
		}
		// A zero pannoTileSize is filled from the first face or floor tile on the same wall.
		foreach (var savePanno in saveObject.pannos)
		{
			var targetWall = GetWallAtName (savePanno.pannoWall, walls_all_plusMiniWalls); 

			var panno = new Panno();
			panno.pannoCountX = savePanno.pannoCountX;
			panno.pannoCountY = savePanno.pannoCountY;
			panno.pannoOrientation = savePanno.pannoOrientation;
			panno.pannoTileSize = savePanno.pannoTileSize;

			foreach (var wall in walls_all_plusMiniWalls)
			{
				foreach (var tile in wall.tiles)
				{
					if (Array.IndexOf(savePanno.pannoTiles, tile.name) != -1)
					{
						if (panno.pannoTileSize == Vector2.zero)
						{
							foreach (var tileB in wall.tiles)
							{
								if (tileB.tic.ticType == TicType.Face || tileB.tic.ticType == TicType.Floor)
								{
									panno.pannoTileSize = tileB.tic.ticSize;
									break;
								}
							}
						}

						panno.pannoTiles.Add (tile);
						tile.panno = panno;

						var tic = GetTicFromSave (savePanno.pannoTic);
						// Renderer.material gives the tile its own material instance, so setting
						// the piece texture does not change other tiles sharing the tic's
						// material.
						tile.GetComponent<Renderer> ().material.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.pannoTextures [tile.pannoIndex]);

						// не можем использовать методы ChangeTileType и ChangeTic, поэтому делаем так
						links.layouter.RemoveTileFromeUsedTics (tile);
						// The tile becomes a decor tile of the panno's tic, with used-tic
						// bookkeeping removed before the change and added after it, and the budget
						// marked for recalculation.
						tile.tileType = TileType.Decor;
						tile.tic = tic;
						links.layouter.AddTileToUsedTics (tile);

						links.layouter.ClearNullsInUsedTics ();
						links.layouter.ClearNullsTilesInWalls ();
						links.budgeter.TurnNeedCalculateBudget (true);
					}
				}
			}
			targetWall.pannos.Add (panno);
		}


		// Any used tile still without a vertical texture starts loading its image; these
		// coroutines are not awaited.
		for (int i = 0; i < links.layouter.usedTics.Count; i++)
		{
			var usedTic = links.layouter.usedTics [i];

			if (usedTic.tic.ticTexture_vertical == null)
			{
				var foundedCollection = links.parser.GetCollectionByNameAndBrand (usedTic.tic.ticCollectionName, usedTic.tic.ticBrandName, Parser.GetAllCollectionsForBrands (links.parser.brands));
				StartCoroutine (links.parser.LoadTileImage (usedTic.tic, foundedCollection, false, false, false, false));
			}
		}


		// The zip is closed only here because tile resolution above may still read images from it.
		zip.Dispose ();

		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame ();
		}
		// Assets no longer referenced, such as textures replaced above, are unloaded after three
		// more frames.
		Resources.UnloadUnusedAssets ();


		// Item areas, and then the cropping of every wall, are recomputed once all tiles and items
		// exist.
		links.layouter.CheckItemsAreas ();

		foreach (var wall in walls_all_plusMiniWalls)
		{
			links.layouter.UpdateCroppingOfTilesForWall (wall, true, new int[]{ 0, 1, 2, 3 });
		}


		// When intervals are drawn as textures, interval lines are rebuilt for the mini walls, and
		// a selected tile on a mini wall gets its frame lines redrawn.
		if (links.graphicsSettingsManager.intervalsAsTexture)
		{
			foreach (var wall in links.roomCreator.GetWalls(GetWallsMode.Mini))
			{
				wall.CalcIntervalPoints (true);
				wall.CreateIntervalLinesForWall (links.exporter.intervalLineMat, wall.tilesInterval);
			}

			if (links.layouter.selectedTile && links.layouter.selectedTile.tileWall.isMiniWall)
			{
				links.layouter.selectedTile.tileWall.CreateFrameLinesForTile (links.layouter.selectedTile, links.exporter.intervalLineMat);
			}
		}


		// Budget entries take their reserve count from the restored tile with the same brand,
		// collection and name, and stop using the default reserve percent.
		foreach (var usedTic in links.budgeter.budgetTics)
		{
			foreach (var tic in tics_restored)
			{
				if (tic.ticBrandName == usedTic.tic.ticBrandName && tic.ticCollectionName == usedTic.tic.ticCollectionName && tic.ticName == usedTic.tic.ticName)
				{
					usedTic.tic.ChangeReserveCount (tic.ticReserveCountTiles);
					usedTic.tic.ticAllowDefaultReservePercent = false;
				}
			}
		}


		// The camera is placed last, from the saved position, angle and draw-room size, and its
		// view is refreshed.
		links.cameraManager.camera_in.transform.position = saveObject.cameraPosition;
		links.cameraManager.camera_in.transform.eulerAngles = saveObject.cameraAngle;
		links.cameraManager.cameraSizeForDrawRoom = saveObject.cameraSizeForDrawRoom;
		links.cameraManager.UpdateCameraView (false);

		// Layout reset is turned off and the budget is flagged, so the loaded tiles are kept and
		// costs are recalculated.
		links.general.SetNeedResetLayout (false, false);
		links.budgeter.TurnNeedCalculateBudget(true);
		onLoad = false;
		links.guiManager.CloseWaitWindow ();
	}
		

	/// <summary>
	/// Deletes one save's zip and refreshes the list for whichever of the save and load windows is
	/// showing. With both showing, the list is rebuilt twice, ending in load mode.
	/// </summary>
	public void DeleteSave_offline (string _saveName) 
	{
		string uri = savesFolderUri + General.directorySeparator + _saveName + ".zip";
		Tools.DeleteFile (uri);

		if (links.guiManager.onShowSaveProjectWindow)
		{
			CheckSaves_offline (0);
		}
		if (links.guiManager.onShowLoadProjectWindow)
		{
			CheckSaves_offline (1);
		}
	}

	/// <summary>
	/// Asks the store script to delete one save, then awaits CheckSaves_online to reload the list.
	/// The wait window is closed here only if that refresh left it open.
	/// </summary>
	public IEnumerator DeleteSave_online (string _userName, string _saveName) 
	{
		links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт удаление сохранения"), false);

		WWWForm form = new WWWForm ();
		form.AddField ("reason", "deleteProject");
		form.AddField ("userName", _userName);
		form.AddField ("saveName", _saveName);
		WWW www = new WWW (links.settingsManager.storeScriptUri, form);

		yield return www;

		if (www.error == null || www.error == string.Empty) 
		{
			print (www.text);
		} 
		else 
		{
			print (www.error);
		}

		yield return StartCoroutine (CheckSaves_online ());

		if (links.guiManager.onShowWaitWindow) 
		{
			links.guiManager.CloseWaitWindow ();
		}
	}

	/// <summary>
	/// Reloads the list, then deletes each save in turn. A copy is looped over because each
	/// deletion reloads saves.
	/// </summary>
	public IEnumerator DeleteAllSaves_online ()
	{
		yield return StartCoroutine (CheckSaves_online ());
		var savesTemp = new List<SaveEntry> (saves);
		foreach (var save in savesTemp)
		{
			yield return StartCoroutine (DeleteSave_online (save.userName, save.saveName));
		}
	}



	/// <summary>
	/// Copies a saved cross area. Its previous and next cross IDs are set only when a cross with
	/// that ID exists in _borderCrosses; otherwise they keep the new object's defaults.
	/// </summary>
	AreaOfBorderCross GetAreaForBorderCrossFromSave (SaveObject.SaveAreaOfBorderCross _saveArea, List<BorderCross> _borderCrosses)
	{
		var area = new AreaOfBorderCross ();
		area.xMin = _saveArea.xMin;
		area.xMax = _saveArea.xMax;
		area.yMin = _saveArea.yMin;
		area.yMax = _saveArea.yMax;
		area.filled = _saveArea.filled;

		foreach (var borderCross in _borderCrosses)
		{
			if (borderCross.borderCrossID == _saveArea.prevBorderCrossID)
			{
				area.prevBorderCrossID = borderCross.borderCrossID;
			}
			if (borderCross.borderCrossID == _saveArea.nextBorderCrossID)
			{
				area.nextBorderCrossID = borderCross.borderCrossID;
			}
		}

		return area;
	}

	/// <summary>
	/// Returns the first tile with that name on any wall or mini wall, or null if there is none.
	/// </summary>
	Tile GetTileAtName (string _tileName)
	{
		foreach (var wall in links.roomCreator.GetWalls (GetWallsMode.AllPlusMini))
		{
			foreach (var tile in wall.tiles)
			{
				if (tile.name == _tileName) 
				{
					return tile;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first wall in _walls with that name, or null when none matches.
	/// </summary>
	Wall GetWallAtName (string _wallName, List<Wall>  _walls)
	{
		foreach (var wall in _walls)
		{
			if (wall.name == _wallName)
			{ 
				return wall;
			}
		}	

		return null;
	}

	/// <summary>
	/// Finds a resolved tile for a saved description. Server tiles match on brand, collection, name
	/// and orientation; restored tiles match on ID and orientation. A null description or no match
	/// returns the parser's default floor tile rather than null.
	/// </summary>
	TileInCollection GetTicFromSave (SaveObject.SaveTileInCollection _saveTic)
	{
		if (_saveTic != null)
		{
			foreach (var tic in tics_loadedFromServer)
			{
				if (tic.ticBrandName == _saveTic.ticBrandName && tic.ticCollectionName == _saveTic.ticCollectionName && tic.ticName == _saveTic.ticName &&
					tic.ticOrientation.ToString () == _saveTic.ticOrientation)
				{
					return tic;
				}
			}

			foreach (var tic in tics_restored)
			{
				if (tic.ticID == _saveTic.ticID && tic.ticOrientation.ToString () == _saveTic.ticOrientation)
				{
					return tic;
				}
			}
		}

		return links.parser.defaultFloorTic;
	}

	/// <summary>
	/// Fetches one tile description from the store script and builds a TileInCollection from it
	/// with its image loaded. With the settings flag checked below set, the request is by ID;
	/// otherwise it is by brand, collection and tile name. The result is published in
	/// requestedTic_online.
	/// </summary>
	IEnumerator RequestTicByName_online (string _brandName, string _collectionName, string _ticName, string _id) 
	{ 
		requestedTic_online = null;

		WWWForm form = new WWWForm();
		if (links.settingsManager.isWelrivexVersion) 
		{
			form.AddField("reason", "getTileByID");
			form.AddField("id", _id);
		} 
		else 
		{
			form.AddField ("reason", "getTileByName");
			form.AddField ("brandName", _brandName);
			form.AddField("collectionName", _collectionName);
			form.AddField("tileName", _ticName);
		}
		WWW www = new WWW(links.settingsManager.storeScriptUri, form);

		yield return www;

		returnedTic = null;
		if (www.error == null || www.error == string.Empty) 
		{
			print("RequestTileByNameOrID, Response: " + www.text);
			if (www.text == string.Empty)
			{
				yield break;
			}
			// The reply is one ';'-separated line, with each field trimmed.
			var subparts = www.text.Trim().Split(new string[]{";"}, StringSplitOptions.None);
			for (int i = 0; i < subparts.Length; i++) 
			{
				subparts[i] = subparts[i].Trim();
			}

			// The ID request's reply begins with brand and collection, which shifts every later
			// column by two; for example, the tile name is column 2 there and 0 otherwise. In the
			// name request, brand and collection come from the arguments instead.
			int columnBrandName = 0; // все колонки отсчитываются от 0
			int columnCollectionName = 1;
			int columnTileName = links.settingsManager.isWelrivexVersion ? 2 : 0; 
			int columnTileWidth = links.settingsManager.isWelrivexVersion ? 3 : 1;
			int columnTileHeight = links.settingsManager.isWelrivexVersion ? 4 : 2;
			int columnTileType = links.settingsManager.isWelrivexVersion ? 5 : 3;	
			int columnTilePrice = links.settingsManager.isWelrivexVersion ? 6 : 4; 
			int columnTileUnits = links.settingsManager.isWelrivexVersion ? 7 : 5; 
			int columnTileImageUri = links.settingsManager.isWelrivexVersion ? 8 : 6; 
			int columnTileArticle = links.settingsManager.isWelrivexVersion ? 9 : 7; 
			int columnTileId = links.settingsManager.isWelrivexVersion ? 10 : 8; 
			int columnTileCountInBox = links.settingsManager.isWelrivexVersion ? 11 : 9; 
			int columnTileAreaInBox = links.settingsManager.isWelrivexVersion ? 12 : 10; 

			var createdTic = new TileInCollection();

			createdTic.ticCollectionIndex = "0"; 
			createdTic.ticBrandName = links.settingsManager.isWelrivexVersion ? subparts [columnBrandName] : _brandName;
			createdTic.ticCollectionName = links.settingsManager.isWelrivexVersion ? subparts [columnCollectionName] : _collectionName;
			createdTic.ticName = subparts[columnTileName];
			createdTic.ticTexture_horizontal = null;
			createdTic.ticTexture_vertical = null;

			string tileType = subparts[columnTileType];
			// The two labels mapped to Face, the three mapped to Border and the two mapped to
			// Floor are compared case-insensitively; any other label falls back to Decor.
			if (tileType.Equals("настенная плитка", StringComparison.OrdinalIgnoreCase) || tileType.Equals("настенная", StringComparison.OrdinalIgnoreCase)) 
			{
				createdTic.ticType = TicType.Face;
			} 
			else if (tileType.Equals("декор", StringComparison.OrdinalIgnoreCase)) 
			{
				createdTic.ticType = TicType.Decor;
			}
			else if (tileType.Equals("бордюр", StringComparison.OrdinalIgnoreCase) || tileType.Equals("карандаш", StringComparison.OrdinalIgnoreCase) ||
				tileType.Equals("угловой бордюр", StringComparison.OrdinalIgnoreCase))
			{
				createdTic.ticType = TicType.Border;
			}
			else if (tileType.Equals("напольная плитка", StringComparison.OrdinalIgnoreCase) || tileType.Equals("напольная", StringComparison.OrdinalIgnoreCase))
			{
				createdTic.ticType = TicType.Floor;
			}
			else 
			{
				createdTic.ticType = TicType.Decor;
			}

			createdTic.ticType_russianName = links.parser.GetTicTypeRussianName (createdTic.ticType);

			float height = 0;
			float width = 0;
			try {
				// Both '.' and ',' are replaced by Tools.floatSeparator before parsing, so "0,3"
				// and "0.3" read the same. If either value fails to parse, both become 0.3 before
				// scaling by sizeScale.
				height = Convert.ToSingle(subparts[columnTileWidth].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
				width = Convert.ToSingle(subparts[columnTileHeight].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
			} catch {
				height = 0.3f;
				width = 0.3f;
			}
			createdTic.ticSize = new Vector2(width * links.parser.sizeScale, height * links.parser.sizeScale);


			// A missing column or "None" gives a price of 0. Count and area per box below work the
			// same way, and missing units default to square metres.
			if (subparts.Length <= columnTilePrice || subparts[columnTilePrice] == "None")
			{
				createdTic.ticPrice = 0;
			} 
			else 
			{
				createdTic.ticPrice = Convert.ToSingle(subparts[columnTilePrice].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
			}

			if (subparts.Length <= columnTileUnits || subparts[columnTileUnits] == "None")
			{
				createdTic.ticUnits = UnitsManager.GetUnitStringByEnum (Units.sqm);
			}
			else
			{
				createdTic.ticUnits = subparts[columnTileUnits];
			}

			createdTic.ticImageWebUri = subparts[columnTileImageUri];
			createdTic.ticArticle = subparts[columnTileArticle];
			createdTic.ticID = subparts[columnTileId];

			if (subparts.Length <= columnTileCountInBox || subparts[columnTileCountInBox] == "None")
			{
				createdTic.ticCountInBox = 0;
			}
			else
			{
				createdTic.ticCountInBox = Convert.ToInt32(subparts[columnTileCountInBox].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
			}

			if (subparts.Length <= columnTileAreaInBox || subparts[columnTileAreaInBox] == "None")
			{
				createdTic.ticAreaInBox = 0;
			}
			else
			{
				createdTic.ticAreaInBox = Convert.ToSingle(subparts[columnTileAreaInBox].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
			}

			// The local image path is derived and the image loaded before the tile is published;
			// returnedTic gets it too.
			createdTic.ticImageUri = links.parser.GetPathTicImage (createdTic, false);
			yield return StartCoroutine (links.parser.LoadTileImage (createdTic, new Collection(), false, false, false, false));
			returnedTic = createdTic;
			requestedTic_online = returnedTic;
		}
		else 
		{
			print("RequestTileByNameOrID, Error: " + www.error);
		}
	}




	/// <summary>
	/// Builds a tile from saved fields with the default texture and the dummy-texture flag, plus
	/// wall and floor materials for both orientations using that texture. The image path from
	/// GetPathTicImage replaces the saved one.
	/// </summary>
	TileInCollection RestoreTicFromSave_Online (SaveObject.SaveTileInCollection _saveTic)
	{
		var tic = new TileInCollection ();

		tic.ticName = _saveTic.ticName;
		tic.ticType = (TicType) Enum.Parse(typeof(TicType), _saveTic.ticType);
		tic.ticType_russianName = _saveTic.ticType_russianName;
		tic.ticSize = _saveTic.ticSize;
		tic.ticPrice = _saveTic.ticPrice;
		tic.ticUnits = _saveTic.ticUnits;
		tic.ticLightness = _saveTic.ticLightness;
		tic.ticImageUri = _saveTic.ticImageUri_02;
		tic.ticImageWebUri = _saveTic.ticImageUri;
		tic.ticArticle = _saveTic.ticArticle;
		tic.ticID = _saveTic.ticID;
		tic.ticImageUri = links.parser.GetPathTicImage (tic, false);
		tic.ticCollectionIndex = _saveTic.ticCollectionIndex;
		tic.ticBrandName = _saveTic.ticBrandName;
		tic.ticCollectionName = _saveTic.ticCollectionName;
		tic.ticOrientation = (LayoutOrientation) Enum.Parse(typeof(LayoutOrientation), _saveTic.ticOrientation);
		tic.ticIsCreatedByUser = _saveTic.ticIsCreatedByUser;
		tic.pannoSize = _saveTic.pannoSize;
		tic.ChangeReserveCount (_saveTic.reserve);
		tic.ticAllowDefaultReservePercent = false;
		tic.ticIsDummyTexture = true;
		tic.ticTexture_horizontal = links.parser.tileTextureDefault;
		tic.ticTexture_vertical = links.parser.tileTextureDefault;

		tic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_mat);
		tic.ticMaterial_horizontal.name = tic.ticID;
		tic.ticMaterial_horizontal.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_horizontal);
		tic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_mat);
		tic.ticMaterial_vertical.name = tic.ticID;
		tic.ticMaterial_vertical.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_vertical);

		tic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_mat_floor);
		tic.ticMaterial_horizontal_floor.name = tic.ticID + "_floor";
		tic.ticMaterial_horizontal_floor.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_horizontal);
		tic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);
		tic.ticMaterial_vertical_floor.name = tic.ticID + "_floor";
		tic.ticMaterial_vertical_floor.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_vertical);

		tic.ticIsClonedBorderOrDecor = _saveTic.ticIsClonedBorderOrDecor;

		return tic;
	}

	/// <summary>
	/// Works like RestoreTicFromSave_Online, but looks in the zip for an entry named "t/" plus the
	/// tile's ID. A found image replaces the default texture and clears the dummy flag before the
	/// four materials are made.
	/// </summary>
	TileInCollection RestoreTicFromSave (SaveObject.SaveTileInCollection _saveTic, ZipFile _zip)
	{
		var tic = new TileInCollection ();

		tic.ticName = _saveTic.ticName;
		tic.ticType = (TicType) Enum.Parse(typeof(TicType), _saveTic.ticType);
		tic.ticType_russianName = _saveTic.ticType_russianName;
		tic.ticSize = _saveTic.ticSize;
		tic.ticPrice = _saveTic.ticPrice;
		tic.ticUnits = _saveTic.ticUnits;
		tic.ticLightness = _saveTic.ticLightness;
		tic.ticImageUri = _saveTic.ticImageUri_02;
		tic.ticImageWebUri = _saveTic.ticImageUri;
		tic.ticArticle = _saveTic.ticArticle;
		tic.ticID = _saveTic.ticID;
		tic.ticCollectionIndex = _saveTic.ticCollectionIndex;
		tic.ticBrandName = _saveTic.ticBrandName;
		tic.ticCollectionName = _saveTic.ticCollectionName;
		tic.ticOrientation = (LayoutOrientation) Enum.Parse(typeof(LayoutOrientation), _saveTic.ticOrientation);
		tic.ticIsCreatedByUser = _saveTic.ticIsCreatedByUser;
		tic.pannoSize = _saveTic.pannoSize;
		tic.ChangeReserveCount (_saveTic.reserve);
		tic.ticAllowDefaultReservePercent = false;
		tic.ticIsDummyTexture = true;
		tic.ticTexture_horizontal = links.parser.tileTextureDefault;
		tic.ticTexture_vertical = links.parser.tileTextureDefault;

		List<ZipEntry> entriesOfTiles = new List<ZipEntry> (_zip.Entries);
		foreach (ZipEntry entryOfTiles in entriesOfTiles) 
		{
			if (entryOfTiles.FileName == "t/" + tic.ticID) 
			{
				MemoryStream ms_2 = new MemoryStream ();
				entryOfTiles.Extract (ms_2);
				ms_2.Seek (0, SeekOrigin.Begin);

				// The 8x8 size is only a starting point; LoadImage resizes the texture to the
				// PNG's size.
				Texture2D texture = new Texture2D(8, 8, TextureFormat.ARGB32, false);
				texture.LoadImage (ms_2.ToArray ());
				if (links.graphicsSettingsManager.alphaBorderForTiles)
				{
					// With the alpha border setting on, the parser adds an alpha stroke before the
					// orientation split below.
					texture = links.parser.AddAlphaStrokeToTexture (texture);
				}

				// A wider image becomes the horizontal texture, and the vertical one is derived
				// from it. A square or taller image is taken as vertical, so 200x100 is horizontal
				// and 100x100 is vertical.
				if (texture.width > texture.height) 
				{
					tic.ticTexture_horizontal = texture;
					tic.ticTexture_vertical = Tools.GetVerticalTexture (texture);
				}
				else
				{
					tic.ticTexture_vertical = texture;
					tic.ticTexture_horizontal = Tools.GetHorizontalTexture (texture);
				}

				tic.ticIsDummyTexture = false;

				ms_2.Close ();
			}
		}

		// Wall materials are named by ID and floor materials by ID plus "_floor"; each takes the
		// texture of its orientation.
		tic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_mat);
		tic.ticMaterial_horizontal.name = tic.ticID;
		tic.ticMaterial_horizontal.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_horizontal);
		tic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_mat);
		tic.ticMaterial_vertical.name = tic.ticID;
		tic.ticMaterial_vertical.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_vertical);

		tic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_mat_floor);
		tic.ticMaterial_horizontal_floor.name = tic.ticID + "_floor";
		tic.ticMaterial_horizontal_floor.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_horizontal);
		tic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);
		tic.ticMaterial_vertical_floor.name = tic.ticID + "_floor";
		tic.ticMaterial_vertical_floor.SetTexture (Layouter.tileMaterial_mainTexture_name, tic.ticTexture_vertical);

		tic.ticIsClonedBorderOrDecor = _saveTic.ticIsClonedBorderOrDecor;

		return tic;
	}

	/// <summary>
	/// Tries, in order: tiles already resolved in this load (brand, collection, ID, orientation),
	/// then the catalogue collection with that brand and name (ID, orientation), then
	/// tics_restored, and finally a new tile rebuilt from the zip. That last tile is not added to
	/// tics_restored; the caller's _prevTics is what lets later tiles reuse it.
	/// </summary>
	TileInCollection GetTicFromSave (SaveObject.SaveTileInCollection _saveTic, ZipFile _zip, List<TileInCollection> _prevTics)
	{
		foreach (var tic in _prevTics)
		{
			if (tic.ticBrandName == _saveTic.ticBrandName && tic.ticCollectionName == _saveTic.ticCollectionName &&
				tic.ticID == _saveTic.ticID && tic.ticOrientation.ToString () == _saveTic.ticOrientation)
			{
				return tic;
			}
		}

		foreach (var collection in Parser.GetAllCollectionsForBrands (links.parser.brands)) 
		{
			if (collection.brandName == _saveTic.ticBrandName && 
				collection.collectionName == _saveTic.ticCollectionName)
			{
				foreach (var tic in collection.tics) 
				{
					if (tic.ticID == _saveTic.ticID && tic.ticOrientation.ToString () == _saveTic.ticOrientation)
					{
						return tic;
					}
				}
			}
		}

		foreach (var tic in tics_restored)
		{
			if (tic.ticID == _saveTic.ticID && tic.ticOrientation.ToString () == _saveTic.ticOrientation)
			{
				return tic;
			}
		}

		return RestoreTicFromSave (_saveTic, _zip);
	}

    /// <summary>
    /// Changing the sort mode rebuilds displayedSaves at once.
    /// </summary>
    public void SetSavesSortMode(int _value)
    {
        savesSortMode = _value;
        CreateDisplayedSavesList();
    }

    /// <summary>
    /// Builds the cache file for a folder of zips that has none. After two frames, every zip is
    /// opened for its user and time, and the list is written with SaveSavesToList.
    /// </summary>
    public IEnumerator ConvertOldSaves()
    {
        print("ConvertOldSaves");

        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        var oldSaves = new List<SaveEntry>();
        var saveFiles = Tools.GetFilesFromDirectory(savesFolderUri, "*.zip", 1);
        foreach (var saveFile in saveFiles)
        {
            var saveEntry = new SaveEntry(string.Empty, Path.GetFileName(saveFile).Replace(".zip", string.Empty), string.Empty);
            GetSaveEntryInfo(saveEntry);
            oldSaves.Add(saveEntry);
        }
        SaveSavesToList(oldSaves);

        print("ConvertOldSaves Finish");
    }

    /// <summary>
    /// Overwrites the cache with one name_-_time_-_user line per save, each ending in CRLF; an
    /// empty list writes an empty file.
    /// </summary>
    public void SaveSavesToList(List<SaveEntry> _saves)
    {
        string fileText = string.Empty;
        foreach (var save in _saves)
        {
            fileText += save.saveName + "_-_" + save.saveTime + "_-_" + save.userName + "\r\n";
        }
        Tools.WriteAllText(savesListFileUri, fileText);
    }
}
