using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the tiles on the walls, the floor and the mini walls and keeps them.
/// Each wall's tiles are children of its tilesRoot, the origin of the wall's tile grid: the grid's
/// x runs along the face, its y up the face (both turned by tilesRootCurrentAngle), its -z out of
/// the face into the room. A tile's local position is the centre of its cell and its local scale
/// its full size (width, height, tileDepth) in metres. Cropping at the wall's edges, at doors,
/// windows, kitchen sections, items and border rows leaves the transform alone and cuts the
/// tile's mesh down to the visible part (Tile.tileSize, isTileSmall, isTileHidden).
/// usedTics holds, for every tile kind in use, the tiles laid with it; Budgeter counts them.
/// </summary>
public class Layouter : MonoBehaviour
{
	public Links links;

	// Name of the main texture in the tile materials.
	public static string tileMaterial_mainTexture_name = "_MainTex";

	public Material tileMaterial_gloss;
	public Material tileMaterial_gloss_floor;
	public Material tileMaterial_mat;
	public Material tileMaterial_mat_floor;
	public Material tileMaterial_oldGraphic_01;
	public Material tileMaterial_oldGraphic_02;

	// Joint colours of the joints window and their swatches (tileColorIcons[9] is also the
	// swatch of the custom colour).
	public List<Color> tilesIntervalColors = new List<Color>();
	public Texture2D[] tileColorIcons = new Texture2D[0];

	// Metres. A visible part narrower than minTileWidthHeight is not bought.
	public float minTileWidthHeight = 0.01f;
	public float tileDepth = 0.008f;
	// Steps of the joint width and of the grid shift buttons, and the widest joint.
	public float tilesIntervalStep = 0.0005f;
	public float tilesIntervalMax = 0.02f;
	public float moveTilesStep = 0.005f;

	public List<UsedTic> usedTics = new List<UsedTic>();

	// The tile kind dragged from the palette.
	public TileInCollection movedTic;
	public Tile selectedTile;
	public Wall selectedWall;

	// True while an auto layout runs.
	public bool onCreateAutoLayout;
	// True until the first auto layout of the room is done.
	public bool isFirstAutoLayout = true;
	// Reset to the standard layout (true) or to an empty one (false).
	public bool resetLayoutFull = true;
	public bool applyForAllWalls_moveTiles;
	public bool applyForAllWalls_setTilesIntervals;

	// Areas the items cover, per wall, in the face's coordinates (CheckItemsAreas).
	Dictionary<Wall, List<Vector2[]>> itemsAreas = new Dictionary<Wall, List<Vector2[]>>();

	string tilesNamePrefix;
	int tilesCounter;

	static readonly int[] allSides = new int[] { 0, 1, 2, 3 };
	const float positionTolerance = 0.0001f;

	/// <summary>
	/// A wall's tiled face and its tile grid. Face coordinates are metres along (x) and up (y) the
	/// face from its start at the bottom; grid coordinates are the tilesRoot's local x and y.
	/// </summary>
	class FaceGrid
	{
		public Vector3 origin;
		public Vector3 u;
		public Vector3 v;
		public Vector3 n;
		public Vector2 gridOrigin;
		public Vector2 gridX;
		public Vector2 gridY;

		public Vector2 ToFace(Vector3 _point)
		{
			Vector3 d = _point - origin;
			return new Vector2(Vector3.Dot(d, u), Vector3.Dot(d, v));
		}

		public Vector2 FaceToGrid(Vector2 _point)
		{
			Vector2 d = _point - gridOrigin;
			return new Vector2(Vector2.Dot(d, gridX), Vector2.Dot(d, gridY));
		}

		public Vector2 GridToFace(Vector2 _point)
		{
			return gridOrigin + gridX * _point.x + gridY * _point.y;
		}
	}

	#region Auto layout

	/// <summary>
	/// Lays the room anew (walls, floor and mini walls, GetWalls(AllPlusMini)):
	/// CreateFirstLayout and ResetLayoutToStandart lay each wall with the selected collection's
	/// first face tile and the floor with its first floor tile (in the wall's layout orientation;
	/// the placeholder tiles where the collection has none), the grid back at the wall's start;
	/// ChangeTic does the same but keeps each wall's grid where it is; ResetLayoutToNull fills
	/// every wall with placeholder tiles; TurnOrientation turns each wall's layout orientation and
	/// lays it with the other orientation of its tile.
	/// </summary>
	public IEnumerator CreateAutoLayout(LayoutReason _layoutReason)
	{
		onCreateAutoLayout = true;

		CheckItemsAreas();

		List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);

		// The joints and wall windows work on selectedWall: a new room gets its first wall.
		if (selectedWall == null && walls.Count > 0)
		{
			selectedWall = walls[0];
		}

		if (_layoutReason == LayoutReason.ResetLayoutToNull)
		{
			ClearLayoutForWalls(true, walls);
		}
		else if (_layoutReason == LayoutReason.TurnOrientation)
		{
			foreach (Wall wall in walls)
			{
				if (wall == null || !IsWallForLayout(wall))
				{
					continue;
				}

				Tile template = GetZoneTemplate(wall, float.NegativeInfinity, float.PositiveInfinity);
				TileInCollection tic = template != null ? template.tic : GetStandartTic(wall);

				wall.layoutOrientation = wall.layoutOrientation == LayoutOrientation.Horizontal ? LayoutOrientation.Vertical : LayoutOrientation.Horizontal;

				if (tic != null)
				{
					LayWall(wall, GetTicInOrientation(tic, wall.layoutOrientation), false);
				}
			}
		}
		else
		{
			foreach (Wall wall in walls)
			{
				if (wall == null || !IsWallForLayout(wall))
				{
					continue;
				}

				TileInCollection tic = GetStandartTic(wall);

				if (tic == null)
				{
					continue;
				}

				// A tile kind whose picture is not loaded yet is loaded first.
				if (!tic.ticIsDummy && tic.ticTexture_vertical == null && links.parser.selectedCollection != null)
				{
					yield return StartCoroutine(links.parser.LoadTileImage(tic, links.parser.selectedCollection, false, false, false, false));
				}

				if (wall == null)
				{
					continue;
				}

				LayWall(wall, tic, _layoutReason == LayoutReason.ChangeTic);
			}
		}

		ClearNullsInUsedTics();

		isFirstAutoLayout = false;
		onCreateAutoLayout = false;

