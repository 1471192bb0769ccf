using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the room the tiles are laid on: the points of its outline, one wall per pair of
/// neighbouring points (closed for a bathroom, an open line for a kitchen apron), the floor of a
/// bathroom, the windows, doors and fixtures with the mini walls of boxes and baths, and the
/// size labels. Points are the inner corners of the room on the floor plan; a closed room runs
/// clockwise seen from above (x to the right, z up) so every wall faces into the room.
/// </summary>
public class RoomCreator : MonoBehaviour
{
	public Links links;

	public RoomMode roomMode = RoomMode.Bathroom;
	public KitchenCreateStep kitchenCreateStep = KitchenCreateStep.DrawWalls;

	public List<Point> roomPoints = new List<Point>();
	public Vector3 roomCenter;
	public bool roomCreated;
	public bool roomDrawed;

	public float wallsHeight = 2.7f;
	public float wallsWidth = 0.12f;
	public float wallsWidth_slim = 0.02f;
	public float floorThickness = 0.05f;
	public float maxLengthOfSide = 20f;
	public float minWindowSpace = 0.1f;
	public float minLengthOfSide = 0.1f;
	public bool allowAlignPointToPoint = true;
	public float alignPointDistance = 0.15f;

	public List<StandartRoom> standartRooms = new List<StandartRoom>();
	public int selectedStandartRoom = 9;

	public List<RoomItem> roomItems = new List<RoomItem>();
	public List<Item> items = new List<Item>();
	public RoomItem changedRoomItem;
	public Item selectedItem;
	public GameObject previewedItem;
	public List<Color> roomItemsColors = new List<Color>();
	public List<Texture2D> roomItemsColorIcons = new List<Texture2D>();

	public string[] hollowSize = new string[] { "600", "300", "0" };
	public HollowMode hollowMode = HollowMode.Out;
	public Hollow hollowForMove = new Hollow();
	public bool onSelectWallForHollow;
	public Wall wallForHollow;

	public Wall floor;
	public List<Wall> walls = new List<Wall>();
	public List<Wall> miniWalls = new List<Wall>();
	public List<Size> sizes = new List<Size>();
	public Size selectedSize;

	public Transform roomRoot;
	public Material wallMaterial;
	public Material itemMaterial;

	int createdObjectsCounter;
	bool pressedLastFrame;

	/// <summary>
	/// Kitchen walls window (TuneWalls): while a wall is being chosen for a section, a press on a
	/// wall's picture chooses it and opens the section sizes; otherwise a press on a section
	/// picks it up (hollowForMove), it follows the pointer along its wall while the button is
	/// held and stays where the button is released. The window marks what lies under the pointer
	/// in its OnGUI, after Update, so a press is looked at in the frame after it.
	/// </summary>
	void Update()
	{
		bool pressed = pressedLastFrame;
		pressedLastFrame = links.inputManager.leftDown;

		if (roomMode != RoomMode.Kitchen || kitchenCreateStep != KitchenCreateStep.TuneWalls || links.general.currentState != PrinevelState.EditRoomSizes)
		{
			return;
		}

		InputManager input = links.inputManager;
		GUIManager gui = links.guiManager;

		if (onSelectWallForHollow)
		{
			if (pressed && !gui.onShowHollowSizesWindow)
			{
				foreach (Wall wall in walls)
				{
					if (wall.onMouseOver)
					{
						wallForHollow = wall;
						onSelectWallForHollow = false;
						gui.OpenCloseHollowSizesWindow(true);
						break;
					}
				}
			}
			return;
		}

		if (hollowForMove.wall == null)
		{
			if (pressed && !gui.onShowHollowSizesWindow)
			{
				foreach (Wall wall in walls)
				{
					foreach (Hollow hollow in wall.hollows)
					{
						if (hollow.onMouseOver)
						{
							hollowForMove = hollow;
							break;
						}
					}
					if (hollowForMove.wall != null)
					{
						break;
					}
				}
			}
			return;
		}

		Wall movedWall = hollowForMove.wall;
		Rect wallRect = movedWall.wallRectInViewport;
		if (wallRect.width > 0)
		{
			float along = (movedWall.mousePositionInRT.x - wallRect.xMin) / wallRect.width * movedWall.GetWallLength_base();
			hollowForMove.hollowPosition = Mathf.Clamp(along - hollowForMove.width / 2, 0, Mathf.Max(0, movedWall.GetWallLength_base() - hollowForMove.width));
		}
		movedWall.GenerateMesh();

		if (!input.leftStay || input.leftUp)
		{
			hollowForMove = new Hollow();
			links.general.SetNeedResetLayout(true, true);
			links.general.OnUpdateRoom();
		}
	}

	#region Queries

