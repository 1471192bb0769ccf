using UnityEngine;

/// <summary>
/// An offcut left over when a tile is cut: its size in metres (x width, y height), the tile kind it
/// is of and the tile it was cut from. Budgeter shrinks scrapSize in place as it is used.
/// </summary>
public class Scrap
{
	public Vector3 scrapSize;
	public TileInCollection scrapTIC;
	public Tile scrapTile;
}
