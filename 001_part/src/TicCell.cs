using UnityEngine;

/// <summary>
/// One cell of the palette: the tile kind it shows and the screen rects of its parts, recorded
/// while it is drawn so that clicks and drags outside the GUI groups can find it.
/// </summary>
public class TicCell
{
	public TileInCollection tic;
	public bool isTicCellVertical = true;
	public bool isTicCellHidden;
	public bool isTicCellWithShortName;
	public Rect ticCellRect;
	public Rect ticCellNameRect;
	public Rect ticCellRotateRect;
}