	public List<Wall> GetWalls(GetWallsMode _mode)
	{
		List<Wall> result = new List<Wall>();

		if (_mode == GetWallsMode.All || _mode == GetWallsMode.Walls || _mode == GetWallsMode.AllPlusMini || _mode == GetWallsMode.WallsPlusMini)
		{
			foreach (Wall wall in walls)
			{
				if (wall != null)
				{
					result.Add(wall);
				}
			}
		}

		if (_mode == GetWallsMode.All || _mode == GetWallsMode.Floor || _mode == GetWallsMode.AllPlusMini || _mode == GetWallsMode.FloorPlusMini)
		{
			if (floor != null)
			{
				result.Add(floor);
			}
		}

		if (_mode == GetWallsMode.Mini || _mode == GetWallsMode.AllPlusMini || _mode == GetWallsMode.WallsPlusMini || _mode == GetWallsMode.FloorPlusMini)
		{
			foreach (Wall wall in miniWalls)
			{
				if (wall != null)
				{
					result.Add(wall);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Every size label: walls first, then windows and doors.
	/// </summary>
	public List<Size> GetSizes()
	{
		List<Size> result = new List<Size>();
		foreach (Size size in sizes)
		{
			if (size != null)
			{
				result.Add(size);
			}
		}
		return result;
	}

	#endregion

	#region Room

	/// <summary>
	/// Builds a room from a standard layout (or from saved points): the old room goes, the points
	/// are set as given, the walls are closed (open for a kitchen) and the layout's door is put in
	/// the middle of its wall.
	/// </summary>
	public void CreateStandartRoom(StandartRoom _room)
	{
		ClearRoom();

		if (standartRooms.Contains(_room))
		{
			selectedStandartRoom = _room.roomIndex;
		}

		foreach (Vector3 position in _room.points)
		{
			AddPoint(position, string.Empty);
		}

		CloseOutline(false);

		if (roomCreated && _room.doorWallIndex >= 0 && _room.doorWallIndex < walls.Count && roomItems.Count > 10)
		{
			Vector2 doorSize = GetDefaultDoorSize();
			Wall doorWall = walls[_room.doorWallIndex];
			float doorPosition = Mathf.Max(0, (doorWall.GetWallLength_base() - doorSize.x) / 2);
			InsertDoor(doorWall, doorPosition, doorSize, false);
		}

		// A room built for the user (also the fallback of the room windows) is laid out anew; one
		// rebuilt from a save keeps the layout the save brings back.
		if (roomCreated && !links.saver.onLoad)
		{
			links.general.SetNeedResetLayout(true, true);
		}
	}

	/// <summary>
	/// Door width and height for a standard room: the room sizes typed in centimetres (1 door
	/// height, 2 door width) when set, otherwise the catalogue's door (length is its width).
	/// </summary>
	Vector2 GetDefaultDoorSize()
	{
		Vector2 result = new Vector2(roomItems[10].roomItemSize.x, roomItems[10].roomItemSize.y);

		string[] roomSizes = links.guiManager.roomSizes;
		if (roomSizes != null && roomSizes.Length > 2)
		{
			float height = Tools.TrimStringToFloat_float(roomSizes[1]) / 100f;
			float width = Tools.TrimStringToFloat_float(roomSizes[2]) / 100f;
			if (height > 0)
			{
				result.y = height;
			}
			if (width > 0)
			{
				result.x = width;
			}
		}

		return result;
	}

	/// <summary>
	/// Adds a point of the outline being drawn and the wall from the previous point to it. With
	/// allowAlignPointToPoint the point snaps to the x or z of a nearby point. A side is kept
	/// between minLengthOfSide and maxLengthOfSide. A point whose new side would cross the
	/// outline drawn so far is refused and the self-intersection warning opens.
	/// </summary>
	public Point CreatePoint(Vector3 _position, string _name)
	{
		if (roomCreated)
		{
			return null;
		}

		Vector3 position = new Vector3(_position.x, 0, _position.z);

		if (roomPoints.Count > 0)
		{
			Vector3 last = GetPointPosition(roomPoints.Count - 1);
			Vector3 side = position - last;
			if (side.magnitude > maxLengthOfSide)
			{
				position = last + side.normalized * maxLengthOfSide;
			}
		}

		if (allowAlignPointToPoint)
		{
			position = AlignPoint(position);
		}

		if (roomPoints.Count > 0)
		{
			Vector3 last = GetPointPosition(roomPoints.Count - 1);
			if (Vector3.Distance(last, position) < minLengthOfSide)
			{
				return null;
			}

			for (int i = 0; i < roomPoints.Count - 2; i++)
			{
				if (SegmentsCross(GetPointPosition(i), GetPointPosition(i + 1), last, position))
				{
					links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(true);
					return null;
				}
			}
		}

		Point point = AddPoint(position, _name);
		UpdateRoom();
		return point;
	}

	/// <summary>
	/// Snaps x and z to the nearest point's x and z within alignPointDistance.
	/// </summary>
	Vector3 AlignPoint(Vector3 _position)
	{
		Vector3 result = _position;
		float bestX = alignPointDistance;
		float bestZ = alignPointDistance;

		for (int i = 0; i < roomPoints.Count; i++)
		{
			Vector3 p = GetPointPosition(i);
			if (Mathf.Abs(p.x - _position.x) < bestX)
			{
				bestX = Mathf.Abs(p.x - _position.x);
				result.x = p.x;
			}
			if (Mathf.Abs(p.z - _position.z) < bestZ)
			{
				bestZ = Mathf.Abs(p.z - _position.z);
				result.z = p.z;
			}
		}

		return result;
	}

	Point AddPoint(Vector3 _position, string _name)
	{
		createdObjectsCounter++;
		GameObject pointObject = new GameObject(_name != string.Empty ? _name : "Point_" + roomPoints.Count);
		pointObject.transform.parent = GetRoomRoot();
		pointObject.transform.position = new Vector3(_position.x, 0, _position.z);
		pointObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		pointObject.AddComponent<MeshFilter>().mesh = CreateBoxMesh(new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f));
		pointObject.AddComponent<MeshRenderer>().material = wallMaterial;

		Point point = pointObject.AddComponent<Point>();
		point.links = links;
		point.UpdatePosition();
		roomPoints.Add(point);

		if (roomPoints.Count > 1)
		{
			walls.Add(CreateWall(true));
		}

		LinkRoom();
		return point;
	}

	Vector3 GetPointPosition(int _index)
	{
		Vector3 p = roomPoints[_index].transform.position;
		p.y = 0;
		return p;
	}

	/// <summary>
	/// Closes the drawn outline (see CloseOutline) and, when that built the room, asks for a new
	/// layout and refreshes the room, since nothing else lays the tiles on a drawn room.
	/// </summary>
	public void CloseWall(bool _showWarning)
	{
		if (roomCreated)
		{
			return;
		}

		CloseOutline(_showWarning);

		if (roomCreated)
		{
			links.general.SetNeedResetLayout(true, true);
			links.general.OnUpdateRoom();
		}
	}

	/// <summary>
	/// Closes the drawn outline: for a bathroom the last point is joined to the first and the
	/// floor is made, for a kitchen the open line is taken as it is. An outline that crosses
	/// itself is not closed; with _showWarning the self-intersection warning opens. A bathroom
	/// drawn anticlockwise is turned round first so its walls face inwards.
	/// </summary>
	void CloseOutline(bool _showWarning)
	{
		if (roomCreated)
		{
			return;
		}

		bool closed = roomMode != RoomMode.Kitchen;
		int minPoints = closed ? 3 : 2;
		if (roomPoints.Count < minPoints || OutlineCrossesItself(closed))
		{
			if (_showWarning && roomPoints.Count >= minPoints)
			{
				links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(true);
			}
			return;
		}

		if (closed)
		{
			if (GetSignedArea() > 0)
			{
				ReverseOutline();
			}

			walls.Add(CreateWall(true));
			floor = CreateWall(false);
			floor.name = "Floor";
			floor.isFloor = true;
			floor.innerAngle = InnerAngle.Flat;
			floor.SetWallThickness(WallThickness.Standart);
			floor.gameObject.layer = LayerMask.NameToLayer("Floor");
		}

		LinkRoom();
		roomCreated = true;
		roomDrawed = links.guiManager.onDrawRoom;
		UpdateRoom();
	}

	/// <summary>
	/// Twice the signed area of the outline in the plan; negative when it runs clockwise.
	/// </summary>
	float GetSignedArea()
	{
		float result = 0;
		for (int i = 0; i < roomPoints.Count; i++)
		{
			Vector3 a = GetPointPosition(i);
			Vector3 b = GetPointPosition((i + 1) % roomPoints.Count);
			result += a.x * b.z - b.x * a.z;
		}
		return result;
	}

	/// <summary>
	/// Reverses the order of the points; each wall keeps its identity and is turned round, and
	/// the windows and doors on it keep their place on the wall.
	/// </summary>
	void ReverseOutline()
	{
		roomPoints.Reverse();
		walls.Reverse();
		foreach (Wall wall in walls)
		{
			float length = wall.GetWallLength_base();
			foreach (Item window in wall.windows)
			{
				window.windowPosition = Mathf.Max(0, length - window.windowPosition - window.windowWidth);
			}
			foreach (Item door in wall.doors)
			{
				door.doorPosition = Mathf.Max(0, length - door.doorPosition - door.doorWidth);
			}
		}
		LinkRoom();
	}

	bool OutlineCrossesItself(bool _closed)
	{
		int count = roomPoints.Count;
		int segments = _closed ? count : count - 1;
		for (int i = 0; i < segments; i++)
		{
			for (int j = i + 1; j < segments; j++)
			{
				// Neighbouring sides share a point and are not a crossing.
				if (j == i + 1 || (_closed && i == 0 && j == count - 1))
				{
					continue;
				}
				if (SegmentsCross(GetPointPosition(i), GetPointPosition((i + 1) % count), GetPointPosition(j), GetPointPosition((j + 1) % count)))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Whether two segments of the plan (x, z) cross or touch.
	/// </summary>
	static bool SegmentsCross(Vector3 _a1, Vector3 _a2, Vector3 _b1, Vector3 _b2)
	{
		float d1 = Cross2(_b2 - _b1, _a1 - _b1);
		float d2 = Cross2(_b2 - _b1, _a2 - _b1);
		float d3 = Cross2(_a2 - _a1, _b1 - _a1);
		float d4 = Cross2(_a2 - _a1, _b2 - _a1);

		if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
		{
			return true;
		}

		return (Mathf.Abs(d1) < 0.0001f && OnSegment(_b1, _b2, _a1))
			|| (Mathf.Abs(d2) < 0.0001f && OnSegment(_b1, _b2, _a2))
			|| (Mathf.Abs(d3) < 0.0001f && OnSegment(_a1, _a2, _b1))
			|| (Mathf.Abs(d4) < 0.0001f && OnSegment(_a1, _a2, _b2));
	}

	static float Cross2(Vector3 _a, Vector3 _b)
	{
		return _a.x * _b.z - _a.z * _b.x;
	}

	static bool OnSegment(Vector3 _a, Vector3 _b, Vector3 _p)
	{
		return _p.x >= Mathf.Min(_a.x, _b.x) - 0.0001f && _p.x <= Mathf.Max(_a.x, _b.x) + 0.0001f && _p.z >= Mathf.Min(_a.z, _b.z) - 0.0001f && _p.z <= Mathf.Max(_a.z, _b.z) + 0.0001f;
	}

	/// <summary>
	/// Removes the last point and the wall to it. A closed room is opened again first (its
	/// closing wall and floor go).
	/// </summary>
	public void RemoveLastPoint()
	{
		if (roomPoints.Count == 0)
		{
			return;
		}

		if (roomCreated)
		{
			OpenRoom();
		}

		if (walls.Count > 0 && walls.Count >= roomPoints.Count - 1 && roomPoints.Count > 1)
		{
			Wall lastWall = walls[walls.Count - 1];
			walls.RemoveAt(walls.Count - 1);
			DestroyWall(lastWall);
		}

		Point lastPoint = roomPoints[roomPoints.Count - 1];
		roomPoints.RemoveAt(roomPoints.Count - 1);
		Destroy(lastPoint.gameObject);

		LinkRoom();
		UpdateRoom();
	}

	void OpenRoom()
	{
		if (floor != null)
		{
			DestroyWall(floor);
			floor = null;
		}

		if (roomMode != RoomMode.Kitchen && walls.Count == roomPoints.Count && walls.Count > 0)
		{
			Wall closingWall = walls[walls.Count - 1];
			walls.RemoveAt(walls.Count - 1);
			DestroyWall(closingWall);
		}

		roomCreated = false;
		LinkRoom();
	}

	/// <summary>
	/// Takes everything away: fixtures, windows, doors, walls, floor, mini walls, points and
	/// labels. The room mode stays.
	/// </summary>
	public void ClearRoom()
	{
		foreach (Item item in new List<Item>(items))
		{
			if (item != null)
			{
				DestroyItem(item);
			}
		}
		items.Clear();

		foreach (Wall wall in walls)
		{
			DestroyWall(wall);
		}
		walls.Clear();

		if (floor != null)
		{
			DestroyWall(floor);
		}
		floor = null;

		foreach (Wall wall in miniWalls)
		{
			DestroyWall(wall);
		}
		miniWalls.Clear();

		foreach (Point point in roomPoints)
		{
			if (point != null)
			{
				Destroy(point.gameObject);
			}
		}
		roomPoints.Clear();

		foreach (Size size in sizes)
		{
			if (size != null)
			{
				Destroy(size.gameObject);
			}
		}
		sizes.Clear();

		selectedSize = null;
		selectedItem = null;
		wallForHollow = null;
		onSelectWallForHollow = false;
		hollowForMove = new Hollow();
		roomCreated = false;
		roomDrawed = false;
		roomCenter = Vector3.zero;
	}

	/// <summary>
	/// The reset button: a room being drawn starts again; a kitchen being tuned gets back its
	/// full wall heights and loses its sections; otherwise the selected standard room is rebuilt
	/// and laid out anew.
	/// </summary>
	public void ResetRoom()
	{
		if (roomMode == RoomMode.Kitchen)
		{
			if (kitchenCreateStep == KitchenCreateStep.TuneWalls && roomCreated)
			{
				foreach (Wall wall in walls)
				{
					wall.hollows.Clear();
					wall.SetSpecialHeight(wallsHeight);
					wall.enteredHeight_needReset = true;
				}
				links.general.SetNeedResetLayout(true, true);
				links.general.OnUpdateRoom();
			}
			else
			{
				ClearRoom();
			}
			return;
		}

		if (links.guiManager.onDrawRoom)
		{
			ClearRoom();
			return;
		}

		links.general.ChangeStandartRoom(false);
	}

	/// <summary>
	/// Sets every neighbour link and name from the order of the points: wall i runs from point i
	/// to point i + 1 and is called "Wall_i". The ends of an open line point at each other, so
	/// every wall has both neighbours.
	/// </summary>
	void LinkRoom()
	{
		int pointCount = roomPoints.Count;
		int wallCount = walls.Count;
		bool closed = wallCount > 0 && wallCount == pointCount;

		for (int i = 0; i < pointCount; i++)
		{
			Point point = roomPoints[i];
			point.name = "Point_" + i;
			point.prevPoint = i > 0 ? roomPoints[i - 1] : (closed ? roomPoints[pointCount - 1] : null);
			point.nextPoint = i < pointCount - 1 ? roomPoints[i + 1] : (closed ? roomPoints[0] : null);
			point.prevWall = i > 0 && i - 1 < wallCount ? walls[i - 1] : (closed ? walls[wallCount - 1] : null);
			point.nextWall = i < wallCount ? walls[i] : null;
		}

		for (int i = 0; i < wallCount; i++)
		{
			Wall wall = walls[i];
			wall.name = "Wall_" + i;
			wall.prevPoint = roomPoints[i];
			wall.nextPoint = roomPoints[(i + 1) % pointCount];
			wall.SetPrevWall(walls[(i - 1 + wallCount) % wallCount]);
			wall.SetNextWall(walls[(i + 1) % wallCount]);
		}
	}

	/// <summary>
	/// Brings everything in line with the points and the heights: points, walls, corner offsets,
	/// meshes, floor, windows and doors on their walls, the room centre, the order of walls for
	/// the labels, and the labels.
	/// </summary>
	public void UpdateRoom()
	{
		// Fixtures put back from a save learn their place on their wall before the walls move.
		foreach (Item item in items)
		{
			if (item != null && item.alignWall_01 != null && item.alignPosition < 0)
			{
				item.alignPosition = Mathf.Max(0, Vector3.Dot(item.transform.position - item.alignWall_01.wall_tr.position, item.alignWall_01.wall_tr.forward));
			}
		}

		foreach (Point point in roomPoints)
		{
			point.UpdatePosition();
			point.offsetPrev = 0;
			point.offsetNext = 0;
		}

		foreach (Wall wall in walls)
		{
			// The kitchen walls window shows every wall of a built apron through its own camera.
			if (roomMode == RoomMode.Kitchen && roomCreated)
			{
				wall.CreateWallCamera();
			}
			wall.UpdateGeometry();
		}

		foreach (Point point in roomPoints)
		{
			point.GetOffsets();
		}

		foreach (Wall wall in walls)
		{
			wall.GenerateMesh();
		}

		if (floor != null)
		{
			floor.UpdateGeometry();
			floor.GenerateMesh();
		}

		foreach (Item item in items)
		{
			if (item != null)
			{
				UpdateWallItem(item);
				UpdateStandingItem(item);
			}
		}

		UpdateRoomCenter();
		UpdateWallsOrder();

		foreach (Size size in sizes)
		{
			ProcessSize(size);
		}
	}

	void UpdateRoomCenter()
	{
		if (roomPoints.Count == 0)
		{
			roomCenter = Vector3.zero;
			return;
		}

		float minX = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float minZ = float.PositiveInfinity;
		float maxZ = float.NegativeInfinity;
		for (int i = 0; i < roomPoints.Count; i++)
		{
			Vector3 p = GetPointPosition(i);
			minX = Mathf.Min(minX, p.x);
			maxX = Mathf.Max(maxX, p.x);
			minZ = Mathf.Min(minZ, p.z);
			maxZ = Mathf.Max(maxZ, p.z);
		}
		roomCenter = new Vector3((minX + maxX) / 2, 0, (minZ + maxZ) / 2);
	}

	/// <summary>
	/// Walls on the same side of the plan (same orientation and mirror) are ordered along it:
	/// the first is Start, the last End, the others (and a wall alone on its side) Middle.
	/// </summary>
	void UpdateWallsOrder()
	{
		foreach (Wall wall in walls)
		{
			List<Wall> side = new List<Wall>();
			foreach (Wall other in walls)
			{
				if (other.wallOrientation == wall.wallOrientation && other.isMirror == wall.isMirror)
				{
					side.Add(other);
				}
			}

			if (side.Count < 2)
			{
				wall.wallOrder = WallOrder.Middle;
				continue;
			}

			int before = 0;
			int after = 0;
			float position = GetWallSideCoordinate(wall);
			foreach (Wall other in side)
			{
				if (other == wall)
				{
					continue;
				}
				if (GetWallSideCoordinate(other) < position)
				{
					before++;
				}
				else
				{
					after++;
				}
			}

			wall.wallOrder = before == 0 ? WallOrder.Start : (after == 0 ? WallOrder.End : WallOrder.Middle);
		}
	}

	float GetWallSideCoordinate(Wall _wall)
	{
		Vector3 middle = _wall.GetFacePoint(_wall.GetWallLength_base() / 2, 0);
		return _wall.wallOrientation == WallOrientation.Horizontal ? middle.x : middle.z;
	}

	void ProcessSize(Size _size)
	{
		if (_size == null)
		{
			return;
		}

		WallSize wallSize = _size as WallSize;
		WindowSize windowSize = _size as WindowSize;
		DoorSize doorSize = _size as DoorSize;
		if (wallSize != null && wallSize.wallParent != null)
		{
			wallSize.WallSizeProcess();
		}
		else if (windowSize != null && windowSize.window != null && windowSize.window.alignWall_01 != null)
		{
			windowSize.WindowSizeProcess(windowSize.window.alignWall_01);
		}
		else if (doorSize != null && doorSize.door != null && doorSize.door.alignWall_01 != null)
		{
			doorSize.DoorSizeProcess(doorSize.door.alignWall_01);
		}
	}

	/// <summary>
	/// Changes a wall's length by moving points along it. In a closed room every point at or past
	/// the wall's end (along its direction) moves, so the room stays closed and the walls next to
	/// it stretch; on an open line the end point and all after it move.
	/// </summary>
	public void ChangeWallLength(Wall _wall, float _length)
	{
		if (_wall.prevPoint == null || _wall.nextPoint == null)
		{
			return;
		}

		_length = Mathf.Clamp(_length, minLengthOfSide, maxLengthOfSide);

		Vector3 start = _wall.prevPoint.transform.position;
		Vector3 end = _wall.nextPoint.transform.position;
		start.y = 0;
		end.y = 0;
		Vector3 direction = (end - start).normalized;
		float delta = _length - Vector3.Distance(start, end);
		Vector3 shift = direction * delta;

		int endIndex = roomPoints.IndexOf(_wall.nextPoint);
		bool closed = walls.Count == roomPoints.Count && walls.Count > 0;

		if (closed)
		{
			float endProjection = Vector3.Dot(end - start, direction);
			foreach (Point point in roomPoints)
			{
				if (point == _wall.prevPoint)
				{
					continue;
				}
				Vector3 p = point.transform.position;
				p.y = 0;
				if (Vector3.Dot(p - start, direction) >= endProjection - 0.001f)
				{
					point.transform.position += shift;
				}
			}
		}
		else
		{
			for (int i = endIndex; i < roomPoints.Count; i++)
			{
				roomPoints[i].transform.position += shift;
			}
		}

		UpdateRoom();
	}

	#endregion

	#region Walls

	Transform GetRoomRoot()
	{
		if (roomRoot == null)
		{
			roomRoot = new GameObject("Room").transform;
			roomRoot.parent = links.miscRoot;
		}
		return roomRoot;
	}

	/// <summary>
	/// A wall object with its mesh, collider, tile roots and (with _withSize) length label;
	/// placed later by UpdateGeometry.
	/// </summary>
	Wall CreateWall(bool _withSize)
	{
		createdObjectsCounter++;
		GameObject wallObject = new GameObject("Wall");
		wallObject.transform.parent = GetRoomRoot();
		wallObject.layer = LayerMask.NameToLayer("Wall");

		Wall wall = wallObject.AddComponent<Wall>();
		wall.links = links;
		wall.wall_tr = wallObject.transform;
		wall.wallMeshFilter = wallObject.AddComponent<MeshFilter>();
		wall.wallRenderer = wallObject.AddComponent<MeshRenderer>();
		wall.wallRenderer.material = wallMaterial;
		wall.wallCollider = wallObject.AddComponent<BoxCollider>();
		wall.layoutOrientation = LayoutOrientation.Vertical;

		if (roomMode == RoomMode.Kitchen)
		{
			wall.SetWallThickness(WallThickness.Slim);
			wall.SetSpecialHeight(wallsHeight);
		}

		CreateTilesRoots(wall);

		if (_withSize)
		{
			WallSize wallSize = CreateSize<WallSize>("WallSize_" + createdObjectsCounter);
			wallSize.wallParent = wall;
			wall.wallSize = wallSize;
		}

		return wall;
	}

	void CreateTilesRoots(Wall _wall)
	{
		_wall.tilesRoot = new GameObject("TilesRoot").transform;
		_wall.tilesRoot.parent = GetRoomRoot();
		_wall.tilesRoot_sideBorders = new GameObject("TilesRoot_sideBorders").transform;
		_wall.tilesRoot_sideBorders.parent = GetRoomRoot();
	}

	/// <summary>
	/// A tileable face of a fixture (or one restored from a save): _position is its start on the
	/// floor side, _angle its rotation, _scale (1, height, length).
	/// </summary>
	public Wall CreateMiniWall(string _name, Vector3 _position, Vector3 _angle, Vector3 _scale, int _miniWallIndex, LayoutOrientation _layoutOrientation)
	{
		createdObjectsCounter++;
		GameObject wallObject = new GameObject(_name);
		wallObject.transform.parent = GetRoomRoot();
		wallObject.transform.position = _position;
		wallObject.transform.eulerAngles = _angle;
		wallObject.transform.localScale = _scale;
		wallObject.layer = LayerMask.NameToLayer("Wall");

		Wall wall = wallObject.AddComponent<Wall>();
		wall.links = links;
		wall.wall_tr = wallObject.transform;
		wall.isMiniWall = true;
		wall.miniWallIndex = _miniWallIndex;
		wall.layoutOrientation = _layoutOrientation;
		wall.wallThickness = WallThickness.Slim;
		wall.innerAngle = Mathf.Abs(Vector3.Dot(wall.wall_tr.right, Vector3.up)) > 0.5f ? InnerAngle.Flat : InnerAngle.Straight;
		wall.wallMeshFilter = wallObject.AddComponent<MeshFilter>();
		wall.wallRenderer = wallObject.AddComponent<MeshRenderer>();
		wall.wallRenderer.material = wallMaterial;
		wall.wallCollider = wallObject.AddComponent<BoxCollider>();
		CreateTilesRoots(wall);

		miniWalls.Add(wall);
		wall.UpdateGeometry();
		wall.GenerateMesh();
		return wall;
	}

	/// <summary>
	/// Destroys a wall with its tiles, tile roots, joint lines, camera, texture and label.
	/// </summary>
	void DestroyWall(Wall _wall)
	{
		if (_wall == null)
		{
			return;
		}

		foreach (Tile tile in _wall.tiles)
		{
			if (tile != null)
			{
				Destroy(tile.gameObject);
			}
		}
		_wall.tiles.Clear();

		foreach (Transform tr in new Transform[] { _wall.tilesRoot, _wall.tilesRoot_sideBorders, _wall.intervalLinesRoot, _wall.frameLinesRoot })
		{
			if (tr != null)
			{
				Destroy(tr.gameObject);
			}
		}

		_wall.DeleteWallRT();
		if (_wall.wallCamera != null)
		{
			Destroy(_wall.wallCamera.gameObject);
		}

		if (_wall.wallSize != null)
		{
			sizes.Remove(_wall.wallSize);
			Destroy(_wall.wallSize.gameObject);
		}

		foreach (Item item in new List<Item>(items))
		{
			if (item != null && (item.alignWall_01 == _wall || item.alignWall_02 == _wall) && (item.roomItem_01.roomItemType == ItemType.Window || item.roomItem_01.roomItemType == ItemType.Door))
			{
				DestroyItem(item);
			}
		}

		if (wallForHollow == _wall)
		{
			wallForHollow = null;
		}

		Destroy(_wall.gameObject);
	}

	#endregion

	#region Sizes

	T CreateSize<T>(string _name) where T : Size
	{
		GameObject sizeObject = new GameObject(_name);
		sizeObject.transform.parent = GetRoomRoot();

		T size = sizeObject.AddComponent<T>();
		size.links = links;
		size.extensionLineLeft = CreateSizePart("ExtensionLineLeft", sizeObject.transform);
		size.extensionLineRight = CreateSizePart("ExtensionLineRight", sizeObject.transform);
		size.sizeLineArrowLeft = CreateSizePart("SizeLineArrowLeft", sizeObject.transform);
		size.sizeLineArrowRight = CreateSizePart("SizeLineArrowRight", sizeObject.transform);
		size.sizeLineMiddle = CreateSizePart("SizeLineMiddle", sizeObject.transform);
		size.outSizeLine = CreateSizePart("OutSizeLine", sizeObject.transform);
		size.sizeField = CreateSizePart("SizeField", sizeObject.transform);

		sizes.Add(size);
		return size;
	}

	Transform CreateSizePart(string _name, Transform _parent)
	{
		GameObject part = new GameObject(_name);
		part.transform.parent = _parent;
		part.transform.localPosition = Vector3.zero;
		part.AddComponent<MeshFilter>().mesh = CreateBoxMesh(new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f));
		part.AddComponent<MeshRenderer>().enabled = false;
		return part.transform;
	}

	/// <summary>
	/// Picks the label being typed into (null for none); the previous one shows its value again.
	/// </summary>
	public void SelectWallSize(Size _size)
	{
		if (selectedSize != null && selectedSize != _size)
		{
			selectedSize.textReseted = false;
			selectedSize.SetTexfieldvalue_size_needReset(true);
		}

		selectedSize = _size;
		Size.nowEdit = _size != null;

		if (_size != null)
		{
			_size.textReseted = false;
		}
	}

	void DestroySize(Size _size)
	{
		if (_size == null)
		{
			return;
		}
		sizes.Remove(_size);
		if (selectedSize == _size)
		{
			SelectWallSize(null);
		}
		Destroy(_size.gameObject);
	}

	#endregion

	#region Mode

	public void SetRoomMode(RoomMode _roomMode)
	{
		roomMode = _roomMode;
	}

	/// <summary>
	/// Going to TuneWalls gives every kitchen wall its camera, fresh height fields and a mesh,
	/// and asks the walls window to fit its zoom once.
	/// </summary>
	public void SetKitchenCreateStep(KitchenCreateStep _kitchenCreateStep)
	{
		kitchenCreateStep = _kitchenCreateStep;

		if (_kitchenCreateStep == KitchenCreateStep.TuneWalls)
		{
			foreach (Wall wall in walls)
			{
				wall.CreateWallCamera();
				wall.enteredHeight_needReset = true;
				wall.UpdateGeometry();
				wall.GenerateMesh();
			}
			links.guiManager.kitchenWallsZoom_needReset = true;
		}
		else
		{
			onSelectWallForHollow = false;
		}
	}

	#endregion

	#region Items

	/// <summary>
	/// Puts a window into _wall at _position metres from its start, _bottom metres above the
	/// floor, _size (width, height). Null when it does not fit: it must keep minWindowSpace from
	/// both wall ends and stay below the top of the wall.
	/// </summary>
	public Item InsertWindow(Wall _wall, float _position, float _bottom, Vector2 _size)
	{
		if (_wall == null || roomItems.Count <= 9)
		{
			return null;
		}

		float length = _wall.GetWallLength_base();
		if (_size.x <= 0 || _size.y <= 0 || _bottom < 0 || _size.x > length - minWindowSpace * 2 + 0.0001f || _bottom + _size.y > _wall.GetWallHeight_base() + 0.0001f)
		{
			return null;
		}

		Item window = CreateWallItem(_wall, roomItems[9], "Window");
		window.windowPosition = Mathf.Clamp(_position, minWindowSpace, length - _size.x - minWindowSpace);
		window.windowWidth = _size.x;
		window.windowHeight = _size.y;
		window.windowBottomLevel = _bottom;
		_wall.windows.Add(window);
		UpdateWallItem(window);

		WindowSize windowSize = CreateSize<WindowSize>("WindowSize_" + createdObjectsCounter);
		windowSize.isWindowSize = true;
		windowSize.window = window;
		ProcessSize(windowSize);

		return window;
	}

	/// <summary>
	/// Puts a door into _wall at _position metres from its start, _size (width, height). Null
	/// when it is wider than the wall or higher than it. With _updateRoom the room is refreshed
	/// at once.
	/// </summary>
	public Item InsertDoor(Wall _wall, float _position, Vector2 _size, bool _updateRoom)
	{
		if (_wall == null || roomItems.Count <= 10)
		{
			return null;
		}

		float length = _wall.GetWallLength_base();
		if (_size.x <= 0 || _size.y <= 0 || _size.x > length + 0.0001f || _size.y > _wall.GetWallHeight_base() + 0.0001f)
		{
			return null;
		}

		Item door = CreateWallItem(_wall, roomItems[10], "Door");
		door.doorPosition = Mathf.Clamp(_position, 0, length - _size.x);
		door.doorWidth = _size.x;
		door.doorHeight = _size.y;
		_wall.doors.Add(door);

		// The top-view icon: the swing of the door, drawn on the floor outside the wall.
		GameObject icon = new GameObject("TopIcon");
		icon.transform.parent = door.transform;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localRotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
		icon.AddComponent<MeshFilter>().mesh = CreateBoxMesh(Vector3.zero, new Vector3(1, 0.01f, 1));
		icon.AddComponent<MeshRenderer>().material = itemMaterial;
		door.topIcon = icon;
		UpdateWallItem(door);

		DoorSize doorSize = CreateSize<DoorSize>("DoorSize_" + createdObjectsCounter);
		doorSize.isDoorSize = true;
		doorSize.door = door;
		ProcessSize(doorSize);

		if (_updateRoom)
		{
			UpdateRoom();
		}

		return door;
	}

	Item CreateWallItem(Wall _wall, RoomItem _roomItem, string _name)
	{
		createdObjectsCounter++;
		GameObject itemObject = new GameObject(_name + "_" + createdObjectsCounter);
		itemObject.transform.parent = GetRoomRoot();
		itemObject.layer = LayerMask.NameToLayer(_roomItem.roomItemType == ItemType.Door ? "Door" : "Item");

		Item item = itemObject.AddComponent<Item>();
		item.links = links;
		item.roomItem_01 = _roomItem;
		item.alignWall_01 = _wall;

		GameObject body = new GameObject("Model");
		body.transform.parent = itemObject.transform;
		body.layer = itemObject.layer;
		body.AddComponent<MeshFilter>().mesh = CreateBoxMesh(new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 1, 1));
		MeshRenderer bodyRenderer = body.AddComponent<MeshRenderer>();
		bodyRenderer.material = itemMaterial;
		BoxCollider bodyCollider = body.AddComponent<BoxCollider>();
		bodyCollider.center = new Vector3(0, 0.5f, 0.5f);
		bodyCollider.size = Vector3.one;
		item.model = body;
		item.renderersForChangeColor.Add(bodyRenderer);
		TakeCatalogueItemColor(_roomItem, bodyRenderer);

		items.Add(item);
		return item;
	}

	/// <summary>
	/// A placed item takes the colour chosen for its catalogue item.
	/// </summary>
	void TakeCatalogueItemColor(RoomItem _roomItem, MeshRenderer _renderer)
	{
		if (_roomItem.model != null)
		{
			Item modelItem = _roomItem.model.GetComponent<Item>();
			if (modelItem != null && modelItem.renderersForChangeColor.Count > 0)
			{
				_renderer.material.color = modelItem.renderersForChangeColor[0].material.color;
			}
		}
	}

	/// <summary>
	/// Puts a window or door where its wall and position say, through the whole wall thickness.
	/// </summary>
	void UpdateWallItem(Item _item)
	{
		if (_item.alignWall_01 == null || _item.model == null)
		{
			return;
		}

		Wall wall = _item.alignWall_01;
		float length = wall.GetWallLength_base();
		float thickness = wall.GetWallThickness() + 0.02f;

		if (_item.roomItem_01.roomItemType == ItemType.Window)
		{
			_item.windowPosition = Mathf.Clamp(_item.windowPosition, 0, Mathf.Max(0, length - _item.windowWidth));
			_item.transform.position = wall.GetFacePoint(_item.windowPosition, _item.windowBottomLevel);
			_item.transform.rotation = wall.wall_tr.rotation;
			_item.model.transform.localPosition = new Vector3(-thickness / 2 + 0.01f, 0, 0);
			_item.model.transform.localScale = new Vector3(thickness, _item.windowHeight, _item.windowWidth);
			_item.itemSize = new Vector3(_item.windowWidth, _item.windowHeight, thickness);
		}
		else if (_item.roomItem_01.roomItemType == ItemType.Door)
		{
			_item.doorPosition = Mathf.Clamp(_item.doorPosition, 0, Mathf.Max(0, length - _item.doorWidth));
			_item.transform.position = wall.GetFacePoint(_item.doorPosition, 0);
			_item.transform.rotation = wall.wall_tr.rotation;
			_item.model.transform.localPosition = new Vector3(-thickness / 2 + 0.01f, 0, 0);
			_item.model.transform.localScale = new Vector3(thickness, _item.doorHeight, _item.doorWidth);
			_item.itemSize = new Vector3(_item.doorWidth, _item.doorHeight, thickness);
			if (_item.topIcon != null)
			{
				_item.topIcon.transform.localPosition = new Vector3(0, 0.01f, 0);
				_item.topIcon.transform.localScale = new Vector3(_item.doorWidth, 1, wallsWidth + _item.doorWidth);
			}
		}
		else
		{
			return;
		}

		_item.itemSize_half = _item.itemSize / 2;
		_item.UpdateItemPoints();
	}

	/// <summary>
	/// Keeps a fixture against its wall (a corner fixture in its corner) after the walls moved;
	/// its mini walls and their tiles move with it.
	/// </summary>
	void UpdateStandingItem(Item _item)
	{
		ItemType type = _item.roomItem_01.roomItemType;
		if (type == ItemType.Window || type == ItemType.Door || _item.alignWall_01 == null)
		{
			return;
		}

		Wall wall = _item.alignWall_01;
		Vector3 oldPosition = _item.transform.position;
		Quaternion oldRotation = _item.transform.rotation;

		float position = 0;
		if (_item.roomItem_01.roomItemAlignMode != ItemAlighMode.Corner)
		{
			position = Mathf.Clamp(_item.alignPosition, 0, Mathf.Max(0, wall.GetWallLength_base() - _item.itemSize.x));
		}
		Vector3 newPosition = wall.GetFacePoint(position, 0);
		Quaternion newRotation = wall.wall_tr.rotation;

		if (Vector3.Distance(oldPosition, newPosition) < 0.0001f && Quaternion.Angle(oldRotation, newRotation) < 0.01f)
		{
			return;
		}

		_item.transform.position = newPosition;
		_item.transform.rotation = newRotation;
		_item.UpdateItemPoints();

		Quaternion change = newRotation * Quaternion.Inverse(oldRotation);
		foreach (Wall miniWall in _item.miniWalls)
		{
			if (miniWall == null)
			{
				continue;
			}
			miniWall.transform.position = newPosition + change * (miniWall.transform.position - oldPosition);
			miniWall.transform.rotation = change * miniWall.transform.rotation;
			miniWall.UpdateGeometry();
		}
	}

	/// <summary>
	/// A new fixture from the catalogue, sized by roomItemSize and coloured like the catalogue
	/// model. It stands at the origin until PlaceItem puts it against a wall.
	/// </summary>
	public Item CreateItem(RoomItem _roomItem)
	{
		if (_roomItem == null)
		{
			return null;
		}

		createdObjectsCounter++;
		string bundleName = _roomItem.assetBundleName != string.Empty ? _roomItem.assetBundleName : _roomItem.roomItemType.ToString();
		GameObject itemObject = new GameObject(bundleName + "_" + createdObjectsCounter);
		itemObject.transform.parent = GetRoomRoot();
		itemObject.layer = LayerMask.NameToLayer("Item");

		Item item = itemObject.AddComponent<Item>();
		item.links = links;
		item.roomItem_01 = _roomItem;
		item.allowLayoutForItem = _roomItem.allowLayoutForItem;
		item.allowLayoutBehindItem = _roomItem.allowLayoutBehindItem;
		item.allowLayoutUnderItem = _roomItem.allowLayoutUnderItem;
		item.itemSize = new Vector3(_roomItem.roomItemSize.x, _roomItem.roomItemSize.y, _roomItem.roomItemSize.z);
		item.itemSize_half = item.itemSize / 2;

		// The body: along forward for the length, into the room (right) for the width, raised by
		// the height above the floor.
		GameObject body = new GameObject("Model");
		body.transform.parent = itemObject.transform;
		body.transform.localPosition = Vector3.zero;
		body.layer = itemObject.layer;
		body.AddComponent<MeshFilter>().mesh = CreateBoxMesh(new Vector3(0, _roomItem.roomItemSize.w, 0), new Vector3(item.itemSize.z, _roomItem.roomItemSize.w + item.itemSize.y, item.itemSize.x));
		MeshRenderer bodyRenderer = body.AddComponent<MeshRenderer>();
		bodyRenderer.material = itemMaterial;
		BoxCollider bodyCollider = body.AddComponent<BoxCollider>();
		bodyCollider.center = new Vector3(item.itemSize.z / 2, _roomItem.roomItemSize.w + item.itemSize.y / 2, item.itemSize.x / 2);
		bodyCollider.size = new Vector3(item.itemSize.z, item.itemSize.y, item.itemSize.x);
		item.model = body;
		item.renderersForChangeColor.Add(bodyRenderer);
		TakeCatalogueItemColor(_roomItem, bodyRenderer);

		item.UpdateItemPoints();
		items.Add(item);
		return item;
	}

	/// <summary>
	/// Stands a fixture on the floor at the plan point _point against the nearest wall (a corner
	/// item in the nearest corner, against both of its walls), inside the wall, and gives a bath
	/// or a box its tileable faces (mini walls 0 front, 1 start end, 2 far end, 3 top).
	/// </summary>
	public void PlaceItem(Item _item, Vector3 _point)
	{
		if (_item == null || walls.Count == 0)
		{
			return;
		}

		Vector3 point = new Vector3(_point.x, 0, _point.z);
		float length = _item.itemSize.x;

		if (_item.roomItem_01.roomItemAlignMode == ItemAlighMode.Corner)
		{
			Point nearest = null;
			float best = float.PositiveInfinity;
			foreach (Point roomPoint in roomPoints)
			{
				if (roomPoint.prevWall == null || roomPoint.nextWall == null)
				{
					continue;
				}
				Vector3 p = roomPoint.transform.position;
				p.y = 0;
				float distance = Vector3.Distance(p, point);
				if (distance < best)
				{
					best = distance;
					nearest = roomPoint;
				}
			}
			if (nearest == null)
			{
				return;
			}

			_item.alignWall_01 = nearest.nextWall;
			_item.alignWall_02 = nearest.prevWall;
			_item.alignPosition = 0;
			_item.transform.position = nearest.nextWall.GetFacePoint(0, 0);
			_item.transform.rotation = nearest.nextWall.wall_tr.rotation;
		}
		else
		{
			Wall nearest = null;
			float best = float.PositiveInfinity;
			float along = 0;
			foreach (Wall wall in walls)
			{
				Vector3 start = wall.GetFacePoint(0, 0);
				Vector3 forward = wall.wall_tr.forward;
				float wallLength = wall.GetWallLength_base();
				float projection = Mathf.Clamp(Vector3.Dot(point - start, forward), 0, wallLength);
				float distance = Vector3.Distance(start + forward * projection, point);
				if (distance < best)
				{
					best = distance;
					nearest = wall;
					along = projection;
				}
			}

			_item.alignWall_01 = nearest;
			_item.alignWall_02 = null;
			float position = Mathf.Clamp(along - length / 2, 0, Mathf.Max(0, nearest.GetWallLength_base() - length));
			_item.alignPosition = position;
			_item.transform.position = nearest.GetFacePoint(position, 0);
			_item.transform.rotation = nearest.wall_tr.rotation;
		}

		_item.UpdateItemPoints();
		CreateItemMiniWalls(_item);
	}

	void CreateItemMiniWalls(Item _item)
	{
		foreach (Wall miniWall in _item.miniWalls)
		{
			miniWalls.Remove(miniWall);
			DestroyWall(miniWall);
		}
		_item.miniWalls.Clear();

		ItemType type = _item.roomItem_01.roomItemType;
		if (type != ItemType.Bath && type != ItemType.HorizontalBox)
		{
			return;
		}

		Transform tr = _item.transform;
		Vector3 f = tr.forward;
		Vector3 r = tr.right;
		Vector3 u = tr.up;
		float length = _item.itemSize.x;
		float height = _item.itemSize.y;
		float width = _item.itemSize.z;
		float above = _item.roomItem_01.roomItemSize.w;
		Vector3 origin = tr.position + u * above;
		LayoutOrientation orientation = _item.alignWall_01 != null ? _item.alignWall_01.layoutOrientation : LayoutOrientation.Vertical;

		AddItemMiniWall(_item, 0, origin + r * width, f, u, new Vector3(1, height, length), orientation);
		AddItemMiniWall(_item, 1, origin, r, u, new Vector3(1, height, width), orientation);
		AddItemMiniWall(_item, 2, origin + f * length + r * width, -r, u, new Vector3(1, height, width), orientation);
		AddItemMiniWall(_item, 3, origin + u * height + r * width, f, -r, new Vector3(1, width, length), orientation);
	}

	void AddItemMiniWall(Item _item, int _index, Vector3 _position, Vector3 _forward, Vector3 _up, Vector3 _scale, LayoutOrientation _orientation)
	{
		Vector3 angle = Quaternion.LookRotation(_forward, _up).eulerAngles;
		Wall miniWall = CreateMiniWall("MiniWall_" + _item.name + "_" + _index, _position, angle, _scale, _index, _orientation);
		miniWall.miniWall_item = _item;
		_item.miniWalls.Add(miniWall);
	}

	void DestroyItem(Item _item)
	{
		if (_item == null)
		{
			return;
		}

		foreach (Wall miniWall in _item.miniWalls)
		{
			miniWalls.Remove(miniWall);
			DestroyWall(miniWall);
		}
		_item.miniWalls.Clear();

		foreach (Size size in new List<Size>(sizes))
		{
			WindowSize windowSize = size as WindowSize;
			DoorSize doorSize = size as DoorSize;
			if ((windowSize != null && windowSize.window == _item) || (doorSize != null && doorSize.door == _item))
			{
				DestroySize(size);
			}
		}

		if (_item.alignWall_01 != null)
		{
			_item.alignWall_01.windows.Remove(_item);
			_item.alignWall_01.doors.Remove(_item);
		}

		items.Remove(_item);
		if (selectedItem == _item)
		{
			selectedItem = null;
		}
		Destroy(_item.gameObject);
	}

	public void ClearDoors()
	{
		foreach (Item item in new List<Item>(items))
		{
			if (item != null && item.roomItem_01.roomItemType == ItemType.Door)
			{
				DestroyItem(item);
			}
		}
		links.general.SetNeedResetLayout(true, true);
		links.general.OnUpdateRoom();
	}

	public void ClearWindows()
	{
		foreach (Item item in new List<Item>(items))
		{
			if (item != null && item.roomItem_01.roomItemType == ItemType.Window)
			{
				DestroyItem(item);
			}
		}
		links.general.SetNeedResetLayout(true, true);
		links.general.OnUpdateRoom();
	}

	/// <summary>
	/// Removes every fixture (not windows and doors) with its mini walls.
	/// </summary>
	public void ClearItems()
	{
		foreach (Item item in new List<Item>(items))
		{
			if (item != null && item.roomItem_01.roomItemType != ItemType.Window && item.roomItem_01.roomItemType != ItemType.Door)
			{
				DestroyItem(item);
			}
		}
		items.RemoveAll(item => item == null);
		links.general.SetNeedResetLayout(true, true);
		links.general.OnUpdateRoom();
	}

	#endregion

	#region Geometry helpers

	/// <summary>
	/// A box mesh from _min to _max.
	/// </summary>
	public static Mesh CreateBoxMesh(Vector3 _min, Vector3 _max)
	{
		Vector3[] c = new Vector3[]
		{
			new Vector3(_min.x, _min.y, _min.z), new Vector3(_min.x, _max.y, _min.z), new Vector3(_max.x, _max.y, _min.z), new Vector3(_max.x, _min.y, _min.z),
			new Vector3(_min.x, _min.y, _max.z), new Vector3(_min.x, _max.y, _max.z), new Vector3(_max.x, _max.y, _max.z), new Vector3(_max.x, _min.y, _max.z)
		};
		int[][] faces = new int[][]
		{
			new int[] { 0, 1, 2, 3 }, new int[] { 7, 6, 5, 4 }, new int[] { 1, 5, 6, 2 },
			new int[] { 0, 3, 7, 4 }, new int[] { 4, 5, 1, 0 }, new int[] { 3, 2, 6, 7 }
		};

		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (int[] face in faces)
		{
			int index = vertices.Count;
			foreach (int corner in face)
			{
				vertices.Add(c[corner]);
			}
			triangles.AddRange(new int[] { index, index + 1, index + 2, index, index + 2, index + 3 });
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}

	/// <summary>
	/// Ear clipping of a simple polygon; returns index triples.
	/// </summary>
	public static List<int> Triangulate(List<Vector2> _polygon)
	{
		List<int> result = new List<int>();
		List<int> remaining = new List<int>();
		for (int i = 0; i < _polygon.Count; i++)
		{
			remaining.Add(i);
		}

		float area = 0;
		for (int i = 0; i < _polygon.Count; i++)
		{
			Vector2 a = _polygon[i];
			Vector2 b = _polygon[(i + 1) % _polygon.Count];
			area += a.x * b.y - b.x * a.y;
		}
		float orientation = area >= 0 ? 1 : -1;

		int guard = _polygon.Count * _polygon.Count + 10;
		while (remaining.Count > 3 && guard-- > 0)
		{
			bool clipped = false;
			for (int i = 0; i < remaining.Count; i++)
			{
				int prev = remaining[(i - 1 + remaining.Count) % remaining.Count];
				int current = remaining[i];
				int next = remaining[(i + 1) % remaining.Count];
				Vector2 a = _polygon[prev];
				Vector2 b = _polygon[current];
				Vector2 c = _polygon[next];

				float cross = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
				if (cross * orientation <= 0.0000001f)
				{
					continue;
				}

				bool inside = false;
				foreach (int other in remaining)
				{
					if (other == prev || other == current || other == next)
					{
						continue;
					}
					if (PointInTriangle(_polygon[other], a, b, c))
					{
						inside = true;
						break;
					}
				}
				if (inside)
				{
					continue;
				}

				result.Add(prev);
				result.Add(current);
				result.Add(next);
				remaining.RemoveAt(i);
				clipped = true;
				break;
			}

			if (!clipped)
			{
				break;
			}
		}

		if (remaining.Count == 3)
		{
			result.AddRange(remaining);
		}

		return result;
	}

	static bool PointInTriangle(Vector2 _p, Vector2 _a, Vector2 _b, Vector2 _c)
	{
		float d1 = (_p.x - _b.x) * (_a.y - _b.y) - (_a.x - _b.x) * (_p.y - _b.y);
		float d2 = (_p.x - _c.x) * (_b.y - _c.y) - (_b.x - _c.x) * (_p.y - _c.y);
		float d3 = (_p.x - _a.x) * (_c.y - _a.y) - (_c.x - _a.x) * (_p.y - _a.y);
		bool hasNegative = d1 < 0 || d2 < 0 || d3 < 0;
		bool hasPositive = d1 > 0 || d2 > 0 || d3 > 0;
		return !(hasNegative && hasPositive);
	}

	#endregion
}
