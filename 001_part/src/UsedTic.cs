using System.Collections.Generic;

/// <summary>
/// One line of the tiles in use: a tile kind and the tiles laid with it. The layouter keeps one per
/// tile kind object; Budgeter copies and merges them into the budget lines and fills the counts,
/// areas, boxes and costs.
/// </summary>
public class UsedTic
{
	public TileInCollection tic;
	public List<Tile> tiles = new List<Tile>();
	public List<Scrap> scraps = new List<Scrap>();

	public int countTiles_withoutReserve;
	public int countTiles_reserve;
	public int countTiles_withReserve;

	public int countBoxes_withoutReserve;
	public int countBoxes_reserve;
	public int countBoxes_withReserve;

	// Square metres.
	public float areaTiles_withoutReserve;
	public float areaTiles_reserve;
	public float areaTiles_withReserve;

	public float costTiles_withoutReserve;
	public float costTiles_reserve;
	public float costTiles_withReserve;
}
