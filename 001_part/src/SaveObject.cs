/*
 * Converts the live scene objects of a project (items, hollows, tiles, border rows and crosses,
 * pannos) into plain serializable fields. Each nested class has an empty constructor, which
 * XmlSerializer needs to read it back, and most also have one that copies from the live object
 * when saving. A link to another scene object is stored as that object's name, through NameOf and
 * NamesOf. Links between border rows, crosses and their neighbour areas are stored as integer IDs,
 * with -1 for none. Enum values such as tile type or border align are mostly written as their
 * member names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A saved project (XmlSerializer shape): the room, its items and walls, the laid tiles, border
/// rows, crosses and pannos, and the camera. The lists are created here because Saver adds to them;
/// the per-wall arrays stay null so that a load tells older saves apart.
/// </summary>
public class SaveObject
{
	public string prinevelVersion = string.Empty;
	public string saveName = string.Empty;
	public string saveTime = string.Empty;
	public string userName = string.Empty;
	public string selectedBrand = string.Empty;
	public string selectedCollection = string.Empty;

	public RoomMode roomMode;
	public KitchenCreateStep kitchenCreateStep;
	public int standartRoom;
	public bool roomDrawed;
	public float wallsHeight;

	public string[] roomSizes;
	public Vector3[] pointsPosition;
	public Vector4[] itemsSize;
	public bool[] item_allowLayoutForItem;
	public bool[] item_allowLayoutBehindItem;
	public bool[] item_allowLayoutUnderItem;
	public SaveItem[] items;
	public SaveTileInCollection[] pinnedTics;

	public Vector3 cameraPosition;
	public Vector3 cameraAngle;
	public float cameraSizeForDrawRoom;

	public SaveMiniWall[] miniWalls;

	public Vector3[] tilesRoots_position;
	public Vector3[] tilesRoots_angle;
	public Vector3[] tilesRoots_sideBorders_position;
	public Vector3[] tilesRoots_sideBorders_angle;

	public float[] walls_specialHeight;
	public WallThickness[] walls_wallThickness;
	public float[] walls_tilesInterval;
	public Color[] walls_tilesIntervalColor;
	public string[] walls_layoutOrientation;
	public SaveHollow[] walls_hollows;

	public List<SaveTile> tiles;
	public List<SaveBorderRow> borderRows;
	public List<SaveBorderCross> borderCrosses;
	public List<SaveCornerBorderRect> cornerBorderRects;
	public List<SavePanno> pannos;

	// Older saves kept one joint and one orientation for the whole project.
	public float tilesInterval;
	public int tilesIntervalColor;
	public string layoutOrientation = string.Empty;

	/// <summary>
	/// Every list starts empty, so code can add to or loop over a fresh object without a null
	/// check. The arrays, including items, miniWalls and roomSizes, get no default and stay null
	/// until assigned.
	/// </summary>
	public SaveObject ()
	{
		tiles = new List<SaveTile> ();
		borderRows = new List<SaveBorderRow> ();
		borderCrosses = new List<SaveBorderCross> ();
		cornerBorderRects = new List<SaveCornerBorderRect> ();
		pannos = new List<SavePanno> ();
	}

	/// <summary>
	/// A component's name is its GameObject's name. A missing link is saved as the empty string.
	/// Unity's overloaded != also treats a destroyed object as null, so a link to a destroyed
	/// object is saved as empty too.
	/// </summary>
	static string NameOf (Component _component)
	{
		return _component != null ? _component.name : string.Empty;
	}

	/// <summary>
	/// The result keeps the length and order of the input, and a null slot becomes "". A four-slot
	/// array indexed by Side therefore keeps its positions: {null, B, null, null} becomes {"", "B",
	/// "", ""}. _tiles itself must not be null.
	/// </summary>
	static string[] NamesOf (IList<Tile> _tiles)
	{
		string[] names = new string[_tiles.Count];
		for (int i = 0; i < _tiles.Count; i++)
		{
			names [i] = NameOf (_tiles [i]);
		}
		return names;
	}

	/// <summary>
	/// A copy of a tile kind, stored with the tile, border row, cross or panno that uses it.
	/// ticType and ticOrientation are kept as enum names, while ticLightness stays an enum.
	/// </summary>
	public class SaveTileInCollection
	{
		public string ticName = string.Empty;
		public string ticType = string.Empty;
		public string ticType_russianName = string.Empty;
		public string ticUnits = string.Empty;
		public string ticImageUri = string.Empty;
		public string ticImageUri_02 = string.Empty;
		public string ticArticle = string.Empty;
		public string ticID = string.Empty;
		public string ticCollectionIndex = string.Empty;
		public string ticBrandName = string.Empty;
		public string ticCollectionName = string.Empty;
		public string ticOrientation = string.Empty;
		public Vector2 ticSize;
		public float ticPrice;
		public TicLightness ticLightness;
		public bool ticIsCreatedByUser;
		public bool ticIsClonedBorderOrDecor;
		public Vector2 pannoSize;
		public int reserve;

		/// <summary>
		/// Used by XmlSerializer when a save is read.
		/// </summary>
		public SaveTileInCollection ()
		{
		}

		public SaveTileInCollection (TileInCollection _tic)
		{
			ticName = _tic.ticName;
			// ToString gives the member name, so TicType.Floor is written as "Floor". Reading it
			// back means parsing it by name.
			ticType = _tic.ticType.ToString ();
			ticType_russianName = _tic.ticType_russianName;
			ticUnits = _tic.ticUnits;
			// The names cross over here: ticImageUri receives the source's ticImageWebUri, and
			// ticImageUri_02 receives its ticImageUri.
			ticImageUri = _tic.ticImageWebUri;
			ticImageUri_02 = _tic.ticImageUri;
			ticArticle = _tic.ticArticle;
			ticID = _tic.ticID;
			ticCollectionIndex = _tic.ticCollectionIndex;
			ticBrandName = _tic.ticBrandName;
			ticCollectionName = _tic.ticCollectionName;
			ticOrientation = _tic.ticOrientation.ToString ();
			ticSize = _tic.ticSize;
			ticPrice = _tic.ticPrice;
			ticLightness = _tic.ticLightness;
			ticIsCreatedByUser = _tic.ticIsCreatedByUser;
			ticIsClonedBorderOrDecor = _tic.ticIsClonedBorderOrDecor;
			pannoSize = _tic.pannoSize;
			// The source field ticReserveCountTiles is saved under the shorter name reserve.
			reserve = _tic.ticReserveCountTiles;
		}
	}

	public class SaveItem
	{
		public string name = string.Empty;
		public bool isBath;
		public bool isDoor;
		public bool isHorizontalBox;
		public bool isWindow;
		public ItemType itemType;
		public float windowPosition;
		public float windowBottomLevel;
		public float windowWidth;
		public float windowHeight;
		public float doorPosition;
		public float doorWidth;
		public float doorHeight;
		public string alignWall_01 = string.Empty;
		public string alignWall_02 = string.Empty;
		public Vector3[] itemPoints_world;
		public Vector3 item_center;
		public Vector3 itemSize;
		public Vector3 itemSize_half;
		public List<int> miniWalls_withoutTiles;
		public bool allowLayoutForItem;
		public bool allowLayoutBehindItem;
		public bool allowLayoutUnderItem;
		public Vector3 position;
		public Vector3 angle;
		public Vector3 scale;
		public string[] miniWalls;

		/// <summary>
		/// When the object is read back, it starts with an empty list rather than null.
		/// </summary>
		public SaveItem ()
		{
			miniWalls_withoutTiles = new List<int> ();
		}

		public SaveItem (Item _item)
		{
			name = _item.name;
			// When the item has no roomItem_01, the saved type falls back to ItemType.Window.
			itemType = _item.roomItem_01 != null ? _item.roomItem_01.roomItemType : ItemType.Window;
			windowPosition = _item.windowPosition;
			windowBottomLevel = _item.windowBottomLevel;
			windowWidth = _item.windowWidth;
			windowHeight = _item.windowHeight;
			doorPosition = _item.doorPosition;
			doorWidth = _item.doorWidth;
			doorHeight = _item.doorHeight;
			// The two align walls are stored by name, with "" for no wall.
			alignWall_01 = NameOf (_item.alignWall_01);
			alignWall_02 = NameOf (_item.alignWall_02);
			itemPoints_world = _item.itemPoints_world;
			item_center = _item.item_center;
			itemSize = _item.itemSize;
			itemSize_half = _item.itemSize_half;
			// A new list holds a snapshot, so later changes to the item's list don't reach the
			// saved object.
			miniWalls_withoutTiles = new List<int> (_item.miniWalls_withoutTiles);
			allowLayoutForItem = _item.allowLayoutForItem;
			allowLayoutBehindItem = _item.allowLayoutBehindItem;
			allowLayoutUnderItem = _item.allowLayoutUnderItem;
			// Position and angles are world values, but scale is local, as on SaveTile.
			position = _item.transform.position;
			angle = _item.transform.eulerAngles;
			scale = _item.transform.localScale;
			// Mini wall names are kept in the same order as the item's list.
			miniWalls = new string[_item.miniWalls.Count];
			for (int i = 0; i < _item.miniWalls.Count; i++)
			{
				miniWalls [i] = NameOf (_item.miniWalls [i]);
			}
		}
	}

	/// <summary>
	/// Has only the implicit empty constructor, so its fields are set one by one. The
	/// miniWall_item, prevWall and nextWall links are names.
	/// </summary>
	public class SaveMiniWall
	{
		public string name = string.Empty;
		public Vector3 position;
		public Vector3 angle;
		public Vector3 scale;
		public bool isMiniWall;
		public int miniWallIndex;
		public LayoutOrientation layoutOrientation;
		public string miniWall_item = string.Empty;
		public string prevWall = string.Empty;
		public string nextWall = string.Empty;
	}

	public class SaveHollow
	{
		public string wall = string.Empty;
		public float hollowPosition;
		public float width;
		public float height;
		public HollowMode side;

		public SaveHollow ()
		{
		}

		/// <summary>
		/// The hollow's wall is saved by name, with "" when it has none.
		/// </summary>
		public SaveHollow (Hollow _hollow)
		{
			wall = NameOf (_hollow.wall);
			hollowPosition = _hollow.hollowPosition;
			width = _hollow.width;
			height = _hollow.height;
			side = _hollow.side;
		}
	}

	public class SaveTile
	{
		public string wall = string.Empty;
		public string name = string.Empty;
		public string parentBorder = string.Empty;
		public string childOverDecor = string.Empty;
		public string isSideBorderDummy = string.Empty;
		public string borderAlign = string.Empty;
		public string tileType = string.Empty;
		public bool isDummy;
		public SaveTileInCollection tic;
		public Vector3 position;
		public Vector3 angle;
		public Vector3 scale;
		public Vector3 originalPosition;
		public bool isBorderDummy;
		public bool isOneBorder;
		public bool isOneCornerBorder;
		public bool isOverDecor;
		public bool isEstrella;
		public bool croppedByOneBorders;
		public int pannoIndex;
		public float textureAngle;
		public string[] oneBorderTiles;
		public string[] oneCornerBorderTiles;
		public string[] estrellaTiles;

		public SaveTile ()
		{
		}

		/// <summary>
		/// _tile.tic must not be null, because both isDummy and tic read it.
		/// </summary>
		public SaveTile (Tile _tile)
		{
			wall = NameOf (_tile.tileWall);
			name = _tile.name;
			parentBorder = NameOf (_tile.parentBorder);
			childOverDecor = NameOf (_tile.childOverDecor);
			// The side-border enum is saved as its name string, so the default
			// SideBorderDummy.Noside is written as "Noside".
			isSideBorderDummy = _tile.isSideBorderDummy.ToString ();
			borderAlign = _tile.borderAlign.ToString ();
			tileType = _tile.tileType.ToString ();
			// isDummy is taken from the tile kind, not from a field of the tile.
			isDummy = _tile.tic.ticIsDummy;
			tic = new SaveTileInCollection (_tile.tic);
			position = _tile.transform.position;
			angle = _tile.transform.eulerAngles;
			scale = _tile.transform.localScale;
			originalPosition = _tile.originalPosition;
			isBorderDummy = _tile.isBorderDummy;
			isOneBorder = _tile.isOneBorder;
			isOneCornerBorder = _tile.isOneCornerBorder;
			isOverDecor = _tile.isOverDecor;
			isEstrella = _tile.isEstrella;
			croppedByOneBorders = _tile.croppedByOneBorders;
			pannoIndex = _tile.pannoIndex;
			textureAngle = _tile.textureAngle;
			// Each of these arrays keeps its four Side-indexed slots, and an empty slot is saved
			// as "".
			oneBorderTiles = NamesOf (_tile.oneBorderTiles);
			oneCornerBorderTiles = NamesOf (_tile.oneCornerBorderTiles);
			estrellaTiles = NamesOf (_tile.estrellaTiles);
		}
	}

	public class SaveBorderRow
	{
		public string wall = string.Empty;
		public SaveTileInCollection tic;
		public string borderAlign = string.Empty;
		public string tileType = string.Empty;
		public bool isSideBorder;
		public int borderRowID;
		public float borderRowHeightFloor;
		public float borderRow_xMin;
		public float borderRow_xMax;
		public float borderRow_yMin;
		public float borderRow_yMax;
		public float borderRow_width;
		public float borderRow_height;
		public int[] borderCrossesID;
		public string[] tiles;

		public SaveBorderRow ()
		{
		}

		/// <summary>
		/// The row is tied to its crosses through borderCrossesID, and each SaveBorderCross points
		/// back through borderRowID_horizontal and borderRowID_vertical.
		/// </summary>
		public SaveBorderRow (BorderRow _borderRow)
		{
			// A row keeps no wall of its own, so the wall of its first tile is used. A row with no
			// tiles saves "".
			wall = _borderRow.tiles.Count > 0 ? NameOf (_borderRow.tiles [0].tileWall) : string.Empty;
			tic = new SaveTileInCollection (_borderRow.tic);
			borderAlign = _borderRow.borderAlign.ToString ();
			tileType = _borderRow.tileType.ToString ();
			isSideBorder = _borderRow.isSideBorder;
			borderRowID = _borderRow.borderRowID;
			borderRowHeightFloor = _borderRow.borderRowHeightFloor;
			borderRow_xMin = _borderRow.borderRow_xMin;
			borderRow_xMax = _borderRow.borderRow_xMax;
			borderRow_yMin = _borderRow.borderRow_yMin;
			borderRow_yMax = _borderRow.borderRow_yMax;
			borderRow_width = _borderRow.borderRow_width;
			borderRow_height = _borderRow.borderRow_height;
			// The row's list of cross IDs is saved as an array of its current contents.
			borderCrossesID = _borderRow.borderCrossesID.ToArray ();
			tiles = NamesOf (_borderRow.tiles);
		}
	}

	public class SaveAreaOfBorderCross
	{
		public float xMin;
		public float xMax;
		public float yMin;
		public float yMax;
		public bool filled;
		public int prevBorderCrossID = -1;
		public int nextBorderCrossID = -1;

		public SaveAreaOfBorderCross ()
		{
		}

		/// <summary>
		/// A null area still produces an object: zero bounds, not filled, and both neighbour IDs
		/// -1. Each side of a cross therefore always writes an area element.
		/// </summary>
		public SaveAreaOfBorderCross (AreaOfBorderCross _area)
		{
			if (_area == null)
			{
				return;
			}
			xMin = _area.xMin;
			xMax = _area.xMax;
			yMin = _area.yMin;
			yMax = _area.yMax;
			filled = _area.filled;
			prevBorderCrossID = _area.prevBorderCrossID;
			nextBorderCrossID = _area.nextBorderCrossID;
		}
	}

	public class SaveBorderCross
	{
		public string wall = string.Empty;
		public int borderCrossID;
		public Rect innerArea;
		public int borderRowID_horizontal;
		public int borderRowID_vertical;
		public SaveTileInCollection tic_horizontal;
		public SaveTileInCollection tic_vertical;
		public string dummyTile = string.Empty;
		public int leftBorderCrossID;
		public int rightBorderCrossID;
		public int bottomBorderCrossID;
		public int topBorderCrossID;
		public SaveAreaOfBorderCross leftCrossArea;
		public SaveAreaOfBorderCross rightCrossArea;
		public SaveAreaOfBorderCross bottomCrossArea;
		public SaveAreaOfBorderCross topCrossArea;

		public SaveBorderCross ()
		{
		}

		public SaveBorderCross (BorderCross _borderCross)
		{
			// The cross's wall comes from its dummy tile, and is "" when there is no dummy tile.
			wall = _borderCross.dummyTile != null ? NameOf (_borderCross.dummyTile.tileWall) : string.Empty;
			borderCrossID = _borderCross.borderCrossID;
			innerArea = _borderCross.innerArea;
			// A missing row is saved as ID -1, the same marker the area neighbours use.
			borderRowID_horizontal = _borderCross.borderRow_horizontal != null ? _borderCross.borderRow_horizontal.borderRowID : -1;
			borderRowID_vertical = _borderCross.borderRow_vertical != null ? _borderCross.borderRow_vertical.borderRowID : -1;
			// Both tile kinds are copied. The SaveTileInCollection constructor reads their fields,
			// so neither may be null.
			tic_horizontal = new SaveTileInCollection (_borderCross.tic_horizontal);
			tic_vertical = new SaveTileInCollection (_borderCross.tic_vertical);
			dummyTile = NameOf (_borderCross.dummyTile);
			leftBorderCrossID = _borderCross.leftBorderCrossID;
			rightBorderCrossID = _borderCross.rightBorderCrossID;
			bottomBorderCrossID = _borderCross.bottomBorderCrossID;
			topBorderCrossID = _borderCross.topBorderCrossID;
			leftCrossArea = new SaveAreaOfBorderCross (_borderCross.leftCrossArea);
			rightCrossArea = new SaveAreaOfBorderCross (_borderCross.rightCrossArea);
			bottomCrossArea = new SaveAreaOfBorderCross (_borderCross.bottomCrossArea);
			topCrossArea = new SaveAreaOfBorderCross (_borderCross.topCrossArea);
		}
	}

	/// <summary>
	/// Wraps a Rect so each corner border area is its own element in the cornerBorderRects list.
	/// </summary>
	public class SaveCornerBorderRect
	{
		public Rect rect;

		public SaveCornerBorderRect ()
		{
		}

		public SaveCornerBorderRect (Rect _rect)
		{
			rect = _rect;
		}
	}

	public class SavePanno
	{
		public string pannoWall = string.Empty;
		public SaveTileInCollection pannoTic;
		public int pannoCountX;
		public int pannoCountY;
		public string pannoOrientation = string.Empty;
		public Vector2 pannoTileSize;
		public string[] pannoTiles;

		public SavePanno ()
		{
		}

		/// <summary>
		/// The wall, tile kind, counts, orientation and tile size come from the caller. Only the
		/// names of the panno's tiles are read from _panno.
		/// </summary>
		public SavePanno (Panno _panno, string _wall, TileInCollection _tic, int _countX, int _countY, string _orientation, Vector2 _tileSize)
		{
			pannoWall = _wall;
			pannoTic = new SaveTileInCollection (_tic);
			pannoCountX = _countX;
			pannoCountY = _countY;
			pannoOrientation = _orientation;
			pannoTileSize = _tileSize;
			pannoTiles = NamesOf (_panno.pannoTiles);
		}
	}
}
