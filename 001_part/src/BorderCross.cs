using UnityEngine;

/// <summary>
/// The place where a horizontal and a vertical border row of one wall cross. The crossing cell holds
/// dummyTile; the neighbouring crosses are kept by ID and the areas between them as
/// AreaOfBorderCross.
/// </summary>
public class BorderCross
{
	public int borderCrossID;
	// The crossing cell, in the coordinates of the wall's tile grid, in metres.
	public Rect innerArea;

	public BorderRow borderRow_horizontal;
	public BorderRow borderRow_vertical;

	public TileInCollection tic_horizontal;
	public TileInCollection tic_vertical;
	public Tile dummyTile;

	public int leftBorderCrossID = -1;
	public int rightBorderCrossID = -1;
	public int bottomBorderCrossID = -1;
	public int topBorderCrossID = -1;

	public AreaOfBorderCross leftCrossArea;
	public AreaOfBorderCross rightCrossArea;
	public AreaOfBorderCross bottomCrossArea;
	public AreaOfBorderCross topCrossArea;
}
