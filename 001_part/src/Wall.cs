using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wall of the room, the floor, or a mini wall of a fixture: anything tiles are laid on.
/// The transform (wall_tr) sits at the wall start on the tiled face: forward runs along the wall,
/// up is vertical, right points away from the tiled face into the room; the wall body lies
/// behind the face, from x = -thickness to 0. Its scale is (1, base height, base length), so a
/// local z of 1 is the wall end. The floor is a Wall turned so that right points up: forward
/// runs along world z, up along world -x, its transform at the (max x, min z) corner, unscaled;
/// its collider (in that frame) is a box as deep below the floor as the room is wide, so that
/// its size reads (room width, room width, room depth) and rays from above stop on the floor.
/// tilesRoot and tilesRoot_sideBorders are unscaled transforms at the face's bottom-left
/// corner with the wall's rotation (not children of the scaled wall); they follow the wall
/// when it moves.
/// </summary>
public class Wall : MonoBehaviour
{
	public Links links;
	public Transform wall_tr;
	public BoxCollider wallCollider;
	public MeshFilter wallMeshFilter;
	public MeshRenderer wallRenderer;

	public bool isFloor;
	public bool isMiniWall;
	public bool isMirror;
	public bool isInvisible;

	public WallOrientation wallOrientation;
	public WallOrder wallOrder = WallOrder.Middle;
	public LayoutOrientation layoutOrientation = LayoutOrientation.Vertical;
	public InnerAngle innerAngle = InnerAngle.Straight;
	public WallThickness wallThickness = WallThickness.Standart;

	public float specialHeight;
	public float tilesInterval;
	public Color tilesIntervalColor = Color.white;
	public float tilesRootCurrentAngle;
	public Transform tilesRoot;
	public Transform tilesRoot_sideBorders;

	public List<Tile> tiles = new List<Tile>();
	public List<BorderRow> borderRows = new List<BorderRow>();
	public List<BorderCross> borderCrosses = new List<BorderCross>();
	public List<Rect> cornerBorderRects = new List<Rect>();
	public List<Panno> pannos = new List<Panno>();
	public List<Hollow> hollows = new List<Hollow>();
	public List<Item> doors = new List<Item>();
	public List<Item> windows = new List<Item>();

	public Point prevPoint;
	public Point nextPoint;
	public Wall prevWall;
	public Wall nextWall;

	public int miniWallIndex = -1;
	public Item miniWall_item;

	public Vector3[] screenPoints = new Vector3[0];
	public Line[] screenLines = new Line[0];

	public Camera wallCamera;
	public RenderTexture wallRT;
	public Vector3[] wallVerticesInWorld = new Vector3[4];
	public Rect wallRectInViewport;
	public Vector2 mousePositionInRT;
	public bool onMouseOver;
	public string enteredHeight_kitchen = string.Empty;
	public bool enteredHeight_needReset = true;

	public WallSize wallSize;

	// Grout lines drawn as geometry: the segments along tile edges and the objects made for them.
	public List<Line> intervalPoints = new List<Line>();
	public Transform intervalLinesRoot;
	public Transform frameLinesRoot;

	Vector3 lastPosition;
	Quaternion lastRotation = Quaternion.identity;
	bool placed;

	#region Sizes

	/// <summary>
	/// Length from point to point (for the floor: its extent along world z).
	/// </summary>
	public float GetWallLength_base()
	{
		if (isFloor)
		{
			return wallCollider.size.z;
		}

		return transform.localScale.z;
	}

	/// <summary>
	/// Length of the tiled face. The wall points are the inner corners of the room, so the face
	/// runs exactly from point to point; the corner offsets only shape the back of the wall.
	/// </summary>
	public float GetWallLength_full()
	{
		return GetWallLength_base();
	}

	/// <summary>
	/// Height of the wall: the kitchen height when one is set, otherwise the room's wall height.
	/// Floors and mini walls keep it in their scale.
	/// </summary>
	public float GetWallHeight_base()
	{
		if (isFloor)
		{
			return wallCollider.size.y;
		}

		if (isMiniWall)
		{
			return transform.localScale.y;
		}

		if (specialHeight > 0)
		{
			return specialHeight;
		}

		return links.roomCreator.wallsHeight;
	}