		links.budgeter.TurnNeedCalculateBudget(true);
	}

	/// <summary>
	/// Lays _wall anew with _tic: the old tiles, border rows and pannos go, rows of _tic fill the
	/// face from the grid's origin (at the face's start unless _keepGrid), and the tiles are cut.
	/// </summary>
	void LayWall(Wall _wall, TileInCollection _tic, bool _keepGrid)
	{
		ClearWallTiles(_wall);

		if (_keepGrid)
		{
			SetTilesRootLimits(_wall);
		}
		else
		{
			SetTilesRootPose(_wall, GetStandartGridOrigin(_wall), 0);
		}

		FaceGrid grid = GetFaceGrid(_wall);
		Rect area = GetRegionsBounds(GetRegionsInGrid(_wall, grid, allSides));

		Vector2 size = GetTicSize(_tic);
		float interval = _wall.tilesInterval;
		float stepX = size.x + interval;
		float stepY = size.y + interval;

		// Columns i cover [i*stepX, i*stepX+width]: the first that reaches into the area, up to the
		// last that starts before its end. For a 3 m face of 0.3 m tiles: 0..9.
		int iStart = Mathf.FloorToInt((area.xMin - size.x) / stepX + positionTolerance) + 1;
		int iEnd = Mathf.CeilToInt(area.xMax / stepX - positionTolerance) - 1;
		int jStart = Mathf.FloorToInt((area.yMin - size.y) / stepY + positionTolerance) + 1;
		int jEnd = Mathf.CeilToInt(area.yMax / stepY - positionTolerance) - 1;

		TileType tileType = _wall.isFloor ? TileType.Floor : TileType.Face_01;

		for (int j = jStart; j <= jEnd; j++)
		{
			for (int i = iStart; i <= iEnd; i++)
			{
				CreateTileInGrid(_wall, _tic, tileType, new Vector2(i * stepX + size.x / 2, j * stepY + size.y / 2), size, 0);
			}
		}

		UpdateCroppingOfTilesForWall(_wall, false, allSides);
	}

	/// <summary>
	/// Where a wall's grid starts by default, in face coordinates: a wall at its start at the
	/// floor; the floor of a standard room at the room's corner its layout starts from
	/// (startFloorLayoutPoint), otherwise at its own corner.
	/// </summary>
	Vector2 GetStandartGridOrigin(Wall _wall)
	{
		RoomCreator roomCreator = links.roomCreator;

		if (_wall.isFloor && !roomCreator.roomDrawed && roomCreator.selectedStandartRoom >= 0 && roomCreator.selectedStandartRoom < roomCreator.standartRooms.Count)
		{
			int pointIndex = roomCreator.standartRooms[roomCreator.selectedStandartRoom].startFloorLayoutPoint;

			if (pointIndex >= 0 && pointIndex < roomCreator.roomPoints.Count && roomCreator.roomPoints[pointIndex] != null)
			{
				Vector3 origin, u, v, n;
				GetFaceFrame(_wall, out origin, out u, out v, out n);
				Vector3 d = roomCreator.roomPoints[pointIndex].transform.position - origin;
				return new Vector2(Vector3.Dot(d, u), Vector3.Dot(d, v));
			}
		}

		return Vector2.zero;
	}

	/// <summary>
	/// The tile kind a wall is laid with by default: the selected collection's first face tile (the
	/// first floor tile for the floor) in the wall's layout orientation, or the placeholder tile.
	/// </summary>
	TileInCollection GetStandartTic(Wall _wall)
	{
		TicType ticType = _wall.isFloor ? TicType.Floor : TicType.Face;
		LayoutOrientation orientation = _wall.layoutOrientation == LayoutOrientation.Horizontal ? LayoutOrientation.Horizontal : LayoutOrientation.Vertical;

		Collection collection = links.parser.selectedCollection;
		TileInCollection result = null;

		if (collection != null)
		{
			foreach (TileInCollection tic in collection.tics)
			{
				if (tic == null || tic.ticIsDummy || tic.ticType != ticType || tic.ticSize.x <= 0 || tic.ticSize.y <= 0)
				{
					continue;
				}

				if (tic.ticOrientation == orientation)
				{
					return tic;
				}

				if (result == null)
				{
					result = tic;
				}
			}
		}

		if (result != null)
		{
			return result;
		}

		return _wall.isFloor ? links.parser.defaultFloorTic : links.parser.defaultFaceTic;
	}

	/// <summary>
	/// The copy of a tile kind in the orientation: from the tile base, else from the selected
	/// collection; the kind itself when it has none.
	/// </summary>
	TileInCollection GetTicInOrientation(TileInCollection _tic, LayoutOrientation _orientation)
	{
		if (_tic == null || _tic.ticOrientation == _orientation)
		{
			return _tic;
		}

		TileInCollection result = links.parser.GetHorizontalVerticalTic(_tic, _orientation, _tic.ticType);
		if (result != null && result.ticOrientation == _orientation)
		{
			return result;
		}

		if (links.parser.selectedCollection != null)
		{
			foreach (TileInCollection tic in links.parser.selectedCollection.tics)
			{
				if (tic != null && tic.ticID == _tic.ticID && tic.ticCollectionIndex == _tic.ticCollectionIndex && tic.ticBrandName == _tic.ticBrandName
					&& tic.ticCollectionName == _tic.ticCollectionName && tic.ticOrientation == _orientation)
				{
					return tic;
				}
			}
		}

		return _tic;
	}

	/// <summary>
	/// Mini walls of items that take no tiles are left empty.
	/// </summary>
	bool IsWallForLayout(Wall _wall)
	{
		if (_wall.isMiniWall && _wall.miniWall_item != null)
		{
			if (!_wall.miniWall_item.allowLayoutForItem || _wall.miniWall_item.miniWalls_withoutTiles.Contains(_wall.miniWallIndex))
			{
				return false;
			}
		}

		return true;
	}

	#endregion

	#region Tiles

	/// <summary>
	/// Makes a tile of _tic on _wall with its centre at the world point _position, turned as the
	/// wall's grid, at the tile kind's size, adds it to the wall's tiles and to usedTics. Side
	/// border tiles go under tilesRoot_sideBorders. With _updateCropping it is cut at once, with
	/// _updateBudget the budget is recounted.
	/// </summary>
	public Tile CreateTile(Wall _wall, TileInCollection _tic, Vector3 _position, TileType _tileType, bool _isSideBorderTile, bool _updateCropping, bool _updateBudget)
	{
		if (tilesNamePrefix == null)
		{
			// Names link tiles in saved projects, so they stay unique across sessions.
			tilesNamePrefix = System.DateTime.Now.Ticks.ToString("x");
		}
		tilesCounter++;

		GameObject tileObject = new GameObject("Tile_" + tilesNamePrefix + "_" + tilesCounter);
		tileObject.AddComponent<MeshFilter>();
		tileObject.AddComponent<MeshRenderer>();
		tileObject.AddComponent<BoxCollider>();
		Tile tile = tileObject.AddComponent<Tile>();

		Transform root = GetTilesRoot(_wall);
		if (_isSideBorderTile && _wall.tilesRoot_sideBorders != null)
		{
			root = _wall.tilesRoot_sideBorders;
		}

		Vector2 size = GetTicSize(_tic);

		tileObject.transform.parent = root;
		tileObject.transform.localRotation = Quaternion.identity;
		tileObject.transform.position = _position;
		tileObject.transform.localScale = new Vector3(size.x, size.y, tileDepth);
		tile.originalPosition = tileObject.transform.localPosition;

		int layer = LayerMask.NameToLayer(_wall.isInvisible ? "InvisibleTile" : "Tile");
		if (layer >= 0)
		{
			tileObject.layer = layer;
		}

		tile.tic = _tic;
		tile.tileWall = _wall;
		tile.tileType = _tileType;
		tile.tileSize = size;

		tile.SetSharedMaterial(GetTileMaterial(_wall, _tic));
		tile.SetVisiblePart(new Rect(-0.5f, -0.5f, 1f, 1f), true);

		_wall.tiles.Add(tile);
		AddTileToUsedTics(tile);

		if (_updateCropping)
		{
			FaceGrid grid = GetFaceGrid(_wall);
			CropTile(tile, grid, GetRegionsInGrid(_wall, grid, allSides), GetCutsInGrid(_wall, grid), GetBorderCuts(_wall));
		}

		if (_updateBudget)
		{
			links.budgeter.TurnNeedCalculateBudget(true);
		}

		return tile;
	}

	/// <summary>
	/// A tile with its centre at _center of the wall's grid, _size metres, on the face.
	/// </summary>
	Tile CreateTileInGrid(Wall _wall, TileInCollection _tic, TileType _tileType, Vector2 _center, Vector2 _size, float _textureAngle)
	{
		Transform root = GetTilesRoot(_wall);
		Tile tile = CreateTile(_wall, _tic, root.TransformPoint(new Vector3(_center.x, _center.y, -tileDepth / 2)), _tileType, false, false, false);
		tile.transform.localScale = new Vector3(_size.x, _size.y, tileDepth);
		tile.tileSize = _size;
		tile.originalPosition = tile.transform.localPosition;

		if (_textureAngle != 0)
		{
			tile.textureAngle = _textureAngle;
			tile.SetVisiblePart(tile.visibleRect, true);
		}

		return tile;
	}

	/// <summary>
	/// Size of a tile kind in metres; a kind without a size is laid as 30 cm squares.
	/// </summary>
	Vector2 GetTicSize(TileInCollection _tic)
	{
		if (_tic == null || _tic.ticSize.x <= 0 || _tic.ticSize.y <= 0)
		{
			return new Vector2(0.3f, 0.3f);
		}

		return _tic.ticSize;
	}

	/// <summary>
	/// The tile kind's material for this wall: decors, borders and other tiles by their own
	/// orientation, face and floor tiles by the wall's layout orientation; the floor variants on
	/// the floor.
	/// </summary>
	Material GetTileMaterial(Wall _wall, TileInCollection _tic)
	{
		Material material = null;

		if (_tic != null)
		{
			bool horizontal;

			if (_tic.ticType == TicType.Decor || _tic.ticType == TicType.Border || _tic.ticType == TicType.Other)
			{
				horizontal = _tic.ticOrientation == LayoutOrientation.Horizontal;
			}
			else
			{
				horizontal = _wall.layoutOrientation == LayoutOrientation.Horizontal;
			}

			if (horizontal)
			{
				material = _wall.isFloor ? _tic.ticMaterial_horizontal_floor : _tic.ticMaterial_horizontal;
			}
			else
			{
				material = _wall.isFloor ? _tic.ticMaterial_vertical_floor : _tic.ticMaterial_vertical;
			}
		}

		if (material == null)
		{
			material = _wall.isFloor ? tileMaterial_mat_floor : tileMaterial_mat;
		}

		return material;
	}

	/// <summary>
	/// Gives a laid tile another kind (and type and size), keeping its place.
	/// </summary>
	void ChangeTileTic(Tile _tile, TileInCollection _tic, TileType _tileType, Vector2 _size, float _textureAngle)
	{
		RemoveTileFromeUsedTics(_tile);
		RemoveTileFromPanno(_tile);

		_tile.tic = _tic;
		_tile.tileType = _tileType;
		_tile.textureAngle = _textureAngle;
		_tile.transform.localScale = new Vector3(_size.x, _size.y, tileDepth);
		_tile.SetSharedMaterial(GetTileMaterial(_tile.tileWall, _tic));
		_tile.SetVisiblePart(_tile.visibleRect, !_tile.isTileHidden);

		AddTileToUsedTics(_tile);
	}

	/// <summary>
	/// Takes a tile out of every list and destroys it, with the over-decor laid on it.
	/// </summary>
	void DestroyTile(Tile _tile)
	{
		if (_tile == null)
		{
			return;
		}

		if (_tile.childOverDecor != null && _tile.childOverDecor != _tile)
		{
			DestroyTile(_tile.childOverDecor);
		}

		if (_tile.tileWall != null)
		{
			_tile.tileWall.tiles.Remove(_tile);

			foreach (Tile tile in _tile.tileWall.tiles)
			{
				if (tile != null && tile.childOverDecor == _tile)
				{
					tile.childOverDecor = null;
				}
			}
		}

		if (_tile.borderRow != null)
		{
			_tile.borderRow.tiles.Remove(_tile);
		}

		RemoveTileFromPanno(_tile);
		RemoveTileFromeUsedTics(_tile);

		if (selectedTile == _tile)
		{
			selectedTile = null;
		}

		Destroy(_tile.gameObject);
	}

	void RemoveTileFromPanno(Tile _tile)
	{
		if (_tile.panno != null)
		{
			_tile.panno.pannoTiles.Remove(_tile);

			if (_tile.panno.pannoTiles.Count == 0 && _tile.tileWall != null)
			{
				_tile.tileWall.pannos.Remove(_tile.panno);
			}
		}

		_tile.panno = null;
		_tile.pannoIndex = -1;
	}

	/// <summary>
	/// A tile of the wall's grid cells: face, floor and decor tiles, not borders, over-decors or
	/// estrellas.
	/// </summary>
	bool IsCellTile(Tile _tile)
	{
		return _tile != null && !_tile.isOverDecor && !_tile.isEstrella && !_tile.isOneBorder && !_tile.isOneCornerBorder
			&& !_tile.isBorderDummy && _tile.borderRow == null && _tile.borderAlign == BorderAlign.None
			&& _tile.tileType != TileType.HorizontalBorder && _tile.tileType != TileType.VerticalBorder;
	}

	#endregion

	#region Used tiles

	/// <summary>
	/// Adds the tile to the line of its tile kind (the same object), making the line if needed.
	/// </summary>
	public void AddTileToUsedTics(Tile _tile)
	{
		if (_tile == null || _tile.tic == null)
		{
			return;
		}

		foreach (UsedTic usedTic in usedTics)
		{
			if (usedTic.tic == _tile.tic)
			{
				if (!usedTic.tiles.Contains(_tile))
				{
					usedTic.tiles.Add(_tile);
				}
				return;
			}
		}

		UsedTic newUsedTic = new UsedTic();
		newUsedTic.tic = _tile.tic;
		newUsedTic.tiles.Add(_tile);
		usedTics.Add(newUsedTic);
	}

	/// <summary>
	/// Takes the tile out of every line; a line left without tiles goes.
	/// </summary>
	public void RemoveTileFromeUsedTics(Tile _tile)
	{
		for (int i = 0; i < usedTics.Count; i++)
		{
			UsedTic usedTic = usedTics[i];

			while (usedTic.tiles.Remove(_tile))
			{
			}

			if (usedTic.tiles.Count == 0)
			{
				usedTics.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Drops destroyed tiles from the lines, and lines left without tiles.
	/// </summary>
	public void ClearNullsInUsedTics()
	{
		for (int i = 0; i < usedTics.Count; i++)
		{
			UsedTic usedTic = usedTics[i];

			for (int j = 0; j < usedTic.tiles.Count; j++)
			{
				if (usedTic.tiles[j] == null)
				{
					usedTic.tiles.RemoveAt(j);
					j--;
				}
			}

			if (usedTic.tic == null || usedTic.tiles.Count == 0)
			{
				usedTics.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Drops destroyed tiles from every wall, border row and panno.
	/// </summary>
	public void ClearNullsTilesInWalls()
	{
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			if (wall != null)
			{
				ClearNullsTilesInWall(wall);
			}
		}
	}

	void ClearNullsTilesInWall(Wall _wall)
	{
		RemoveNulls(_wall.tiles);

		foreach (BorderRow borderRow in _wall.borderRows)
		{
			RemoveNulls(borderRow.tiles);
		}

		for (int i = 0; i < _wall.pannos.Count; i++)
		{
			RemoveNulls(_wall.pannos[i].pannoTiles);

			if (_wall.pannos[i].pannoTiles.Count == 0)
			{
				_wall.pannos.RemoveAt(i);
				i--;
			}
		}
	}

	void RemoveNulls(List<Tile> _tiles)
	{
		for (int i = 0; i < _tiles.Count; i++)
		{
			if (_tiles[i] == null)
			{
				_tiles.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Removes every tile, border row, border cross and panno of the walls; with
	/// _fillByDummyTiles the walls are then laid with the placeholder tiles, the grid back at the
	/// wall's start.
	/// </summary>
	public void ClearLayoutForWalls(bool _fillByDummyTiles, List<Wall> _walls)
	{
		if (selectedWall == null && _walls.Count > 0)
		{
			selectedWall = _walls[0];
		}

		foreach (Wall wall in _walls)
		{
			if (wall == null)
			{
				continue;
			}

			if (_fillByDummyTiles && IsWallForLayout(wall))
			{
				TileInCollection dummyTic = wall.isFloor ? links.parser.defaultFloorTic : links.parser.defaultFaceTic;

				if (dummyTic != null)
				{
					LayWall(wall, dummyTic, false);
					continue;
				}
			}

			ClearWallTiles(wall);
		}

		ClearNullsInUsedTics();
		links.budgeter.TurnNeedCalculateBudget(true);
	}

	void ClearWallTiles(Wall _wall)
	{
		foreach (Tile tile in _wall.tiles.ToArray())
		{
			if (tile != null)
			{
				RemoveTileFromeUsedTics(tile);

				if (selectedTile == tile)
				{
					selectedTile = null;
				}

				Destroy(tile.gameObject);
			}
		}

		_wall.tiles.Clear();
		_wall.borderRows.Clear();
		_wall.borderCrosses.Clear();
		_wall.pannos.Clear();
		_wall.cornerBorderRects.Clear();
	}

	/// <summary>
	/// Every tile kind in a vertical and a horizontal copy with the same ID: the given tile is kept
	/// as the copy of its own orientation (None counts as vertical), the other copy has width and
	/// height swapped. A pair already in the list is not made again.
	/// </summary>
	public List<TileInCollection> GetTicsInAllOrientations(List<TileInCollection> _tics)
	{
		List<TileInCollection> result = new List<TileInCollection>();

		foreach (TileInCollection tic in _tics)
		{
			if (tic == null || result.Contains(tic))
			{
				continue;
			}

			if (tic.ticOrientation == LayoutOrientation.None)
			{
				tic.ticOrientation = LayoutOrientation.Vertical;
			}

			LayoutOrientation otherOrientation = tic.ticOrientation == LayoutOrientation.Horizontal ? LayoutOrientation.Vertical : LayoutOrientation.Horizontal;

			TileInCollection other = null;
			foreach (TileInCollection candidate in _tics)
			{
				if (candidate != null && candidate != tic && candidate.ticID == tic.ticID && candidate.ticCollectionIndex == tic.ticCollectionIndex
					&& candidate.ticBrandName == tic.ticBrandName && candidate.ticCollectionName == tic.ticCollectionName && candidate.ticOrientation == otherOrientation)
				{
					other = candidate;
					break;
				}
			}

			if (other == null)
			{
				other = tic.Clone();
				other.ticOrientation = otherOrientation;
				other.ticSize = new Vector2(tic.ticSize.y, tic.ticSize.x);
			}

			if (tic.ticOrientation == LayoutOrientation.Vertical)
			{
				result.Add(tic);
				result.Add(other);
			}
			else
			{
				result.Add(other);
				result.Add(tic);
			}
		}

		return result;
	}

	/// <summary>
	/// After the tile base changed: every laid tile takes the base's current copy of its kind
	/// (same brand, collection, ID and orientation), cell tiles take the tile type their kind
	/// implies, and the lines are ordered face, decor, border, floor, others.
	/// </summary>
	public void SortTileTypes()
	{
		List<Collection> collections = Parser.GetAllCollectionsForBrands(links.parser.brands);

		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			if (wall == null)
			{
				continue;
			}

			ClearNullsTilesInWall(wall);

			foreach (Tile tile in wall.tiles)
			{
				if (tile.tic == null || tile.tic.ticIsDummy)
				{
					continue;
				}

				Collection collection = links.parser.GetCollectionByNameAndBrand(tile.tic.ticCollectionName, tile.tic.ticBrandName, collections);
				TileInCollection currentTic = null;

				if (collection != null)
				{
					foreach (TileInCollection tic in collection.tics)
					{
						if (tic.ticID == tile.tic.ticID && tic.ticOrientation == tile.tic.ticOrientation)
						{
							currentTic = tic;
							break;
						}
					}
				}

				if (currentTic != null && currentTic != tile.tic)
				{
					if (currentTic.ticTexture_vertical == null && tile.tic.ticTexture_vertical != null)
					{
						currentTic.ticTexture_vertical = tile.tic.ticTexture_vertical;
						currentTic.ticTexture_horizontal = tile.tic.ticTexture_horizontal;
						currentTic.ticMaterial_vertical = tile.tic.ticMaterial_vertical;
						currentTic.ticMaterial_horizontal = tile.tic.ticMaterial_horizontal;
						currentTic.ticMaterial_vertical_floor = tile.tic.ticMaterial_vertical_floor;
						currentTic.ticMaterial_horizontal_floor = tile.tic.ticMaterial_horizontal_floor;
					}

					RemoveTileFromeUsedTics(tile);
					tile.tic = currentTic;
					AddTileToUsedTics(tile);
				}

				if (IsCellTile(tile) && tile.pannoIndex == -1)
				{
					if (tile.tic.ticType == TicType.Decor)
					{
						tile.tileType = TileType.Decor;
					}
					else if (wall.isFloor)
					{
						tile.tileType = TileType.Floor;
					}
					else if (tile.tileType != TileType.Face_01 && tile.tileType != TileType.Face_02)
					{
						tile.tileType = TileType.Face_01;
					}
				}
			}
		}

		ClearNullsInUsedTics();

		TicType[] order = new TicType[] { TicType.Face, TicType.Decor, TicType.Border, TicType.Floor, TicType.DummyBorder, TicType.Other };
		List<UsedTic> sorted = new List<UsedTic>();
		foreach (TicType ticType in order)
		{
			foreach (UsedTic usedTic in usedTics)
			{
				if (usedTic.tic.ticType == ticType)
				{
					sorted.Add(usedTic);
				}
			}
		}
		usedTics = sorted;

		links.budgeter.TurnNeedCalculateBudget(true);
	}

	#endregion

	#region Grid

	Transform GetTilesRoot(Wall _wall)
	{
		if (_wall.tilesRoot == null)
		{
			GameObject rootObject = new GameObject("TilesRoot_" + _wall.name);
			rootObject.transform.parent = _wall.transform.parent;
			_wall.tilesRoot = rootObject.transform;
			SetTilesRootPose(_wall, Vector2.zero, 0);
		}

		return _wall.tilesRoot;
	}

	void GetFaceFrame(Wall _wall, out Vector3 _origin, out Vector3 _u, out Vector3 _v, out Vector3 _n)
	{
		Transform wall_tr = _wall.wall_tr != null ? _wall.wall_tr : _wall.transform;
		_origin = wall_tr.position;
		_u = wall_tr.forward;
		_v = wall_tr.up;
		_n = wall_tr.right;
	}

	FaceGrid GetFaceGrid(Wall _wall)
	{
		FaceGrid grid = new FaceGrid();
		GetFaceFrame(_wall, out grid.origin, out grid.u, out grid.v, out grid.n);

		Transform root = GetTilesRoot(_wall);
		grid.gridOrigin = grid.ToFace(root.position);
		grid.gridX = new Vector2(Vector3.Dot(root.right, grid.u), Vector3.Dot(root.right, grid.v));
		grid.gridY = new Vector2(Vector3.Dot(root.up, grid.u), Vector3.Dot(root.up, grid.v));

		// A root not yet turned into the face (as the wall makes it) is put on the face first.
		if (grid.gridX.sqrMagnitude < 0.5f || grid.gridY.sqrMagnitude < 0.5f)
		{
			SetTilesRootPose(_wall, grid.gridOrigin, 0);
			grid.gridX = new Vector2(Vector3.Dot(root.right, grid.u), Vector3.Dot(root.right, grid.v));
			grid.gridY = new Vector2(Vector3.Dot(root.up, grid.u), Vector3.Dot(root.up, grid.v));
		}

		grid.gridX = grid.gridX.normalized;
		grid.gridY = grid.gridY.normalized;

		return grid;
	}

	/// <summary>
	/// Puts the grid's origin _offset metres along and up the face from its start, its x turned
	/// _angle degrees from the face's direction (counter-clockwise as seen from the room).
	/// </summary>
	void SetTilesRootPose(Wall _wall, Vector2 _offset, float _angle)
	{
		Vector3 origin, u, v, n;
		GetFaceFrame(_wall, out origin, out u, out v, out n);

		Transform root = GetTilesRoot(_wall);
		float radians = _angle * Mathf.Deg2Rad;
		Vector3 up = -u * Mathf.Sin(radians) + v * Mathf.Cos(radians);

		root.position = origin + u * _offset.x + v * _offset.y;
		root.rotation = Quaternion.LookRotation(-n, up);

		_wall.tilesRootCurrentAngle = Mathf.Repeat(_angle, 360f);
	}

	/// <summary>
	/// Keeps the wall's grid on its face: the origin back in the face's plane and no farther from
	/// the face than the face's own size, the grid turned only about the face's normal, and
	/// tilesRootCurrentAngle read back from it. The tiles move with the grid.
	/// </summary>
	public void SetTilesRootLimits(Wall _wall)
	{
		if (_wall == null)
		{
			return;
		}

		FaceGrid grid = GetFaceGrid(_wall);

		float angle = Mathf.Atan2(grid.gridX.y, grid.gridX.x) * Mathf.Rad2Deg;
		if (float.IsNaN(angle))
		{
			angle = 0;
		}

		Rect face = GetRegionsBounds(GetRegionsInFace(_wall, allSides));
		Vector2 offset = grid.gridOrigin;
		offset.x = Mathf.Clamp(offset.x, face.xMin - face.width, face.xMax + face.width);
		offset.y = Mathf.Clamp(offset.y, face.yMin - face.height, face.yMax + face.height);

		SetTilesRootPose(_wall, offset, Mathf.Round(angle * 1000f) / 1000f);
	}

	/// <summary>
	/// The parts of the face tiles may cover, as polygons in face coordinates: the wall from its
	/// start to its length and from the floor to its height, with the raised kitchen sections on
	/// top; the room outline for the floor. A side (Side: left, up, right, down) left out of
	/// _sides does not cut the tiles.
	/// </summary>
	List<Vector2[]> GetRegionsInFace(Wall _wall, int[] _sides)
	{
		List<Vector2[]> regions = new List<Vector2[]>();

		if (_wall.isFloor && links.roomCreator.roomPoints.Count >= 3)
		{
			Vector3 origin, u, v, n;
			GetFaceFrame(_wall, out origin, out u, out v, out n);

			Vector2[] polygon = new Vector2[links.roomCreator.roomPoints.Count];
			for (int i = 0; i < polygon.Length; i++)
			{
				Vector3 d = links.roomCreator.roomPoints[i].transform.position - origin;
				polygon[i] = new Vector2(Vector3.Dot(d, u), Vector3.Dot(d, v));
			}
			regions.Add(polygon);

			return regions;
		}

		float length = _wall.GetWallLength_full();
		float height = _wall.GetWallHeight_base();
		float far = 1000f;

		float xMin = HasSide(_sides, Side.Left) ? 0 : -far;
		float xMax = HasSide(_sides, Side.Right) ? length : length + far;
		float yMin = HasSide(_sides, Side.Down) ? 0 : -far;
		float yMax = HasSide(_sides, Side.Up) ? height : height + far;
		regions.Add(GetRectPolygon(xMin, yMin, xMax, yMax));

		if (!_wall.isFloor)
		{
			foreach (Hollow hollow in _wall.hollows)
			{
				if (hollow != null && hollow.side == HollowMode.Out)
				{
					regions.Add(GetRectPolygon(hollow.hollowPosition, height, hollow.hollowPosition + hollow.width, height + hollow.height));
				}
			}
		}

		return regions;
	}

	List<Vector2[]> GetRegionsInGrid(Wall _wall, FaceGrid _grid, int[] _sides)
	{
		List<Vector2[]> regions = GetRegionsInFace(_wall, _sides);

		foreach (Vector2[] polygon in regions)
		{
			for (int i = 0; i < polygon.Length; i++)
			{
				polygon[i] = _grid.FaceToGrid(polygon[i]);
			}
		}

		return regions;
	}

	/// <summary>
	/// The openings of the face in grid coordinates: doors, windows, cut kitchen sections and the
	/// areas of the items standing against it.
	/// </summary>
	List<Vector2[]> GetCutsInGrid(Wall _wall, FaceGrid _grid)
	{
		List<Vector2[]> cuts = new List<Vector2[]>();

		foreach (Item door in _wall.doors)
		{
			if (door != null)
			{
				cuts.Add(GetRectPolygon(door.doorPosition, 0, door.doorPosition + door.doorWidth, door.doorHeight));
			}
		}

		foreach (Item window in _wall.windows)
		{
			if (window != null)
			{
				cuts.Add(GetRectPolygon(window.windowPosition, window.windowBottomLevel, window.windowPosition + window.windowWidth, window.windowBottomLevel + window.windowHeight));
			}
		}

		if (!_wall.isFloor)
		{
			float height = _wall.GetWallHeight_base();

			foreach (Hollow hollow in _wall.hollows)
			{
				if (hollow != null && hollow.side == HollowMode.In)
				{
					cuts.Add(GetRectPolygon(hollow.hollowPosition, height - hollow.height, hollow.hollowPosition + hollow.width, height + 1000f));
				}
			}
		}

		List<Vector2[]> areas;
		if (itemsAreas.TryGetValue(_wall, out areas))
		{
			foreach (Vector2[] area in areas)
			{
				cuts.Add((Vector2[])area.Clone());
			}
		}

		foreach (Vector2[] cut in cuts)
		{
			for (int i = 0; i < cut.Length; i++)
			{
				cut[i] = _grid.FaceToGrid(cut[i]);
			}
		}

		return cuts;
	}

	/// <summary>
	/// The border rows of the wall as rectangles in grid coordinates: the cell tiles are cut by them.
	/// </summary>
	List<Vector2[]> GetBorderCuts(Wall _wall)
	{
		List<Vector2[]> cuts = new List<Vector2[]>();

		foreach (BorderRow borderRow in _wall.borderRows)
		{
			if (borderRow != null)
			{
				cuts.Add(GetRectPolygon(borderRow.borderRow_xMin, borderRow.borderRow_yMin, borderRow.borderRow_xMax, borderRow.borderRow_yMax));
			}
		}

		return cuts;
	}

	static bool HasSide(int[] _sides, Side _side)
	{
		if (_sides == null)
		{
			return true;
		}

		return System.Array.IndexOf(_sides, (int)_side) != -1;
	}

	static Vector2[] GetRectPolygon(float _xMin, float _yMin, float _xMax, float _yMax)
	{
		return new Vector2[] { new Vector2(_xMin, _yMin), new Vector2(_xMax, _yMin), new Vector2(_xMax, _yMax), new Vector2(_xMin, _yMax) };
	}

	static Rect GetRegionsBounds(List<Vector2[]> _regions)
	{
		float xMin = float.PositiveInfinity;
		float yMin = float.PositiveInfinity;
		float xMax = float.NegativeInfinity;
		float yMax = float.NegativeInfinity;

		foreach (Vector2[] polygon in _regions)
		{
			foreach (Vector2 point in polygon)
			{
				xMin = Mathf.Min(xMin, point.x);
				yMin = Mathf.Min(yMin, point.y);
				xMax = Mathf.Max(xMax, point.x);
				yMax = Mathf.Max(yMax, point.y);
			}
		}

		if (xMin > xMax || yMin > yMax)
		{
			return new Rect(0, 0, 0, 0);
		}

		return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
	}

	#endregion

	#region Cropping

	/// <summary>
	/// Cuts every tile of the wall at the wall's edges (those listed in _sides: 0 left, 1 up,
	/// 2 right, 3 down), at its doors, windows, kitchen sections and items, and the cell tiles at
	/// its border rows: tileSize becomes the visible size, isTileHidden marks tiles covered or off
	/// the face, isTileSmall visible slivers narrower than minTileWidthHeight. With _updateBudget
	/// the budget is recounted.
	/// </summary>
	public void UpdateCroppingOfTilesForWall(Wall _wall, bool _updateBudget, int[] _sides)
	{
		if (_wall == null)
		{
			return;
		}

		ClearNullsTilesInWall(_wall);

		FaceGrid grid = GetFaceGrid(_wall);
		List<Vector2[]> regions = GetRegionsInGrid(_wall, grid, _sides);
		List<Vector2[]> cuts = GetCutsInGrid(_wall, grid);
		List<Vector2[]> borderCuts = GetBorderCuts(_wall);

		foreach (Tile tile in _wall.tiles)
		{
			CropTile(tile, grid, regions, cuts, borderCuts);
		}

		if (_updateBudget)
		{
			links.budgeter.TurnNeedCalculateBudget(true);
		}
	}

	void CropTile(Tile _tile, FaceGrid _grid, List<Vector2[]> _regions, List<Vector2[]> _cuts, List<Vector2[]> _borderCuts)
	{
		Transform tile_tr = _tile.transform;
		Vector3 scale = tile_tr.lossyScale;
		float width = Mathf.Abs(scale.x);
		float height = Mathf.Abs(scale.y);

		if (width <= 0 || height <= 0)
		{
			_tile.tileSize = Vector2.zero;
			_tile.isTileHidden = true;
			_tile.isTileSmall = false;
			_tile.SetVisiblePart(new Rect(-0.5f, -0.5f, 1f, 1f), false);
			return;
		}

		// The tile's centre and axes in grid coordinates (a tile may be turned in its grid).
		Vector2 center = _grid.FaceToGrid(_grid.ToFace(tile_tr.position));
		Vector2 axisX = (_grid.FaceToGrid(_grid.ToFace(tile_tr.position + tile_tr.right)) - center).normalized;
		Vector2 axisY = (_grid.FaceToGrid(_grid.ToFace(tile_tr.position + tile_tr.up)) - center).normalized;

		float xMin = float.PositiveInfinity;
		float yMin = float.PositiveInfinity;
		float xMax = float.NegativeInfinity;
		float yMax = float.NegativeInfinity;

		foreach (Vector2[] region in _regions)
		{
			List<Vector2> polygon = ToTileLocal(region, center, axisX, axisY, width, height);
			polygon = ClipPolygon(polygon, 0, -0.5f, true);
			polygon = ClipPolygon(polygon, 0, 0.5f, false);
			polygon = ClipPolygon(polygon, 1, -0.5f, true);
			polygon = ClipPolygon(polygon, 1, 0.5f, false);

			if (polygon.Count < 3 || Mathf.Abs(GetPolygonArea(polygon)) < 0.000001f)
			{
				continue;
			}

			foreach (Vector2 point in polygon)
			{
				xMin = Mathf.Min(xMin, point.x);
				yMin = Mathf.Min(yMin, point.y);
				xMax = Mathf.Max(xMax, point.x);
				yMax = Mathf.Max(yMax, point.y);
			}
		}

		bool hidden = xMin > xMax || yMin > yMax;

		if (!hidden)
		{
			xMin = SnapToEdge(xMin);
			yMin = SnapToEdge(yMin);
			xMax = SnapToEdge(xMax);
			yMax = SnapToEdge(yMax);

			List<Vector2[]> cuts = new List<Vector2[]>(_cuts);
			if (IsCellTile(_tile))
			{
				cuts.AddRange(_borderCuts);
			}

			// Two passes, so a cut that only reaches the tile after another one has cut it applies.
			for (int pass = 0; pass < 2 && !hidden; pass++)
			{
				foreach (Vector2[] cut in cuts)
				{
					ApplyCut(ToTileLocal(cut, center, axisX, axisY, width, height), ref xMin, ref yMin, ref xMax, ref yMax, ref hidden);

					if (hidden)
					{
						break;
					}
				}
			}
		}

		_tile.isTileHidden = hidden;

		if (hidden)
		{
			_tile.tileSize = Vector2.zero;
			_tile.isTileSmall = false;
			_tile.SetVisiblePart(new Rect(-0.5f, -0.5f, 1f, 1f), false);
			return;
		}

		_tile.tileSize = new Vector2((xMax - xMin) * width, (yMax - yMin) * height);
		_tile.isTileSmall = _tile.tileSize.x < minTileWidthHeight || _tile.tileSize.y < minTileWidthHeight;
		_tile.SetVisiblePart(Rect.MinMaxRect(xMin, yMin, xMax, yMax), true);
	}

	static float SnapToEdge(float _value)
	{
		if (Mathf.Abs(_value - 0.5f) < positionTolerance)
		{
			return 0.5f;
		}

		if (Mathf.Abs(_value + 0.5f) < positionTolerance)
		{
			return -0.5f;
		}

		return Mathf.Clamp(_value, -0.5f, 0.5f);
	}

	/// <summary>
	/// Points of the grid in the tile's local unit square (-0.5..0.5 across the full tile).
	/// </summary>
	static List<Vector2> ToTileLocal(Vector2[] _points, Vector2 _center, Vector2 _axisX, Vector2 _axisY, float _width, float _height)
	{
		List<Vector2> result = new List<Vector2>(_points.Length);

		foreach (Vector2 point in _points)
		{
			Vector2 d = point - _center;
			result.Add(new Vector2(Vector2.Dot(d, _axisX) / _width, Vector2.Dot(d, _axisY) / _height));
		}

		return result;
	}

	/// <summary>
	/// One step of clipping a polygon to a box: keeps the part with coordinate _axis (0 x, 1 y)
	/// above (_keepGreater) or below _bound.
	/// </summary>
	static List<Vector2> ClipPolygon(List<Vector2> _polygon, int _axis, float _bound, bool _keepGreater)
	{
		List<Vector2> result = new List<Vector2>();

		for (int i = 0; i < _polygon.Count; i++)
		{
			Vector2 a = _polygon[i];
			Vector2 b = _polygon[(i + 1) % _polygon.Count];
			float da = (_axis == 0 ? a.x : a.y) - _bound;
			float db = (_axis == 0 ? b.x : b.y) - _bound;

			if (!_keepGreater)
			{
				da = -da;
				db = -db;
			}

			if (da >= 0)
			{
				result.Add(a);
			}

			if ((da >= 0 && db < 0) || (da < 0 && db >= 0))
			{
				result.Add(a + (b - a) * (da / (da - db)));
			}
		}

		return result;
	}

	static float GetPolygonArea(List<Vector2> _polygon)
	{
		float area = 0;

		for (int i = 0; i < _polygon.Count; i++)
		{
			Vector2 a = _polygon[i];
			Vector2 b = _polygon[(i + 1) % _polygon.Count];
			area += a.x * b.y - b.x * a.y;
		}

		return area / 2;
	}

	/// <summary>
	/// Cuts the visible part [_xMin.._xMax] x [_yMin.._yMax] (tile local) by an opening: an
	/// opening covering it hides the tile; one across the whole visible height (or width) that
	/// covers an end of it shortens it. An opening turned against the tile only hides it when it
	/// covers it.
	/// </summary>
	static void ApplyCut(List<Vector2> _cut, ref float _xMin, ref float _yMin, ref float _xMax, ref float _yMax, ref bool _hidden)
	{
		const float e = 0.0001f;

		bool aligned = true;
		for (int i = 0; i < _cut.Count; i++)
		{
			Vector2 d = _cut[(i + 1) % _cut.Count] - _cut[i];
			if (Mathf.Abs(d.x) > e && Mathf.Abs(d.y) > e)
			{
				aligned = false;
				break;
			}
		}

		if (!aligned)
		{
			Vector2[] corners = new Vector2[] { new Vector2(_xMin, _yMin), new Vector2(_xMax, _yMin), new Vector2(_xMax, _yMax), new Vector2(_xMin, _yMax) };
			foreach (Vector2 corner in corners)
			{
				if (!IsInsideConvex(_cut, corner))
				{
					return;
				}
			}
			_hidden = true;
			return;
		}

		float cxMin = float.PositiveInfinity;
		float cyMin = float.PositiveInfinity;
		float cxMax = float.NegativeInfinity;
		float cyMax = float.NegativeInfinity;
		foreach (Vector2 point in _cut)
		{
			cxMin = Mathf.Min(cxMin, point.x);
			cyMin = Mathf.Min(cyMin, point.y);
			cxMax = Mathf.Max(cxMax, point.x);
			cyMax = Mathf.Max(cyMax, point.y);
		}

		bool acrossHeight = cyMin <= _yMin + e && cyMax >= _yMax - e;
		bool acrossWidth = cxMin <= _xMin + e && cxMax >= _xMax - e;

		if (acrossHeight && acrossWidth)
		{
			_hidden = true;
		}
		else if (acrossHeight && cxMax > _xMin + e && cxMin < _xMax - e)
		{
			if (cxMin <= _xMin + e)
			{
				_xMin = cxMax;
			}
			else if (cxMax >= _xMax - e)
			{
				_xMax = cxMin;
			}
		}
		else if (acrossWidth && cyMax > _yMin + e && cyMin < _yMax - e)
		{
			if (cyMin <= _yMin + e)
			{
				_yMin = cyMax;
			}
			else if (cyMax >= _yMax - e)
			{
				_yMax = cyMin;
			}
		}
	}

	static bool IsInsideConvex(List<Vector2> _polygon, Vector2 _point)
	{
		float sign = 0;

		for (int i = 0; i < _polygon.Count; i++)
		{
			Vector2 a = _polygon[i];
			Vector2 b = _polygon[(i + 1) % _polygon.Count];
			float cross = (b.x - a.x) * (_point.y - a.y) - (b.y - a.y) * (_point.x - a.x);

			if (Mathf.Abs(cross) < 0.0000001f)
			{
				continue;
			}

			if (sign == 0)
			{
				sign = Mathf.Sign(cross);
			}
			else if (Mathf.Sign(cross) != sign)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Finds, for every item standing in the room, the areas it covers: on the floor its
	/// footprint (unless tiles may be laid under it, or it hangs above the floor), on the walls it
	/// stands against the part behind it from its bottom to its top (unless tiles may be laid
	/// behind it). The cropping hides the tiles there.
	/// </summary>
	public void CheckItemsAreas()
	{
		itemsAreas.Clear();

		Wall floor = links.roomCreator.floor;
		List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);

		foreach (Item item in links.roomCreator.items)
		{
			if (item == null || item.roomItem_01 == null)
			{
				continue;
			}

			if (item.roomItem_01.roomItemType == ItemType.Window || item.roomItem_01.roomItemType == ItemType.Door)
			{
				continue;
			}

			// Height of the item's bottom above the floor (a hung item leaves the floor under it).
			float bottom = item.roomItem_01.roomItemSize.w;

			if (!item.allowLayoutUnderItem && floor != null && bottom < 0.01f)
			{
				Vector3 origin, u, v, n;
				GetFaceFrame(floor, out origin, out u, out v, out n);

				Vector2[] footprint = new Vector2[item.itemPoints_world.Length];
				for (int i = 0; i < footprint.Length; i++)
				{
					Vector3 d = item.itemPoints_world[i] - origin;
					footprint[i] = new Vector2(Vector3.Dot(d, u), Vector3.Dot(d, v));
				}
				AddItemArea(floor, footprint);
			}

			if (!item.allowLayoutBehindItem)
			{
				foreach (Wall wall in walls)
				{
					if (wall == null || (wall != item.alignWall_01 && wall != item.alignWall_02))
					{
						continue;
					}

					Vector3 origin, u, v, n;
					GetFaceFrame(wall, out origin, out u, out v, out n);

					// The footprint's corners next to the face give the covered stretch.
					float alongMin = float.PositiveInfinity;
					float alongMax = float.NegativeInfinity;
					foreach (Vector3 point in item.itemPoints_world)
					{
						Vector3 d = point - origin;
						if (Vector3.Dot(d, n) > 0.05f)
						{
							continue;
						}
						alongMin = Mathf.Min(alongMin, Vector3.Dot(d, u));
						alongMax = Mathf.Max(alongMax, Vector3.Dot(d, u));
					}

					if (alongMin < alongMax)
					{
						AddItemArea(wall, GetRectPolygon(alongMin, bottom, alongMax, bottom + item.itemSize.y));
					}
				}
			}
		}
	}

	void AddItemArea(Wall _wall, Vector2[] _area)
	{
		List<Vector2[]> areas;
		if (!itemsAreas.TryGetValue(_wall, out areas))
		{
			areas = new List<Vector2[]>();
			itemsAreas.Add(_wall, areas);
		}
		areas.Add(_area);
	}

	#endregion

	#region Refill

	/// <summary>
	/// Keeps the wall's face covered after its grid or rows moved: rows of the lowest zone are
	/// added below and rows of the highest zone above as needed, every row (and border row) is
	/// continued to both ends of the face, and rows and tiles that left the face go. Zones are the
	/// parts of the face between horizontal border rows; new tiles take the zone's main tile kind.
	/// </summary>
	void RefillWall(Wall _wall)
	{
		ClearNullsTilesInWall(_wall);

		FaceGrid grid = GetFaceGrid(_wall);
		Rect area = GetRegionsBounds(GetRegionsInGrid(_wall, grid, allSides));

		List<BorderRow> horizontalRows = new List<BorderRow>();
		foreach (BorderRow borderRow in _wall.borderRows)
		{
			if (borderRow.tileType == TileType.HorizontalBorder)
			{
				horizontalRows.Add(borderRow);
			}
		}
		horizontalRows.Sort(delegate (BorderRow _a, BorderRow _b) { return _a.borderRow_yMin.CompareTo(_b.borderRow_yMin); });

		for (int k = 0; k <= horizontalRows.Count; k++)
		{
			float centerMin = k == 0 ? float.NegativeInfinity : horizontalRows[k - 1].borderRow_yMax;
			float centerMax = k == horizontalRows.Count ? float.PositiveInfinity : horizontalRows[k].borderRow_yMin;

			RefillZone(_wall, area, centerMin, centerMax, k == 0, k == horizontalRows.Count);
		}

		foreach (BorderRow borderRow in _wall.borderRows)
		{
			RefillBorderRow(_wall, borderRow, area);
		}
	}

	/// <summary>
	/// The main tile of a zone: the kind most of its face tiles have (decors do not count).
	/// </summary>
	Tile GetZoneTemplate(Wall _wall, float _centerMin, float _centerMax)
	{
		Dictionary<TileInCollection, int> counts = new Dictionary<TileInCollection, int>();
		Tile result = null;
		Tile anyTile = null;
		int best = 0;

		foreach (Tile tile in _wall.tiles)
		{
			if (!IsCellTile(tile) || tile.tic == null)
			{
				continue;
			}

			float y = tile.transform.localPosition.y;
			if (y <= _centerMin || y >= _centerMax)
			{
				continue;
			}

			if (anyTile == null)
			{
				anyTile = tile;
			}

			if (tile.tic.ticType == TicType.Decor || tile.pannoIndex != -1)
			{
				continue;
			}

			int count;
			counts.TryGetValue(tile.tic, out count);
			count++;
			counts[tile.tic] = count;

			if (count > best)
			{
				best = count;
				result = tile;
			}
		}

		return result != null ? result : anyTile;
	}

	void RefillZone(Wall _wall, Rect _area, float _centerMin, float _centerMax, bool _openBelow, bool _openAbove)
	{
		Tile template = GetZoneTemplate(_wall, _centerMin, _centerMax);

		if (template == null)
		{
			return;
		}

		Vector2 size = new Vector2(template.transform.localScale.x, template.transform.localScale.y);
		float interval = _wall.tilesInterval;
		float stepX = size.x + interval;
		float stepY = size.y + interval;

		float zoneMin = Mathf.Max(_area.yMin, _centerMin);
		float zoneMax = Mathf.Min(_area.yMax, _centerMax);

		List<List<Tile>> rows = GetRows(_wall, _centerMin, _centerMax);

		int guard = 0;
		while (_openBelow && rows.Count > 0 && GetRowBottom(rows[0]) > zoneMin + positionTolerance && guard < 1000)
		{
			rows.Insert(0, CreateRow(_wall, template.tic, template.tileType, template.textureAngle, rows[0][0].transform.localPosition.y - stepY, size, _area));
			guard++;
		}

		guard = 0;
		while (_openAbove && rows.Count > 0 && GetRowTop(rows[rows.Count - 1]) < zoneMax - positionTolerance && guard < 1000)
		{
			rows.Add(CreateRow(_wall, template.tic, template.tileType, template.textureAngle, rows[rows.Count - 1][0].transform.localPosition.y + stepY, size, _area));
			guard++;
		}

		for (int r = 0; r < rows.Count; r++)
		{
			List<Tile> row = rows[r];

			if ((_openBelow && GetRowTop(row) <= _area.yMin + positionTolerance) || (_openAbove && GetRowBottom(row) >= _area.yMax - positionTolerance))
			{
				// A row that left the face is only dropped while another row stays.
				if (rows.Count > 1)
				{
					foreach (Tile tile in row)
					{
						DestroyTile(tile);
					}
					rows.RemoveAt(r);
					r--;
				}
				continue;
			}

			ExtendRow(_wall, row, template, size, interval, _area);
		}
	}

	/// <summary>
	/// The cell tiles with their centre between _centerMin and _centerMax, in rows (same height of
	/// centre) from the bottom up, each row from left to right.
	/// </summary>
	List<List<Tile>> GetRows(Wall _wall, float _centerMin, float _centerMax)
	{
		List<List<Tile>> rows = new List<List<Tile>>();

		foreach (Tile tile in _wall.tiles)
		{
			if (!IsCellTile(tile))
			{
				continue;
			}

			float y = tile.transform.localPosition.y;
			if (y <= _centerMin || y >= _centerMax)
			{
				continue;
			}

			List<Tile> found = null;
			foreach (List<Tile> row in rows)
			{
				if (Mathf.Abs(row[0].transform.localPosition.y - y) < positionTolerance)
				{
					found = row;
					break;
				}
			}

			if (found == null)
			{
				found = new List<Tile>();
				rows.Add(found);
			}
			found.Add(tile);
		}

		rows.Sort(delegate (List<Tile> _a, List<Tile> _b) { return _a[0].transform.localPosition.y.CompareTo(_b[0].transform.localPosition.y); });

		foreach (List<Tile> row in rows)
		{
			row.Sort(delegate (Tile _a, Tile _b) { return _a.transform.localPosition.x.CompareTo(_b.transform.localPosition.x); });
		}

		return rows;
	}

	float GetRowBottom(List<Tile> _row)
	{
		float result = float.PositiveInfinity;
		foreach (Tile tile in _row)
		{
			result = Mathf.Min(result, tile.transform.localPosition.y - tile.transform.localScale.y / 2);
		}
		return result;
	}

	float GetRowTop(List<Tile> _row)
	{
		float result = float.NegativeInfinity;
		foreach (Tile tile in _row)
		{
			result = Mathf.Max(result, tile.transform.localPosition.y + tile.transform.localScale.y / 2);
		}
		return result;
	}

	/// <summary>
	/// A new row of _tic with its centre at _y, across the area on the grid's columns.
	/// </summary>
	List<Tile> CreateRow(Wall _wall, TileInCollection _tic, TileType _tileType, float _textureAngle, float _y, Vector2 _size, Rect _area)
	{
		float stepX = _size.x + _wall.tilesInterval;
		int iStart = Mathf.FloorToInt((_area.xMin - _size.x) / stepX + positionTolerance) + 1;
		int iEnd = Mathf.Max(iStart, Mathf.CeilToInt(_area.xMax / stepX - positionTolerance) - 1);

		List<Tile> row = new List<Tile>();
		for (int i = iStart; i <= iEnd; i++)
		{
			row.Add(CreateTileInGrid(_wall, _tic, _tileType, new Vector2(i * stepX + _size.x / 2, _y), _size, _textureAngle));
		}

		return row;
	}

	/// <summary>
	/// Continues a row with tiles of the template's kind to both ends of the area and drops its
	/// tiles that lie wholly off it.
	/// </summary>
	void ExtendRow(Wall _wall, List<Tile> _row, Tile _template, Vector2 _size, float _interval, Rect _area)
	{
		float y = _row[0].transform.localPosition.y;

		int guard = 0;
		while (_row.Count > 0 && guard < 1000)
		{
			Tile first = _row[0];
			float left = first.transform.localPosition.x - first.transform.localScale.x / 2;
			if (left <= _area.xMin + positionTolerance)
			{
				break;
			}
			_row.Insert(0, CreateTileInGrid(_wall, _template.tic, _template.tileType, new Vector2(left - _interval - _size.x / 2, y), _size, _template.textureAngle));
			guard++;
		}

		guard = 0;
		while (_row.Count > 0 && guard < 1000)
		{
			Tile last = _row[_row.Count - 1];
			float right = last.transform.localPosition.x + last.transform.localScale.x / 2;
			if (right >= _area.xMax - positionTolerance)
			{
				break;
			}
			_row.Add(CreateTileInGrid(_wall, _template.tic, _template.tileType, new Vector2(right + _interval + _size.x / 2, y), _size, _template.textureAngle));
			guard++;
		}

		for (int i = 0; i < _row.Count && _row.Count > 1; i++)
		{
			Tile tile = _row[i];
			float left = tile.transform.localPosition.x - tile.transform.localScale.x / 2;
			float right = tile.transform.localPosition.x + tile.transform.localScale.x / 2;

			if (right <= _area.xMin + positionTolerance || left >= _area.xMax - positionTolerance)
			{
				DestroyTile(tile);
				_row.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Continues a border row (a horizontal one along x, a vertical one along y) to both ends of
	/// the area, drops its tiles off it, and updates its bounds.
	/// </summary>
	void RefillBorderRow(Wall _wall, BorderRow _borderRow, Rect _area)
	{
		RemoveNulls(_borderRow.tiles);

		if (_borderRow.tiles.Count == 0)
		{
			return;
		}

		bool horizontal = _borderRow.tileType != TileType.VerticalBorder;
		Tile template = _borderRow.tiles[0];
		Vector2 size = new Vector2(template.transform.localScale.x, template.transform.localScale.y);
		float interval = _wall.tilesInterval;

		_borderRow.tiles.Sort(delegate (Tile _a, Tile _b)
		{
			return horizontal ? _a.transform.localPosition.x.CompareTo(_b.transform.localPosition.x) : _a.transform.localPosition.y.CompareTo(_b.transform.localPosition.y);
		});

		float areaMin = horizontal ? _area.xMin : _area.yMin;
		float areaMax = horizontal ? _area.xMax : _area.yMax;
		float sizeAlong = horizontal ? size.x : size.y;

		int guard = 0;
		while (guard < 1000)
		{
			Tile first = _borderRow.tiles[0];
			float start = (horizontal ? first.transform.localPosition.x : first.transform.localPosition.y) - sizeAlong / 2;
			if (start <= areaMin + positionTolerance)
			{
				break;
			}
			Vector2 center = horizontal ? new Vector2(start - interval - sizeAlong / 2, first.transform.localPosition.y) : new Vector2(first.transform.localPosition.x, start - interval - sizeAlong / 2);
			_borderRow.tiles.Insert(0, CreateBorderTile(_wall, _borderRow, center, size, template.textureAngle));
			guard++;
		}

		guard = 0;
		while (guard < 1000)
		{
			Tile last = _borderRow.tiles[_borderRow.tiles.Count - 1];
			float end = (horizontal ? last.transform.localPosition.x : last.transform.localPosition.y) + sizeAlong / 2;
			if (end >= areaMax - positionTolerance)
			{
				break;
			}
			Vector2 center = horizontal ? new Vector2(end + interval + sizeAlong / 2, last.transform.localPosition.y) : new Vector2(last.transform.localPosition.x, end + interval + sizeAlong / 2);
			_borderRow.tiles.Add(CreateBorderTile(_wall, _borderRow, center, size, template.textureAngle));
			guard++;
		}

		for (int i = 0; i < _borderRow.tiles.Count && _borderRow.tiles.Count > 1; i++)
		{
			Tile tile = _borderRow.tiles[i];
			float position = horizontal ? tile.transform.localPosition.x : tile.transform.localPosition.y;

			if (position + sizeAlong / 2 <= areaMin + positionTolerance || position - sizeAlong / 2 >= areaMax - positionTolerance)
			{
				DestroyTile(tile);
				i--;
			}
		}

		UpdateBorderRowBounds(_wall, _borderRow);
	}

	Tile CreateBorderTile(Wall _wall, BorderRow _borderRow, Vector2 _center, Vector2 _size, float _textureAngle)
	{
		Tile tile = CreateTileInGrid(_wall, _borderRow.tic, _borderRow.tileType, _center, _size, _textureAngle);
		tile.borderRow = _borderRow;
		tile.borderAlign = _borderRow.borderAlign;
		return tile;
	}

	/// <summary>
	/// The border row's bounds from its tiles, in grid coordinates, and its height above the floor.
	/// </summary>
	void UpdateBorderRowBounds(Wall _wall, BorderRow _borderRow)
	{
		RemoveNulls(_borderRow.tiles);

		if (_borderRow.tiles.Count == 0)
		{
			return;
		}

		float xMin = float.PositiveInfinity;
		float yMin = float.PositiveInfinity;
		float xMax = float.NegativeInfinity;
		float yMax = float.NegativeInfinity;

		foreach (Tile tile in _borderRow.tiles)
		{
			Vector3 position = tile.transform.localPosition;
			Vector3 scale = tile.transform.localScale;
			xMin = Mathf.Min(xMin, position.x - scale.x / 2);
			yMin = Mathf.Min(yMin, position.y - scale.y / 2);
			xMax = Mathf.Max(xMax, position.x + scale.x / 2);
			yMax = Mathf.Max(yMax, position.y + scale.y / 2);
		}

		_borderRow.borderRow_xMin = xMin;
		_borderRow.borderRow_xMax = xMax;
		_borderRow.borderRow_yMin = yMin;
		_borderRow.borderRow_yMax = yMax;
		_borderRow.borderRow_width = xMax - xMin;
		_borderRow.borderRow_height = yMax - yMin;

		FaceGrid grid = GetFaceGrid(_wall);
		_borderRow.borderRowHeightFloor = grid.GridToFace(new Vector2(xMin, yMin)).y;
	}

	#endregion

	#region Editing

	/// <summary>
	/// Drops a tile kind from the palette on _tile: a face or floor tile lays the tile's zone of
	/// the wall with it (in the wall's layout orientation); a decor replaces the tile (a smaller
	/// decor is laid over it); a panno decor covers the cells from the tile right and up; a border
	/// inserts a border row above the tile's row (a tall one: a border column right of it), or
	/// gives a border row the new kind when dropped on it.
	/// </summary>
	public void ReplaceTiles(Tile _tile, TileInCollection _tic)
	{
		if (_tile == null || _tic == null || _tile.tileWall == null)
		{
			return;
		}

		Wall wall = _tile.tileWall;

		if (_tic.ticType == TicType.Border || _tic.ticType == TicType.DummyBorder)
		{
			if (_tile.borderRow != null)
			{
				ChangeBorderRowTic(wall, _tile.borderRow, _tic);
			}
			else
			{
				InsertBorderRow(wall, _tile, _tic);
			}
		}
		else if (_tic.ticType == TicType.Decor)
		{
			if (_tic.pannoSize.x > 1 || _tic.pannoSize.y > 1)
			{
				CreatePanno(wall, _tile, _tic);
			}
			else
			{
				PutDecor(wall, _tile, _tic);
			}
		}
		else
		{
			TileInCollection tic = GetTicInOrientation(_tic, wall.layoutOrientation == LayoutOrientation.Horizontal ? LayoutOrientation.Horizontal : LayoutOrientation.Vertical);
			LayZone(wall, _tile, tic);
		}

		UpdateCroppingOfTilesForWall(wall, true, allSides);
	}

	/// <summary>
	/// Lays the zone of _tile (the part of the wall between border rows) with _tic: when the sizes
	/// match, the zone's face tiles and placeholders just take the new kind, otherwise the zone is
	/// laid anew from its bottom.
	/// </summary>
	void LayZone(Wall _wall, Tile _tile, TileInCollection _tic)
	{
		float centerMin, centerMax;
		GetZoneOfTile(_wall, _tile, out centerMin, out centerMax);

		Tile template = GetZoneTemplate(_wall, centerMin, centerMax);
		Vector2 size = GetTicSize(_tic);
		TileType tileType = _wall.isFloor ? TileType.Floor : (template != null && template.tileType == TileType.Face_02 ? TileType.Face_02 : TileType.Face_01);

		if (template != null && SameSize(template, size))
		{
			foreach (Tile tile in _wall.tiles.ToArray())
			{
				float y = tile.transform.localPosition.y;
				if (IsCellTile(tile) && y > centerMin && y < centerMax && tile.pannoIndex == -1 && (tile.tic.ticType != TicType.Decor || tile.tic.ticIsDummy))
				{
					ChangeTileTic(tile, _tic, tileType, size, 0);
				}
			}
			return;
		}

		if (_wall.borderRows.Count == 0)
		{
			LayWall(_wall, _tic, true);
			return;
		}

		// Another size: the zone's cells go and rows of the new kind fill it from its bottom.
		FaceGrid grid = GetFaceGrid(_wall);
		Rect area = GetRegionsBounds(GetRegionsInGrid(_wall, grid, allSides));
		float zoneMin = Mathf.Max(area.yMin, centerMin + (float.IsInfinity(centerMin) ? 0 : _wall.tilesInterval));
		float zoneMax = Mathf.Min(area.yMax, centerMax);

		foreach (Tile tile in _wall.tiles.ToArray())
		{
			float y = tile.transform.localPosition.y;
			if (IsCellTile(tile) && y > centerMin && y < centerMax)
			{
				DestroyTile(tile);
			}
		}

		float stepY = size.y + _wall.tilesInterval;
		float baseY = float.IsInfinity(centerMin) ? 0 : zoneMin;
		int jStart = Mathf.FloorToInt((zoneMin - baseY - size.y) / stepY + positionTolerance) + 1;

		int guard = 0;
		for (int j = jStart; guard < 1000; j++, guard++)
		{
			float bottom = baseY + j * stepY;
			if (bottom >= zoneMax - positionTolerance)
			{
				break;
			}

			CreateRow(_wall, _tic, tileType, 0, bottom + size.y / 2, size, area);
		}

		RefillWall(_wall);
	}

	static bool SameSize(Tile _tile, Vector2 _size)
	{
		return Mathf.Abs(_tile.transform.localScale.x - _size.x) < positionTolerance && Mathf.Abs(_tile.transform.localScale.y - _size.y) < positionTolerance;
	}

	/// <summary>
	/// The zone of a tile: its centre lies between the border rows just below and above it.
	/// </summary>
	void GetZoneOfTile(Wall _wall, Tile _tile, out float _centerMin, out float _centerMax)
	{
		_centerMin = float.NegativeInfinity;
		_centerMax = float.PositiveInfinity;
		float y = _tile.transform.localPosition.y;

		foreach (BorderRow borderRow in _wall.borderRows)
		{
			if (borderRow.tileType != TileType.HorizontalBorder)
			{
				continue;
			}

			if (borderRow.borderRow_yMax <= y && borderRow.borderRow_yMax > _centerMin)
			{
				_centerMin = borderRow.borderRow_yMax;
			}

			if (borderRow.borderRow_yMin >= y && borderRow.borderRow_yMin < _centerMax)
			{
				_centerMax = borderRow.borderRow_yMin;
			}
		}
	}

	/// <summary>
	/// A decor on a cell: one the cell's size replaces it, a smaller one is laid over it, centred;
	/// one of another size leaves the cell and raises the warning. The decor's copy whose shape
	/// matches the cell is taken.
	/// </summary>
	void PutDecor(Wall _wall, Tile _tile, TileInCollection _tic)
	{
		Tile cell = _tile;
		if (!IsCellTile(cell))
		{
			return;
		}

		bool cellVertical = cell.transform.localScale.y >= cell.transform.localScale.x;
		TileInCollection tic = _tic;
		Vector2 size = GetTicSize(tic);
		if ((size.y >= size.x) != cellVertical)
		{
			TileInCollection other = GetTicInOrientation(_tic, _tic.ticOrientation == LayoutOrientation.Horizontal ? LayoutOrientation.Vertical : LayoutOrientation.Horizontal);
			if (other != null && (GetTicSize(other).y >= GetTicSize(other).x) == cellVertical)
			{
				tic = other;
				size = GetTicSize(tic);
			}
		}

		bool smaller = size.x < cell.transform.localScale.x - minTileWidthHeight && size.y < cell.transform.localScale.y - minTileWidthHeight;

		if (smaller)
		{
			if (cell.childOverDecor != null)
			{
				DestroyTile(cell.childOverDecor);
			}

			Vector3 position = cell.transform.localPosition;
			Tile overDecor = CreateTileInGrid(_wall, tic, TileType.Decor, new Vector2(position.x, position.y), size, 0);
			overDecor.transform.localPosition = new Vector3(position.x, position.y, position.z - tileDepth);
			overDecor.isOverDecor = true;
			cell.childOverDecor = overDecor;
			// Then asked: only here, along the row or along the column (the dialog acts on this decor).
			links.inputManager.hitTile_global = overDecor;
			links.guiManager.onShowOverDecorWindow = true;
		}
		else if (!SameSize(cell, size))
		{
			links.guiManager.onShowBadSizeTileReplaceWarningWindow = true;
		}
		else
		{
			ChangeTileTic(cell, tic, TileType.Decor, size, 0);
		}
	}

	/// <summary>
	/// A panno of _tic (pannoSize cells across and up) from _tile to the right and up: each cell
	/// takes the tile kind and its piece of the picture.
	/// </summary>
	void CreatePanno(Wall _wall, Tile _tile, TileInCollection _tic)
	{
		if (!IsCellTile(_tile))
		{
			return;
		}

		int countX = Mathf.Max(1, Mathf.RoundToInt(_tic.pannoSize.x));
		int countY = Mathf.Max(1, Mathf.RoundToInt(_tic.pannoSize.y));
		bool vertical = _wall.layoutOrientation != LayoutOrientation.Horizontal;

		Texture2D picture = vertical ? _tic.ticTexture_vertical : _tic.ticTexture_horizontal;
		if (picture != null)
		{
			_tic.pannoTextures = Tools.SplitPannoTexture(picture, countX, countY);
		}

		float centerMin, centerMax;
		GetZoneOfTile(_wall, _tile, out centerMin, out centerMax);
		List<List<Tile>> rows = GetRows(_wall, centerMin, centerMax);

		int rowIndex = -1;
		int columnIndex = -1;
		for (int r = 0; r < rows.Count; r++)
		{
			columnIndex = rows[r].IndexOf(_tile);
			if (columnIndex != -1)
			{
				rowIndex = r;
				break;
			}
		}

		if (rowIndex == -1)
		{
			return;
		}

		Panno panno = new Panno();
		panno.pannoCountX = countX;
		panno.pannoCountY = countY;
		panno.pannoOrientation = vertical ? "vertical" : "horizontal";
		panno.pannoTileSize = new Vector2(_tile.transform.localScale.x, _tile.transform.localScale.y);

		for (int y = 0; y < countY && rowIndex + y < rows.Count; y++)
		{
			List<Tile> row = rows[rowIndex + y];

			for (int x = 0; x < countX && columnIndex + x < row.Count; x++)
			{
				Tile cell = row[columnIndex + x];
				ChangeTileTic(cell, _tic, TileType.Decor, new Vector2(cell.transform.localScale.x, cell.transform.localScale.y), 0);

				// Pieces are numbered from the picture's top row; the cells from the bottom row.
				cell.pannoIndex = (countY - 1 - y) * countX + x;
				cell.panno = panno;
				panno.pannoTiles.Add(cell);

				if (_tic.pannoTextures != null && cell.pannoIndex < _tic.pannoTextures.Length)
				{
					Renderer cellRenderer = cell.GetComponent<Renderer>();
					if (cellRenderer != null && cellRenderer.sharedMaterial != null)
					{
						cellRenderer.material.SetTexture(tileMaterial_mainTexture_name, _tic.pannoTextures[cell.pannoIndex]);
					}
				}
			}
		}

		if (panno.pannoTiles.Count > 0)
		{
			_wall.pannos.Add(panno);
		}
	}

	/// <summary>
	/// A border row of _tic across the wall above the row of _tile (the tiles above move up to make
	/// room and belong to the upper zone, Face_02), or, for a border taller than wide, a border
	/// column right of the tile's column (the tiles to its right move right).
	/// </summary>
	void InsertBorderRow(Wall _wall, Tile _tile, TileInCollection _tic)
	{
		if (!IsCellTile(_tile))
		{
			return;
		}

		bool horizontal = _tic.ticSize.x >= _tic.ticSize.y;
		TileInCollection tic = _tic;

		FaceGrid grid = GetFaceGrid(_wall);
		Rect area = GetRegionsBounds(GetRegionsInGrid(_wall, grid, allSides));

		Vector2 size = GetTicSize(tic);
		float interval = _wall.tilesInterval;
		Vector3 cellPosition = _tile.transform.localPosition;
		Vector3 cellScale = _tile.transform.localScale;

		BorderRow borderRow = new BorderRow();
		borderRow.borderRowID = GetNewBorderRowID();
		borderRow.tic = tic;
		borderRow.isSideBorder = false;

		if (horizontal)
		{
			borderRow.borderAlign = BorderAlign.MiddleHorizontalBorder;
			borderRow.tileType = TileType.HorizontalBorder;

			float bottom = cellPosition.y + cellScale.y / 2 + interval;

			foreach (Tile tile in _wall.tiles)
			{
				if (tile.transform.parent == _wall.tilesRoot && tile.transform.localPosition.y > cellPosition.y + positionTolerance)
				{
					tile.transform.localPosition += new Vector3(0, size.y + interval, 0);

					if (tile.tileType == TileType.Face_01)
					{
						tile.tileType = TileType.Face_02;
					}
				}
			}

			foreach (BorderRow other in _wall.borderRows)
			{
				if (other.tileType == TileType.HorizontalBorder && other.borderRow_yMin > cellPosition.y)
				{
					other.borderRow_yMin += size.y + interval;
					other.borderRow_yMax += size.y + interval;
				}
			}

			float stepX = size.x + interval;
			int iStart = Mathf.FloorToInt((area.xMin - size.x) / stepX + positionTolerance) + 1;
			int iEnd = Mathf.Max(iStart, Mathf.CeilToInt(area.xMax / stepX - positionTolerance) - 1);
			for (int i = iStart; i <= iEnd; i++)
			{
				borderRow.tiles.Add(CreateBorderTile(_wall, borderRow, new Vector2(i * stepX + size.x / 2, bottom + size.y / 2), size, 0));
			}
		}
		else
		{
			borderRow.borderAlign = BorderAlign.MiddleVerticalBorder;
			borderRow.tileType = TileType.VerticalBorder;

			float left = cellPosition.x + cellScale.x / 2 + interval;

			foreach (Tile tile in _wall.tiles)
			{
				if (tile.transform.parent == _wall.tilesRoot && tile.transform.localPosition.x > cellPosition.x + positionTolerance)
				{
					tile.transform.localPosition += new Vector3(size.x + interval, 0, 0);
				}
			}

			foreach (BorderRow other in _wall.borderRows)
			{
				if (other.tileType == TileType.VerticalBorder && other.borderRow_xMin > cellPosition.x)
				{
					other.borderRow_xMin += size.x + interval;
					other.borderRow_xMax += size.x + interval;
				}
			}

			float stepY = size.y + interval;
			int jStart = Mathf.FloorToInt((area.yMin - size.y) / stepY + positionTolerance) + 1;
			int jEnd = Mathf.Max(jStart, Mathf.CeilToInt(area.yMax / stepY - positionTolerance) - 1);
			for (int j = jStart; j <= jEnd; j++)
			{
				borderRow.tiles.Add(CreateBorderTile(_wall, borderRow, new Vector2(left + size.x / 2, j * stepY + size.y / 2), size, 0));
			}
		}

		_wall.borderRows.Add(borderRow);
		UpdateBorderRowBounds(_wall, borderRow);

		RefillWall(_wall);
	}

	int GetNewBorderRowID()
	{
		int result = 0;

		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			if (wall == null)
			{
				continue;
			}

			foreach (BorderRow borderRow in wall.borderRows)
			{
				result = Mathf.Max(result, borderRow.borderRowID + 1);
			}
		}

		return result;
	}

	void ChangeBorderRowTic(Wall _wall, BorderRow _borderRow, TileInCollection _tic)
	{
		Vector2 size = GetTicSize(_tic);
		bool horizontal = _borderRow.tileType != TileType.VerticalBorder;

		// The border's copy that lies along the row.
		if ((size.x >= size.y) != horizontal)
		{
			TileInCollection other = GetTicInOrientation(_tic, _tic.ticOrientation == LayoutOrientation.Horizontal ? LayoutOrientation.Vertical : LayoutOrientation.Horizontal);
			if (other != null && other != _tic)
			{
				_tic = other;
				size = GetTicSize(_tic);
			}
		}

		_borderRow.tic = _tic;

		if (_borderRow.tiles.Count > 0 && SameSize(_borderRow.tiles[0], size))
		{
			foreach (Tile tile in _borderRow.tiles.ToArray())
			{
				ChangeTileTic(tile, _tic, _borderRow.tileType, size, tile.textureAngle);
			}
			return;
		}

		// Another size: the row is laid anew in its place, from its start.
		float rowStart = horizontal ? _borderRow.borderRow_xMin : _borderRow.borderRow_yMin;
		float across = horizontal ? _borderRow.borderRow_yMin + size.y / 2 : _borderRow.borderRow_xMin + size.x / 2;

		foreach (Tile tile in _borderRow.tiles.ToArray())
		{
			DestroyTile(tile);
		}

		Vector2 center = horizontal ? new Vector2(rowStart + size.x / 2, across) : new Vector2(across, rowStart + size.y / 2);
		_borderRow.tiles.Add(CreateBorderTile(_wall, _borderRow, center, size, 0));

		FaceGrid grid = GetFaceGrid(_wall);
		RefillBorderRow(_wall, _borderRow, GetRegionsBounds(GetRegionsInGrid(_wall, grid, allSides)));
	}

	/// <summary>
	/// Removes a border row of the wall with its tiles and crosses; the tiles beyond it move back
	/// into its place, the upper zone's tiles become Face_01 again when no border is left below
	/// them, and the face is covered again.
	/// </summary>
	public void RemoveBorderRow(Wall _wall, BorderRow _borderRow)
	{
		if (_wall == null || _borderRow == null)
		{
			return;
		}

		bool horizontal = _borderRow.tileType != TileType.VerticalBorder;
		float interval = _wall.tilesInterval;
		float shift = (horizontal ? _borderRow.borderRow_height : _borderRow.borderRow_width) + interval;
		float edge = horizontal ? _borderRow.borderRow_yMax : _borderRow.borderRow_xMax;

		foreach (Tile tile in _borderRow.tiles.ToArray())
		{
			DestroyTile(tile);
		}
		_borderRow.tiles.Clear();
		_wall.borderRows.Remove(_borderRow);

		for (int i = 0; i < _wall.borderCrosses.Count; i++)
		{
			BorderCross borderCross = _wall.borderCrosses[i];

			if (borderCross.borderRow_horizontal == _borderRow || borderCross.borderRow_vertical == _borderRow)
			{
				if (borderCross.dummyTile != null)
				{
					DestroyTile(borderCross.dummyTile);
				}

				foreach (BorderRow other in _wall.borderRows)
				{
					other.borderCrossesID.Remove(borderCross.borderCrossID);
				}

				_wall.borderCrosses.RemoveAt(i);
				i--;
			}
		}

		foreach (Tile tile in _wall.tiles)
		{
			if (tile == null || tile.transform.parent != _wall.tilesRoot)
			{
				continue;
			}

			Vector3 position = tile.transform.localPosition;

			if (horizontal && position.y > edge - positionTolerance)
			{
				tile.transform.localPosition = new Vector3(position.x, position.y - shift, position.z);
			}
			else if (!horizontal && position.x > edge - positionTolerance)
			{
				tile.transform.localPosition = new Vector3(position.x - shift, position.y, position.z);
			}
		}

		foreach (BorderRow other in _wall.borderRows)
		{
			UpdateBorderRowBounds(_wall, other);
		}

		if (horizontal)
		{
			foreach (Tile tile in _wall.tiles)
			{
				if (tile == null || tile.tileType != TileType.Face_02)
				{
					continue;
				}

				bool borderBelow = false;
				foreach (BorderRow other in _wall.borderRows)
				{
					if (other.tileType == TileType.HorizontalBorder && other.borderRow_yMax <= tile.transform.localPosition.y)
					{
						borderBelow = true;
						break;
					}
				}

				if (!borderBelow)
				{
					tile.tileType = TileType.Face_01;
				}
			}
		}

		RefillWall(_wall);
		UpdateCroppingOfTilesForWall(_wall, true, allSides);
	}

	/// <summary>
	/// The border row with this ID on any wall, or null.
	/// </summary>
	public BorderRow GetBorderRowAtID(int _borderRowID)
	{
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			if (wall == null)
			{
				continue;
			}

			foreach (BorderRow borderRow in wall.borderRows)
			{
				if (borderRow.borderRowID == _borderRowID)
				{
					return borderRow;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Turns the picture on the tile: 360 turns it a quarter further, any other angle sets it.
	/// </summary>
	public void RotateTile(Tile _tile, float _angle)
	{
		if (_tile == null)
		{
			return;
		}

		if (Mathf.Approximately(_angle, 360f))
		{
			_tile.textureAngle = Mathf.Repeat(_tile.textureAngle + 90f, 360f);
		}
		else
		{
			_tile.textureAngle = Mathf.Repeat(_angle, 360f);
		}

		_tile.SetVisiblePart(_tile.visibleRect, !_tile.isTileHidden);
	}

	/// <summary>
	/// Turns the wall's grid by _angle degrees about the centre of the face and covers the face again.
	/// </summary>
	public void RotateTilesRoot(Wall _wall, float _angle)
	{
		if (_wall == null)
		{
			return;
		}

		FaceGrid grid = GetFaceGrid(_wall);
		Rect face = GetRegionsBounds(GetRegionsInFace(_wall, allSides));
		Vector2 center = face.center;

		float radians = _angle * Mathf.Deg2Rad;
		Vector2 d = grid.gridOrigin - center;
		Vector2 offset = center + new Vector2(d.x * Mathf.Cos(radians) - d.y * Mathf.Sin(radians), d.x * Mathf.Sin(radians) + d.y * Mathf.Cos(radians));

		SetTilesRootPose(_wall, offset, _wall.tilesRootCurrentAngle + _angle);
		SetTilesRootLimits(_wall);
		RefillWall(_wall);
		UpdateCroppingOfTilesForWall(_wall, true, allSides);
	}

	/// <summary>
	/// Shifts the wall's grid one step (moveTilesStep) in _direction (x along the face, y up it)
	/// and covers the face again; with _updateCropping the tiles are cut at once.
	/// </summary>
	public void MoveAllTiles(Vector2 _direction, Wall _wall, bool _updateCropping)
	{
		if (_wall == null)
		{
			return;
		}

		FaceGrid grid = GetFaceGrid(_wall);
		SetTilesRootPose(_wall, grid.gridOrigin + _direction * moveTilesStep, _wall.tilesRootCurrentAngle);
		SetTilesRootLimits(_wall);
		RefillWall(_wall);

		if (_updateCropping)
		{
			UpdateCroppingOfTilesForWall(_wall, true, allSides);
		}
		else
		{
			links.budgeter.TurnNeedCalculateBudget(true);
		}
	}

	/// <summary>
	/// Shifts the row of _tile by _meters along the face (with what lies on its tiles) and covers
	/// the face again.
	/// </summary>
	public void MoveRow(Tile _tile, float _meters)
	{
		if (_tile == null || _tile.tileWall == null)
		{
			return;
		}

		Wall wall = _tile.tileWall;

		foreach (Tile tile in GetRowOfTile(_tile))
		{
			tile.transform.localPosition += new Vector3(_meters, 0, 0);

			if (tile.childOverDecor != null)
			{
				tile.childOverDecor.transform.localPosition += new Vector3(_meters, 0, 0);
			}
		}

		RefillWall(wall);
		UpdateCroppingOfTilesForWall(wall, true, allSides);
	}

	/// <summary>
	/// The cell tiles of the wall in the row of _tile (the same height of centre), _tile included.
	/// </summary>
	List<Tile> GetRowOfTile(Tile _tile)
	{
		return GetLineOfTile(_tile, 1);
	}

	List<Tile> GetColumnOfTile(Tile _tile)
	{
		return GetLineOfTile(_tile, 0);
	}

	/// <summary>
	/// The cell tiles of the wall whose centre has the same local coordinate _axis (0: x, 1: y) as the
	/// cell of _tile.
	/// </summary>
	List<Tile> GetLineOfTile(Tile _tile, int _axis)
	{
		List<Tile> result = new List<Tile>();
		Tile cell = GetCellOfTile(_tile);

		if (cell == null)
		{
			return result;
		}

		float value = cell.transform.localPosition[_axis];

		foreach (Tile tile in cell.tileWall.tiles)
		{
			if (IsCellTile(tile) && Mathf.Abs(tile.transform.localPosition[_axis] - value) < positionTolerance)
			{
				result.Add(tile);
			}
		}

		return result;
	}

	/// <summary>
	/// The cell a tile belongs to: itself, or for an over-decor the tile it lies on, for an
	/// estrella the cell at the lower left of its corner.
	/// </summary>
	Tile GetCellOfTile(Tile _tile)
	{
		if (IsCellTile(_tile))
		{
			return _tile;
		}

		Wall wall = _tile.tileWall;

		if (_tile.isOverDecor)
		{
			foreach (Tile tile in wall.tiles)
			{
				if (tile != null && tile.childOverDecor == _tile)
				{
					return tile;
				}
			}
		}

		// The cell whose upper right corner is nearest to the tile's centre (for an estrella), or
		// the cell under its centre.
		Vector3 position = _tile.transform.localPosition;
		Tile result = null;
		float best = float.PositiveInfinity;

		foreach (Tile tile in wall.tiles)
		{
			if (!IsCellTile(tile))
			{
				continue;
			}

			Vector3 cellPosition = tile.transform.localPosition;
			Vector3 cellScale = tile.transform.localScale;
			Vector2 target = _tile.isEstrella ? new Vector2(cellPosition.x + cellScale.x / 2, cellPosition.y + cellScale.y / 2) : new Vector2(cellPosition.x, cellPosition.y);
			float distance = (target - new Vector2(position.x, position.y)).sqrMagnitude;

			if (distance < best)
			{
				best = distance;
				result = tile;
			}
		}

		return result;
	}

	/// <summary>
	/// Every cell of the example's row takes the example's kind, type, size and picture turn.
	/// </summary>
	public void FillRowByExample(Tile _tile)
	{
		FillByExample(_tile, GetRowOfTile(_tile));
	}

	/// <summary>
	/// Every cell of the example's column takes the example's kind.
	/// </summary>
	public void FillColumnByExample(Tile _tile)
	{
		FillByExample(_tile, GetColumnOfTile(_tile));
	}

	/// <summary>
	/// On every wall (mini walls too), the cells of the row at the height of the example's centre
	/// take the example's kind; for a horizontal border, its border row is laid on every wall.
	/// </summary>
	public void FillRowByExampleForAllWalls(Tile _tile)
	{
		if (_tile == null || _tile.tileWall == null)
		{
			return;
		}

		if (_tile.borderRow != null && _tile.tileType == TileType.HorizontalBorder)
		{
			FillBorderRowForAllWalls(_tile);
			return;
		}

		float height = _tile.transform.position.y;

		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini))
		{
			if (wall == null || wall.isFloor)
			{
				continue;
			}

			if (wall == _tile.tileWall)
			{
				FillByExample(_tile, GetRowOfTile(_tile));
				continue;
			}

			List<Tile> row = new List<Tile>();
			float rowY = float.NaN;

			foreach (Tile tile in wall.tiles)
			{
				if (!IsCellTile(tile) || tile.isTileHidden)
				{
					continue;
				}

				float halfHeight = Mathf.Abs(tile.transform.lossyScale.y) / 2;
				float y = tile.transform.position.y;

				if (height >= y - halfHeight && height < y + halfHeight)
				{
					rowY = tile.transform.localPosition.y;
					break;
				}
			}

			if (float.IsNaN(rowY))
			{
				continue;
			}

			foreach (Tile tile in wall.tiles)
			{
				if (IsCellTile(tile) && Mathf.Abs(tile.transform.localPosition.y - rowY) < positionTolerance)
				{
					row.Add(tile);
				}
			}

			FillByExample(_tile, row);
		}
	}

	/// <summary>
	/// The example's horizontal border row on every other wall (mini walls too) at the same
	/// height: a border row already there takes its kind, otherwise one is inserted above the row
	/// of tiles that ends just below the border.
	/// </summary>
	void FillBorderRowForAllWalls(Tile _example)
	{
		BorderRow exampleRow = _example.borderRow;
		float bottom = _example.transform.position.y - Mathf.Abs(_example.transform.lossyScale.y) / 2;

		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini))
		{
			if (wall == null || wall.isFloor || wall == _example.tileWall)
			{
				continue;
			}

			ClearNullsTilesInWall(wall);

			BorderRow found = null;
			foreach (BorderRow borderRow in wall.borderRows)
			{
				if (borderRow.tileType != TileType.HorizontalBorder || borderRow.tiles.Count == 0)
				{
					continue;
				}

				Tile first = borderRow.tiles[0];
				float rowBottom = first.transform.position.y - Mathf.Abs(first.transform.lossyScale.y) / 2;
				if (Mathf.Abs(rowBottom - bottom) < Mathf.Abs(first.transform.lossyScale.y) / 2)
				{
					found = borderRow;
					break;
				}
			}

			if (found != null)
			{
				if (found.tic != exampleRow.tic)
				{
					ChangeBorderRowTic(wall, found, exampleRow.tic);
				}
			}
			else
			{
				Tile below = null;
				float bestGap = float.PositiveInfinity;

				foreach (Tile tile in wall.tiles)
				{
					if (!IsCellTile(tile) || tile.isTileHidden)
					{
						continue;
					}

					float top = tile.transform.position.y + Mathf.Abs(tile.transform.lossyScale.y) / 2;
					float gap = bottom - top;
					if (gap > -positionTolerance && gap < bestGap)
					{
						bestGap = gap;
						below = tile;
					}
				}

				if (below != null)
				{
					InsertBorderRow(wall, below, exampleRow.tic);
				}
			}

			UpdateCroppingOfTilesForWall(wall, false, allSides);
		}

		links.budgeter.TurnNeedCalculateBudget(true);
	}

	void FillByExample(Tile _example, List<Tile> _cells)
	{
		if (_example == null || _example.tileWall == null || !IsCellTile(_example))
		{
			return;
		}

		Vector2 size = new Vector2(_example.transform.localScale.x, _example.transform.localScale.y);
		List<Wall> walls = new List<Wall>();

		foreach (Tile cell in _cells)
		{
			// A cell of another size keeps its tile, as a dropped tile of another size is refused.
			if (cell == _example || cell.pannoIndex != -1 || !SameSize(cell, size))
			{
				continue;
			}

			TileInCollection tic = _example.tic;
			if (cell.tileWall != _example.tileWall && cell.tileWall.isFloor != _example.tileWall.isFloor)
			{
				continue;
			}

			ChangeTileTic(cell, tic, _example.tileType == TileType.Decor ? TileType.Decor : cell.tileType, size, _example.textureAngle);

			if (!walls.Contains(cell.tileWall))
			{
				walls.Add(cell.tileWall);
			}
		}

		foreach (Wall wall in walls)
		{
			UpdateCroppingOfTilesForWall(wall, false, allSides);
		}

		links.budgeter.TurnNeedCalculateBudget(true);
	}

	/// <summary>
	/// An estrella like the example at the same corner of every cell of its cell's row.
	/// </summary>
	public void FillRowByExample_Estrella(Tile _tile)
	{
		FillOnCellsByExample(_tile, GetRowOfTile(_tile));
	}

	public void FillColumnByExample_Estrella(Tile _tile)
	{
		FillOnCellsByExample(_tile, GetColumnOfTile(_tile));
	}

	/// <summary>
	/// An over-decor like the example on every cell of the row of the tile it lies on.
	/// </summary>
	public void FillRowByExample_OverDecor(Tile _tile)
	{
		FillOnCellsByExample(_tile, GetRowOfTile(_tile));
	}

	public void FillColumnByExample_OverDecor(Tile _tile)
	{
		FillOnCellsByExample(_tile, GetColumnOfTile(_tile));
	}

	/// <summary>
	/// Lays copies of an estrella or over-decor on the cells, at the same offset from each cell as
	/// the example has from its own cell; places already taken are skipped.
	/// </summary>
	void FillOnCellsByExample(Tile _example, List<Tile> _cells)
	{
		if (_example == null || _example.tileWall == null)
		{
			return;
		}

		Wall wall = _example.tileWall;
		Tile exampleCell = GetCellOfTile(_example);

		if (exampleCell == null)
		{
			return;
		}

		Vector3 offset = _example.transform.localPosition - exampleCell.transform.localPosition;
		Vector2 size = new Vector2(_example.transform.localScale.x, _example.transform.localScale.y);

		foreach (Tile cell in _cells)
		{
			if (cell == exampleCell)
			{
				continue;
			}

			Vector3 position = cell.transform.localPosition + offset;

			if (_example.isOverDecor)
			{
				if (cell.childOverDecor != null)
				{
					continue;
				}
			}
			else
			{
				bool taken = false;
				foreach (Tile tile in wall.tiles)
				{
					if (tile != null && tile.isEstrella && (tile.transform.localPosition - position).sqrMagnitude < 0.000001f)
					{
						taken = true;
						break;
					}
				}
				if (taken)
				{
					continue;
				}
			}

			Tile copy = CreateTileInGrid(wall, _example.tic, _example.tileType, new Vector2(position.x, position.y), size, _example.textureAngle);
			copy.transform.localPosition = position;
			copy.isOverDecor = _example.isOverDecor;
			copy.isEstrella = _example.isEstrella;

			if (copy.isOverDecor)
			{
				cell.childOverDecor = copy;
			}
			else if (copy.isEstrella)
			{
				SetEstrellaTiles(wall, copy);
			}
		}

		UpdateCroppingOfTilesForWall(wall, true, allSides);
	}

	/// <summary>
	/// The cells an estrella overlaps (up to four, around its corner).
	/// </summary>
	void SetEstrellaTiles(Wall _wall, Tile _estrella)
	{
		Vector3 position = _estrella.transform.localPosition;
		Vector3 scale = _estrella.transform.localScale;
		int index = 0;

		for (int i = 0; i < _estrella.estrellaTiles.Length; i++)
		{
			_estrella.estrellaTiles[i] = null;
		}

		foreach (Tile tile in _wall.tiles)
		{
			if (!IsCellTile(tile) || index >= _estrella.estrellaTiles.Length)
			{
				continue;
			}

			Vector3 cellPosition = tile.transform.localPosition;
			Vector3 cellScale = tile.transform.localScale;

			if (Mathf.Abs(cellPosition.x - position.x) < (cellScale.x + scale.x) / 2 && Mathf.Abs(cellPosition.y - position.y) < (cellScale.y + scale.y) / 2)
			{
				_estrella.estrellaTiles[index] = tile;
				index++;
			}
		}
	}

	/// <summary>
	/// Removes a tile (a border, a one-border, an over-decor, an estrella...) with what lies on it.
	/// </summary>
	public void DeleteTile(Tile _tile)
	{
		if (_tile == null)
		{
			return;
		}

		Wall wall = _tile.tileWall;
		DestroyTile(_tile);

		if (wall != null)
		{
			ClearNullsTilesInWall(wall);
		}

		ClearNullsInUsedTics();
		links.budgeter.TurnNeedCalculateBudget(true);
	}

	/// <summary>
	/// Deletes a face tile from the context menu: a decor (a whole panno) gives its cells back to
	/// the zone's main tile; a face or floor tile leaves an empty cell (the placeholder tile).
	/// </summary>
	public void DeleteFaceTile_ContextMenu(Tile _tile)
	{
		if (_tile == null || _tile.tileWall == null)
		{
			return;
		}

		Wall wall = _tile.tileWall;

		if (_tile.childOverDecor != null)
		{
			DestroyTile(_tile.childOverDecor);
			_tile.childOverDecor = null;
		}

		List<Tile> cells = new List<Tile>();
		if (_tile.panno != null)
		{
			cells.AddRange(_tile.panno.pannoTiles);
			wall.pannos.Remove(_tile.panno);
		}
		else
		{
			cells.Add(_tile);
		}

		float centerMin, centerMax;
		GetZoneOfTile(wall, _tile, out centerMin, out centerMax);
		Tile template = GetZoneTemplate(wall, centerMin, centerMax);

		foreach (Tile cell in cells)
		{
			if (cell == null)
			{
				continue;
			}

			bool isDecor = cell.tic != null && cell.tic.ticType == TicType.Decor;

			if (isDecor && template != null && template != cell && template.tic != null)
			{
				ChangeTileTic(cell, template.tic, template.tileType, new Vector2(template.transform.localScale.x, template.transform.localScale.y), template.textureAngle);
			}
			else
			{
				TileInCollection dummyTic = wall.isFloor ? links.parser.defaultFloorTic : links.parser.defaultFaceTic;
				TileType tileType = wall.isFloor ? TileType.Floor : (cell.tileType == TileType.Face_02 ? TileType.Face_02 : TileType.Face_01);
				ChangeTileTic(cell, dummyTic, tileType, new Vector2(cell.transform.localScale.x, cell.transform.localScale.y), 0);
			}
		}

		UpdateCroppingOfTilesForWall(wall, true, allSides);
	}

	#endregion

	#region Joints

	/// <summary>
	/// Gives the selected wall (every wall with applyForAllWalls_setTilesIntervals) the joint
	/// colour: the wall's own colour, which shows between the tiles.
	/// </summary>
	public void ChangeTilesIntervalColor(Color _color)
	{
		foreach (Wall wall in GetWallsForIntervals())
		{
			wall.tilesIntervalColor = _color;
			wall.SetWallColor(_color);
		}
	}

	/// <summary>
	/// Widens (_direction 1) or narrows (-1) the joints of the selected wall (of every wall with
	/// applyForAllWalls_setTilesIntervals) by tilesIntervalStep, within 0..tilesIntervalMax. The
	/// rows keep their order: the row and the tile nearest above and right of the grid's origin
	/// stay, the others move by the change of the joints between them.
	/// </summary>
	public void IncreaseInvervalsSize(int _direction)
	{
		foreach (Wall wall in GetWallsForIntervals())
		{
			float oldInterval = wall.tilesInterval;
			float newInterval = Mathf.Clamp(oldInterval + _direction * tilesIntervalStep, 0, tilesIntervalMax);
			newInterval = Mathf.Round(newInterval * 100000f) / 100000f;

			if (Mathf.Approximately(oldInterval, newInterval))
			{
				continue;
			}

			wall.SetTilesIntervalWidth(newInterval);
			SpaceTiles(wall, oldInterval, newInterval);

			foreach (BorderRow borderRow in wall.borderRows)
			{
				UpdateBorderRowBounds(wall, borderRow);
			}

			RefillWall(wall);
			UpdateCroppingOfTilesForWall(wall, false, allSides);
		}

		links.budgeter.TurnNeedCalculateBudget(true);
	}

	List<Wall> GetWallsForIntervals()
	{
		List<Wall> walls = new List<Wall>();

		if (applyForAllWalls_setTilesIntervals || selectedWall == null)
		{
			foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
			{
				if (wall != null)
				{
					walls.Add(wall);
				}
			}
		}
		else
		{
			walls.Add(selectedWall);
		}

		return walls;
	}

	/// <summary>
	/// Moves the rows (and border rows) of the wall apart or together for a new joint width, and
	/// the tiles in each row; over-decors and estrellas follow their cells.
	/// </summary>
	void SpaceTiles(Wall _wall, float _oldInterval, float _newInterval)
	{
		List<Tile> bandTiles = new List<Tile>();
		List<Tile> followers = new List<Tile>();
		Dictionary<Tile, Tile> followed = new Dictionary<Tile, Tile>();
		Dictionary<Tile, Vector3> followOffsets = new Dictionary<Tile, Vector3>();

		foreach (Tile tile in _wall.tiles)
		{
			if (tile == null || tile.transform.parent != _wall.tilesRoot)
			{
				continue;
			}

			if (tile.isOverDecor || tile.isEstrella)
			{
				Tile cell = GetCellOfTile(tile);
				if (cell != null)
				{
					followers.Add(tile);
					followed[tile] = cell;
					followOffsets[tile] = tile.transform.localPosition - cell.transform.localPosition;
				}
				continue;
			}

			bandTiles.Add(tile);
		}

		// Bands: tiles with the same height of centre, from the bottom up.
		List<List<Tile>> bands = new List<List<Tile>>();
		foreach (Tile tile in bandTiles)
		{
			List<Tile> found = null;
			foreach (List<Tile> band in bands)
			{
				if (Mathf.Abs(band[0].transform.localPosition.y - tile.transform.localPosition.y) < positionTolerance)
				{
					found = band;
					break;
				}
			}
			if (found == null)
			{
				found = new List<Tile>();
				bands.Add(found);
			}
			found.Add(tile);
		}
		bands.Sort(delegate (List<Tile> _a, List<Tile> _b) { return _a[0].transform.localPosition.y.CompareTo(_b[0].transform.localPosition.y); });

		SpaceBands(bands, _oldInterval, _newInterval, true);

		foreach (List<Tile> band in bands)
		{
			List<List<Tile>> items = new List<List<Tile>>();
			foreach (Tile tile in band)
			{
				items.Add(new List<Tile>() { tile });
			}
			items.Sort(delegate (List<Tile> _a, List<Tile> _b) { return _a[0].transform.localPosition.x.CompareTo(_b[0].transform.localPosition.x); });
			SpaceBands(items, _oldInterval, _newInterval, false);
		}

		foreach (Tile follower in followers)
		{
			follower.transform.localPosition = followed[follower].transform.localPosition + followOffsets[follower];
		}
	}

	/// <summary>
	/// Spaces groups of tiles along y (_vertical) or x: the first group starting at or past the
	/// origin keeps its place; each neighbour keeps its gap, changed by the joint change where it
	/// was one joint wide.
	/// </summary>
	void SpaceBands(List<List<Tile>> _groups, float _oldInterval, float _newInterval, bool _vertical)
	{
		if (_groups.Count == 0)
		{
			return;
		}

		int anchor = _groups.Count - 1;
		for (int i = 0; i < _groups.Count; i++)
		{
			if (GetGroupMin(_groups[i], _vertical) >= -positionTolerance)
			{
				anchor = i;
				break;
			}
		}

		// The gaps are measured before any group moves: gaps[i] lies between groups i-1 and i.
		float[] newGaps = new float[_groups.Count];
		for (int i = 1; i < _groups.Count; i++)
		{
			float gap = GetGroupMin(_groups[i], _vertical) - GetGroupMax(_groups[i - 1], _vertical);
			newGaps[i] = Mathf.Abs(gap - _oldInterval) < 0.0005f ? _newInterval : gap + (_newInterval - _oldInterval);
		}

		for (int i = anchor + 1; i < _groups.Count; i++)
		{
			ShiftGroup(_groups[i], GetGroupMax(_groups[i - 1], _vertical) + newGaps[i] - GetGroupMin(_groups[i], _vertical), _vertical);
		}

		for (int i = anchor - 1; i >= 0; i--)
		{
			ShiftGroup(_groups[i], GetGroupMin(_groups[i + 1], _vertical) - newGaps[i + 1] - GetGroupMax(_groups[i], _vertical), _vertical);
		}
	}

	float GetGroupMin(List<Tile> _group, bool _vertical)
	{
		float result = float.PositiveInfinity;
		foreach (Tile tile in _group)
		{
			Vector3 position = tile.transform.localPosition;
			Vector3 scale = tile.transform.localScale;
			result = Mathf.Min(result, _vertical ? position.y - scale.y / 2 : position.x - scale.x / 2);
		}
		return result;
	}

	float GetGroupMax(List<Tile> _group, bool _vertical)
	{
		float result = float.NegativeInfinity;
		foreach (Tile tile in _group)
		{
			Vector3 position = tile.transform.localPosition;
			Vector3 scale = tile.transform.localScale;
			result = Mathf.Max(result, _vertical ? position.y + scale.y / 2 : position.x + scale.x / 2);
		}
		return result;
	}

	void ShiftGroup(List<Tile> _group, float _shift, bool _vertical)
	{
		foreach (Tile tile in _group)
		{
			tile.transform.localPosition += _vertical ? new Vector3(0, _shift, 0) : new Vector3(_shift, 0, 0);
		}
	}

	#endregion
}
