using UnityEngine;

/// <summary>
/// One tile laid on a wall, the floor or a mini wall. Its GameObject is a child of the wall's
/// tilesRoot and carries a MeshFilter, a MeshRenderer and a BoxCollider (so a ray finds it). Its
/// local scale is the tile's full size (width, height, depth) in metres; the cropping keeps the
/// transform as it is and cuts the mesh and the collider down to the visible part, whose size is
/// tileSize.
/// </summary>
public class Tile : MonoBehaviour
{
	public TileInCollection tic;
	public Wall tileWall;
	public TileType tileType;

	// The visible size after cropping, in metres, along the tile's own width and height.
	public Vector2 tileSize;
	// Fully covered (by a door, a window, an item...) or outside its wall: not laid, not bought.
	public bool isTileHidden;
	// A visible sliver narrower than layouter.minTileWidthHeight: not bought.
	public bool isTileSmall;
	// Budgeter: the tile's offcut may still serve another tile.
	public bool allowScrap = true;

	// -1 when the tile is not part of a panno.
	public int pannoIndex = -1;
	public Panno panno;

	public BorderAlign borderAlign = BorderAlign.None;
	public BorderRow borderRow;
	public BorderCross borderCross;
	public bool isBorderDummy;
	public SideBorderDummy isSideBorderDummy = SideBorderDummy.Noside;

	public bool isOneBorder;
	public bool isOneCornerBorder;
	public bool isOverDecor;
	public bool isEstrella;

	// Indexed by Side (Left, Up, Right, Down); Saver fills them by index.
	public Tile[] oneBorderTiles = new Tile[4];
	public Tile[] oneCornerBorderTiles = new Tile[4];
	public Tile[] estrellaTiles = new Tile[4];

	public Tile parentBorder;
	public Tile childOverDecor;

	// Rotation of the picture on the tile, in degrees (0, 90, 180, 270).
	public float textureAngle;
	public bool croppedByOneBorders;
	// Local position before a one-border moved the tile.
	public Vector3 originalPosition;

	// The visible part of the tile in its local unit square (-0.5..0.5 on x and y).
	[HideInInspector]
	public Rect visibleRect = new Rect(-0.5f, -0.5f, 1f, 1f);

	//--------------------------------------------

	public void SetSharedMaterial(Material _material)
	{
		Renderer tileRenderer = GetComponent<Renderer>();

		if (tileRenderer != null && _material != null)
		{
			tileRenderer.sharedMaterial = _material;
		}
	}

	//--------------------------------------------

	/// <summary>
	/// Cuts the tile's mesh and collider down to _visibleRect (in the local unit square) and shows
	/// or hides the tile. The picture is not stretched: each vertex keeps the texture coordinate of
	/// its place on the full tile, turned by textureAngle.
	/// </summary>
	public void SetVisiblePart(Rect _visibleRect, bool _visible)
	{
		visibleRect = _visibleRect;

		MeshFilter meshFilter = GetComponent<MeshFilter>();

		if (meshFilter != null)
		{
			Mesh mesh = meshFilter.sharedMesh;

			if (mesh == null)
			{
				mesh = new Mesh();
				mesh.name = "tile";
				meshFilter.sharedMesh = mesh;
			}

			// The face looks out of the wall, along the tile's local -z.
			Vector3[] vertices = new Vector3[]
			{
				new Vector3(visibleRect.xMin, visibleRect.yMin, -0.5f),
				new Vector3(visibleRect.xMin, visibleRect.yMax, -0.5f),
				new Vector3(visibleRect.xMax, visibleRect.yMax, -0.5f),
				new Vector3(visibleRect.xMax, visibleRect.yMin, -0.5f)
			};

			Vector2[] uv = new Vector2[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				uv[i] = GetTextureCoordinate(vertices[i].x + 0.5f, vertices[i].y + 0.5f);
			}

			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
		}

		BoxCollider boxCollider = GetComponent<BoxCollider>();

		if (boxCollider != null)
		{
			boxCollider.center = new Vector3(visibleRect.center.x, visibleRect.center.y, 0);
			boxCollider.size = new Vector3(visibleRect.width, visibleRect.height, 1);
			boxCollider.enabled = _visible;
		}

		Renderer tileRenderer = GetComponent<Renderer>();

		if (tileRenderer != null)
		{
			tileRenderer.enabled = _visible;
		}
	}

	//--------------------------------------------

	// Texture coordinate of the point (_x, _y) of the full tile (0..1 each), with the picture
	// turned by textureAngle about the tile's centre.
	Vector2 GetTextureCoordinate(float _x, float _y)
	{
		int quarterTurns = Mathf.RoundToInt(textureAngle / 90f) % 4;

		if (quarterTurns < 0)
		{
			quarterTurns += 4;
		}

		for (int i = 0; i < quarterTurns; i++)
		{
			float x = _x;
			_x = _y;
			_y = 1f - x;
		}

		return new Vector2(_x, _y);
	}
}