	/// <summary>
	/// Height including the raised (Out) sections of a kitchen wall.
	/// </summary>
	public float GetWallHeight_full()
	{
		float result = GetWallHeight_base();
		float maxAdd = 0;

		foreach (Hollow hollow in hollows)
		{
			if (hollow.side == HollowMode.Out && hollow.height > maxAdd)
			{
				maxAdd = hollow.height;
			}
		}

		return result + maxAdd;
	}

	/// <summary>
	/// Thickness of the wall body behind the face.
	/// </summary>
	public float GetWallThickness()
	{
		if (isFloor)
		{
			return links.roomCreator.floorThickness;
		}

		return wallThickness == WallThickness.Slim ? links.roomCreator.wallsWidth_slim : links.roomCreator.wallsWidth;
	}

	/// <summary>
	/// Sets the base length; the room creator moves the points so the room stays closed.
	/// </summary>
	public void SetWallSize(float _length)
	{
		if (isMiniWall)
		{
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Max(_length, 0.01f));
			UpdateGeometry();
			GenerateMesh();
			return;
		}

		if (isFloor)
		{
			return;
		}

		links.roomCreator.ChangeWallLength(this, _length);
	}

	/// <summary>
	/// Kitchen height of this wall in metres, at least 1 cm; 0 keeps the room's height.
	/// </summary>
	public void SetSpecialHeight(float _height)
	{
		specialHeight = _height > 0 ? Mathf.Max(_height, 0.01f) : 0;
	}

	public void SetWallThickness(WallThickness _wallThickness)
	{
		wallThickness = _wallThickness;
	}

	public void SetTilesIntervalWidth(float _width)
	{
		tilesInterval = Mathf.Max(_width, 0f);
	}

	#endregion

	#region Appearance

	/// <summary>
	/// The wall's own colour, which shows through the joints between tiles.
	/// </summary>
	public void SetWallColor(Color _color)
	{
		if (wallRenderer != null)
		{
			wallRenderer.material.color = _color;
		}
	}

	public void SetWallRendererEnabled(bool _value)
	{
		if (wallRenderer != null)
		{
			wallRenderer.enabled = _value;
		}
	}

	/// <summary>
	/// Brings the wall in line with its points and heights (UpdateGeometry); with _updateLayout
	/// the room then gets a new layout, since the wall's face changed.
	/// </summary>
	public void WallProcess(bool _updateLayout)
	{
		UpdateGeometry();

		if (_updateLayout)
		{
			links.general.SetNeedResetLayout(true, true);
			links.general.OnUpdateRoom();
		}
	}

	/// <summary>
	/// Places the wall from its points (the floor from the room outline), keeps its scale in step
	/// with its height, moves the tile roots along with it, and refreshes the face corners, the
	/// hollow corners, the wall camera and the length label. Mini walls keep their transform.
	/// </summary>
	public void UpdateGeometry()
	{
		if (isFloor)
		{
			PlaceFloor();
		}
		else if (!isMiniWall)
		{
			if (prevPoint != null && nextPoint != null)
			{
				PlaceFromPoints();
			}
			transform.localScale = new Vector3(1, GetWallHeight_base(), transform.localScale.z);
		}

		FollowTilesRoots();
		UpdateOrientation();
		UpdateFaceVertices();
		UpdateWallCamera();

		if (wallSize != null)
		{
			wallSize.WallSizeProcess();
		}
	}

	void PlaceFromPoints()
	{
		Vector3 start = prevPoint.transform.position;
		Vector3 end = nextPoint.transform.position;
		start.y = 0;
		end.y = 0;
		Vector3 direction = end - start;
		float length = direction.magnitude;

		transform.position = start;
		if (length > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(direction / length, Vector3.up);
		}
		transform.localScale = new Vector3(1, GetWallHeight_base(), Mathf.Max(length, 0.001f));
	}

	void PlaceFloor()
	{
		List<Point> points = links.roomCreator.roomPoints;
		if (points.Count == 0)
		{
			return;
		}

		float minX = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float minZ = float.PositiveInfinity;
		float maxZ = float.NegativeInfinity;
		foreach (Point point in points)
		{
			Vector3 p = point.transform.position;
			minX = Mathf.Min(minX, p.x);
			maxX = Mathf.Max(maxX, p.x);
			minZ = Mathf.Min(minZ, p.z);
			maxZ = Mathf.Max(maxZ, p.z);
		}

		float width = Mathf.Max(maxX - minX, 0.001f);
		float depth = Mathf.Max(maxZ - minZ, 0.001f);
		transform.position = new Vector3(maxX, 0, minZ);
		transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.left);
		transform.localScale = Vector3.one;
		wallCollider.center = new Vector3(-width / 2, width / 2, depth / 2);
		wallCollider.size = new Vector3(width, width, depth);
	}

	/// <summary>
	/// Horizontal walls run along x in the plan; a mirror wall has the room on its far side in
	/// the plan (the bottom or the right wall).
	/// </summary>
	void UpdateOrientation()
	{
		if (isFloor)
		{
			return;
		}

		Vector3 forward = wall_tr.forward;
		Vector3 inside = wall_tr.right;
		if (Mathf.Abs(forward.x) >= Mathf.Abs(forward.z))
		{
			wallOrientation = WallOrientation.Horizontal;
			isMirror = inside.z > 0;
		}
		else
		{
			wallOrientation = WallOrientation.Vertical;
			isMirror = inside.x < 0;
		}
	}

	/// <summary>
	/// Moves both tile roots rigidly with the wall since the last call, so the layout stays
	/// where it was on the face.
	/// </summary>
	void FollowTilesRoots()
	{
		Vector3 position = wall_tr.position;
		Quaternion rotation = wall_tr.rotation;

		if (placed)
		{
			Quaternion change = rotation * Quaternion.Inverse(lastRotation);
			foreach (Transform root in new Transform[] { tilesRoot, tilesRoot_sideBorders })
			{
				if (root == null)
				{
					continue;
				}
				root.position = position + change * (root.position - lastPosition);
				root.rotation = change * root.rotation;
			}
		}
		else
		{
			foreach (Transform root in new Transform[] { tilesRoot, tilesRoot_sideBorders })
			{
				if (root == null)
				{
					continue;
				}
				root.position = position;
				root.rotation = rotation;
			}
			placed = true;
		}

		lastPosition = position;
		lastRotation = rotation;
	}

	/// <summary>
	/// Corners of the tiled face in the world (bottom start, top start, top end, bottom end) at
	/// full height, and the same for every hollow.
	/// </summary>
	void UpdateFaceVertices()
	{
		float length = GetWallLength_full();
		float height = GetWallHeight_full();
		wallVerticesInWorld = new Vector3[]
		{
			GetFacePoint(0, 0),
			GetFacePoint(0, height),
			GetFacePoint(length, height),
			GetFacePoint(length, 0)
		};

		float baseHeight = GetWallHeight_base();
		foreach (Hollow hollow in hollows)
		{
			float bottom = hollow.side == HollowMode.Out ? baseHeight : baseHeight - hollow.height;
			float top = hollow.side == HollowMode.Out ? baseHeight + hollow.height : baseHeight;
			hollow.verticesInWorld = new Vector3[]
			{
				GetFacePoint(hollow.hollowPosition, bottom),
				GetFacePoint(hollow.hollowPosition, top),
				GetFacePoint(hollow.hollowPosition + hollow.width, top),
				GetFacePoint(hollow.hollowPosition + hollow.width, bottom)
			};
		}
	}

	/// <summary>
	/// World point on the face, _along metres from the start and _up metres up.
	/// </summary>
	public Vector3 GetFacePoint(float _along, float _up)
	{
		return wall_tr.position + wall_tr.forward * _along + wall_tr.up * _up;
	}

	/// <summary>
	/// Builds the wall's mesh and collider. A wall is a row of boxes split where kitchen hollows
	/// begin and end, each as high as the wall with its hollows; its back is mitred by the corner
	/// offsets of its points. The floor is the room outline, triangulated. Mini walls are one box.
	/// </summary>
	public void GenerateMesh()
	{
		if (wallMeshFilter == null)
		{
			return;
		}

		float thickness = GetWallThickness();
		float length = Mathf.Max(GetWallLength_base(), 0.001f);
		float height = Mathf.Max(GetWallHeight_base(), 0.001f);

		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();

		if (isFloor)
		{
			AddFloorPolygon(vertices, triangles, thickness);
		}
		else
		{
			// Strip borders along the wall, in metres.
			List<float> cuts = new List<float>();
			cuts.Add(0);
			cuts.Add(length);
			foreach (Hollow hollow in hollows)
			{
				cuts.Add(Mathf.Clamp(hollow.hollowPosition, 0, length));
				cuts.Add(Mathf.Clamp(hollow.hollowPosition + hollow.width, 0, length));
			}
			cuts.Sort();

			float backStart = prevPoint != null && prevWall != null ? prevPoint.offsetNext : 0;
			float backEnd = length + (nextPoint != null && nextWall != null ? nextPoint.offsetPrev : 0);

			for (int i = 0; i < cuts.Count - 1; i++)
			{
				float z0 = cuts[i];
				float z1 = cuts[i + 1];
				if (z1 - z0 < 0.0001f)
				{
					continue;
				}

				float middle = (z0 + z1) / 2;
				float top = height;
				foreach (Hollow hollow in hollows)
				{
					if (middle > hollow.hollowPosition && middle < hollow.hollowPosition + hollow.width)
					{
						top += hollow.side == HollowMode.Out ? hollow.height : -hollow.height;
					}
				}
				top = Mathf.Max(top, 0);

				// The first and the last strip take the mitre at the back.
				float back0 = i == 0 ? backStart : z0;
				float back1 = i == cuts.Count - 2 ? backEnd : z1;

				AddStrip(vertices, triangles, thickness, z0 / length, z1 / length, back0 / length, back1 / length, top / height);
			}
		}

		Mesh mesh = new Mesh();
		mesh.name = name;
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		wallMeshFilter.mesh = mesh;

		if (wallCollider != null && !isFloor)
		{
			float fullHeight = GetWallHeight_full() / height;
			wallCollider.center = new Vector3(-thickness / 2, fullHeight / 2, 0.5f);
			wallCollider.size = new Vector3(thickness, fullHeight, 1);
		}

		UpdateFaceVertices();
	}

	/// <summary>
	/// One box of the wall in local units: the face from _z0 to _z1, the back from _back0 to
	/// _back1, from the floor to _top.
	/// </summary>
	void AddStrip(List<Vector3> _vertices, List<int> _triangles, float _thickness, float _z0, float _z1, float _back0, float _back1, float _top)
	{
		Vector3[] corners = new Vector3[]
		{
			new Vector3(0, 0, _z0),
			new Vector3(0, _top, _z0),
			new Vector3(0, _top, _z1),
			new Vector3(0, 0, _z1),
			new Vector3(-_thickness, 0, _back0),
			new Vector3(-_thickness, _top, _back0),
			new Vector3(-_thickness, _top, _back1),
			new Vector3(-_thickness, 0, _back1)
		};

		// Faces: front (the tiled side), back, top, bottom, start, end.
		AddQuad(_vertices, _triangles, corners[0], corners[1], corners[2], corners[3]);
		AddQuad(_vertices, _triangles, corners[7], corners[6], corners[5], corners[4]);
		AddQuad(_vertices, _triangles, corners[1], corners[5], corners[6], corners[2]);
		AddQuad(_vertices, _triangles, corners[0], corners[3], corners[7], corners[4]);
		AddQuad(_vertices, _triangles, corners[4], corners[5], corners[1], corners[0]);
		AddQuad(_vertices, _triangles, corners[3], corners[2], corners[6], corners[7]);
	}

	void AddQuad(List<Vector3> _vertices, List<int> _triangles, Vector3 _a, Vector3 _b, Vector3 _c, Vector3 _d)
	{
		int index = _vertices.Count;
		_vertices.Add(_a);
		_vertices.Add(_b);
		_vertices.Add(_c);
		_vertices.Add(_d);
		_triangles.Add(index);
		_triangles.Add(index + 1);
		_triangles.Add(index + 2);
		_triangles.Add(index);
		_triangles.Add(index + 2);
		_triangles.Add(index + 3);
	}

	/// <summary>
	/// The room outline as the floor's top face (local x = 0) and bottom face (x = -thickness),
	/// cut into triangles by ear clipping, which also handles L-shaped rooms.
	/// </summary>
	void AddFloorPolygon(List<Vector3> _vertices, List<int> _triangles, float _thickness)
	{
		List<Point> points = links.roomCreator.roomPoints;
		if (points.Count < 3)
		{
			return;
		}

		Vector3 origin = transform.position;

		List<Vector2> polygon = new List<Vector2>();
		foreach (Point point in points)
		{
			Vector3 p = point.transform.position;
			polygon.Add(new Vector2(origin.x - p.x, p.z - origin.z));
		}

		List<int> order = RoomCreator.Triangulate(polygon);
		int top = _vertices.Count;
		foreach (Vector2 p in polygon)
		{
			_vertices.Add(new Vector3(0, p.x, p.y));
		}
		int bottom = _vertices.Count;
		foreach (Vector2 p in polygon)
		{
			_vertices.Add(new Vector3(-_thickness, p.x, p.y));
		}
		for (int i = 0; i < order.Count; i += 3)
		{
			_triangles.Add(top + order[i]);
			_triangles.Add(top + order[i + 1]);
			_triangles.Add(top + order[i + 2]);
			_triangles.Add(bottom + order[i + 2]);
			_triangles.Add(bottom + order[i + 1]);
			_triangles.Add(bottom + order[i]);
		}
	}

	#endregion

	#region Layers

	public void SetWallLayer(string _layerName)
	{
		gameObject.layer = LayerMask.NameToLayer(_layerName);
	}

	public void SetWallLayer_tiles(string _layerName)
	{
		int layer = LayerMask.NameToLayer(_layerName);
		foreach (Tile tile in tiles)
		{
			if (tile != null)
			{
				SetLayerRecursively(tile.transform, layer);
			}
		}
	}

	public void SetWallLayer_doors(string _layerName)
	{
		int layer = LayerMask.NameToLayer(_layerName);
		foreach (Item door in doors)
		{
			if (door != null)
			{
				door.SetItemLayer(layer);
			}
		}
	}

	public void SetWallLayer_windows(string _layerName)
	{
		int layer = LayerMask.NameToLayer(_layerName);
		foreach (Item window in windows)
		{
			if (window != null)
			{
				window.SetItemLayer(layer);
			}
		}
	}

	public void SetWallLayer_intervalLines(string _layerName)
	{
		int layer = LayerMask.NameToLayer(_layerName);
		if (intervalLinesRoot != null)
		{
			SetLayerRecursively(intervalLinesRoot, layer);
		}
		if (frameLinesRoot != null)
		{
			SetLayerRecursively(frameLinesRoot, layer);
		}
	}

	void SetLayerRecursively(Transform _tr, int _layer)
	{
		_tr.gameObject.layer = _layer;
		for (int i = 0; i < _tr.childCount; i++)
		{
			SetLayerRecursively(_tr.GetChild(i), _layer);
		}
	}

	#endregion

	#region Neighbours

	public void SetPrevWall(Wall _wall)
	{
		prevWall = _wall;
	}

	public void SetNextWall(Wall _wall)
	{
		nextWall = _wall;
	}

	#endregion

	#region Kitchen

	/// <summary>
	/// Adds a section from the room creator's typed hollow sizes (millimetres: length, height,
	/// distance from the wall's left edge) in its current hollow mode, kept inside the wall.
	/// </summary>
	public void CreateHollow()
	{
		RoomCreator roomCreator = links.roomCreator;
		float length = GetWallLength_base();

		Hollow hollow = new Hollow();
		hollow.wall = this;
		hollow.side = roomCreator.hollowMode;
		hollow.width = Mathf.Clamp(Tools.TrimStringToFloat_float(roomCreator.hollowSize[0]) / 1000f, 0.01f, length);
		hollow.height = Mathf.Max(Tools.TrimStringToFloat_float(roomCreator.hollowSize[1]) / 1000f, 0.01f);
		if (hollow.side == HollowMode.In)
		{
			hollow.height = Mathf.Min(hollow.height, GetWallHeight_base());
		}
		hollow.hollowPosition = Mathf.Clamp(Tools.TrimStringToFloat_float(roomCreator.hollowSize[2]) / 1000f, 0, length - hollow.width);

		hollows.Add(hollow);
		GenerateMesh();
		UpdateWallCamera();

		links.general.SetNeedResetLayout(true, true);
		links.general.OnUpdateRoom();
	}

	/// <summary>
	/// An orthographic camera in front of the tiled face that frames the whole wall; it renders
	/// into wallRT for the kitchen walls window.
	/// </summary>
	public void CreateWallCamera()
	{
		if (wallCamera != null)
		{
			return;
		}

		GameObject cameraObject = new GameObject("WallCamera_" + name);
		cameraObject.transform.parent = links.miscRoot;
		wallCamera = cameraObject.AddComponent<Camera>();
		wallCamera.orthographic = true;
		wallCamera.nearClipPlane = 0.01f;
		wallCamera.farClipPlane = 10f;
		wallCamera.enabled = false;
		wallCamera.cullingMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Tile");
		UpdateWallCamera();
	}

	void UpdateWallCamera()
	{
		if (wallCamera == null)
		{
			return;
		}

		float length = GetWallLength_full();
		float height = GetWallHeight_full();
		Vector3 center = GetFacePoint(length / 2, height / 2);
		wallCamera.transform.position = center + wall_tr.right * 1;
		wallCamera.transform.rotation = Quaternion.LookRotation(-wall_tr.right, wall_tr.up);

		float aspect = wallCamera.aspect > 0 ? wallCamera.aspect : length / Mathf.Max(height, 0.001f);
		wallCamera.orthographicSize = Mathf.Max(height / 2, length / 2 / Mathf.Max(aspect, 0.001f)) * 1.05f;
	}

	/// <summary>
	/// Frees the wall camera's texture; the kitchen walls window makes a new one at its next size.
	/// </summary>
	public void DeleteWallRT()
	{
		if (wallRT == null)
		{
			return;
		}

		if (wallCamera != null)
		{
			wallCamera.targetTexture = null;
		}
		wallRT.Release();
		Destroy(wallRT);
		wallRT = null;
	}

	#endregion

	#region Joints

	/// <summary>
	/// Collects the joint segments of this wall: the four edges of every tile on it (with
	/// _onlyVisible, hidden tiles are left out). Edges shared by two tiles are kept once.
	/// </summary>
	public void CalcIntervalPoints(bool _onlyVisible)
	{
		intervalPoints.Clear();
		foreach (Tile tile in tiles)
		{
			if (tile == null || (_onlyVisible && tile.isTileHidden))
			{
				continue;
			}

			Vector3[] corners = GetTileCorners(tile);
			for (int i = 0; i < 4; i++)
			{
				Vector3 a = corners[i];
				Vector3 b = corners[(i + 1) % 4];
				bool exists = false;
				foreach (Line line in intervalPoints)
				{
					if ((Vector3.Distance(line.pointA, a) < 0.0005f && Vector3.Distance(line.pointB, b) < 0.0005f) || (Vector3.Distance(line.pointA, b) < 0.0005f && Vector3.Distance(line.pointB, a) < 0.0005f))
					{
						exists = true;
						break;
					}
				}
				if (!exists)
				{
					intervalPoints.Add(new Line(a, b));
				}
			}
		}
	}

	/// <summary>
	/// Replaces the joint lines of this wall with thin strips _width wide along intervalPoints.
	/// </summary>
	public void CreateIntervalLinesForWall(Material _material, float _width)
	{
		if (intervalLinesRoot != null)
		{
			Destroy(intervalLinesRoot.gameObject);
		}
		intervalLinesRoot = new GameObject("IntervalLines_" + name).transform;
		intervalLinesRoot.parent = links.roomCreator.roomRoot;

		foreach (Line line in intervalPoints)
		{
			CreateLineObject(intervalLinesRoot, line, _material, Mathf.Max(_width, 0.001f));
		}
		SetLayerRecursively(intervalLinesRoot, gameObject.layer);
	}

	/// <summary>
	/// Replaces the frame drawn around the selected tile with its four edges.
	/// </summary>
	public void CreateFrameLinesForTile(Tile _tile, Material _material)
	{
		if (frameLinesRoot != null)
		{
			Destroy(frameLinesRoot.gameObject);
		}
		frameLinesRoot = new GameObject("FrameLines_" + name).transform;
		frameLinesRoot.parent = links.roomCreator.roomRoot;

		Vector3[] corners = GetTileCorners(_tile);
		float width = Mathf.Max(tilesInterval, 0.002f);
		for (int i = 0; i < 4; i++)
		{
			CreateLineObject(frameLinesRoot, new Line(corners[i], corners[(i + 1) % 4]), _material, width);
		}
		SetLayerRecursively(frameLinesRoot, gameObject.layer);
	}

	/// <summary>
	/// The tile's four corners in the world, from its mesh bounds (so the pivot does not matter),
	/// or from its centre and tileSize when it has no mesh.
	/// </summary>
	Vector3[] GetTileCorners(Tile _tile)
	{
		MeshFilter meshFilter = _tile.GetComponent<MeshFilter>();
		Transform tr = _tile.transform;
		if (meshFilter != null && meshFilter.sharedMesh != null)
		{
			Bounds bounds = meshFilter.sharedMesh.bounds;
			// The tile lies in its local x-y plane, facing along z.
			return new Vector3[]
			{
				tr.TransformPoint(new Vector3(bounds.min.x, bounds.min.y, bounds.max.z)),
				tr.TransformPoint(new Vector3(bounds.min.x, bounds.max.y, bounds.max.z)),
				tr.TransformPoint(new Vector3(bounds.max.x, bounds.max.y, bounds.max.z)),
				tr.TransformPoint(new Vector3(bounds.max.x, bounds.min.y, bounds.max.z))
			};
		}

		Vector3 halfAlong = wall_tr.forward * _tile.tileSize.x / 2;
		Vector3 halfUp = wall_tr.up * _tile.tileSize.y / 2;
		Vector3 center = tr.position;
		return new Vector3[] { center - halfAlong - halfUp, center - halfAlong + halfUp, center + halfAlong + halfUp, center + halfAlong - halfUp };
	}

	void CreateLineObject(Transform _parent, Line _line, Material _material, float _width)
	{
		Vector3 direction = _line.pointB - _line.pointA;
		float length = direction.magnitude;
		if (length < 0.0001f)
		{
			return;
		}

		GameObject lineObject = new GameObject("IntervalLine");
		lineObject.transform.parent = _parent;
		// Slightly in front of the face so the strip is not hidden inside the tiles.
		lineObject.transform.position = (_line.pointA + _line.pointB) / 2 + wall_tr.right * 0.001f;
		lineObject.transform.rotation = Quaternion.LookRotation(direction / length, wall_tr.right);
		lineObject.transform.localScale = new Vector3(_width, 0.0005f, length);
		lineObject.AddComponent<MeshFilter>().mesh = RoomCreator.CreateBoxMesh(new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f));
		MeshRenderer lineRenderer = lineObject.AddComponent<MeshRenderer>();
		lineRenderer.material = _material;
		lineRenderer.material.color = tilesIntervalColor;
	}

	#endregion
}
