using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel picture laid over pannoCountX by pannoCountY cells of a wall. Each of its tiles shows
/// the piece of the picture given by its pannoIndex; the budget counts the whole panno as one piece.
/// </summary>
public class Panno
{
	public int pannoCountX;
	public int pannoCountY;
	// "vertical" or "horizontal": which texture of the tile kind the picture is cut from.
	public string pannoOrientation = "vertical";
	// Size in metres of the cells the panno covers.
	public Vector2 pannoTileSize;
	public List<Tile> pannoTiles = new List<Tile>();
}
