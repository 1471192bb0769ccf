using System.Collections.Generic;

/// <summary>
/// A row (or, for a vertical border, a column) of border tiles across a wall. A horizontal border
/// splits the wall's face tiles into the zone below it (Face_01) and the zone above it (Face_02).
/// Bounds are in the coordinates of the wall's tile grid, in metres.
/// </summary>
public class BorderRow
{
	public BorderAlign borderAlign;
	public TileType tileType;
	public TileInCollection tic;
	public bool isSideBorder;
	public int borderRowID;
	// Height of the border row's bottom edge above the floor, in metres.
	public float borderRowHeightFloor;

	public float borderRow_xMin;
	public float borderRow_xMax;
	public float borderRow_yMin;
	public float borderRow_yMax;
	public float borderRow_width;
	public float borderRow_height;

	public List<int> borderCrossesID = new List<int>();
	public List<Tile> tiles = new List<Tile>();
}
