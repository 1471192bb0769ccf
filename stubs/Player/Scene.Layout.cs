// Stand-in for the scene's inspector values of Layouter and Budgeter: what the scene file would
// hold for them (the tile materials, the joint colours with their swatches, the tile sizes the
// layout works with, the budget's scrap options).
using System.Collections.Generic;
using UnityEngine;

public partial class Scene
{
	partial void FillLayout()
	{
		// Tile materials: glossy and matt, for walls and for the floor, and the two of the old
		// graphics mode.
		layouter.tileMaterial_gloss = new Material(Shader.Find("Standard"));
		layouter.tileMaterial_gloss.name = "Tile_Gloss";
		layouter.tileMaterial_gloss_floor = new Material(Shader.Find("Standard"));
		layouter.tileMaterial_gloss_floor.name = "Tile_Gloss_Floor";
		layouter.tileMaterial_mat = new Material(Shader.Find("Standard"));
		layouter.tileMaterial_mat.name = "Tile_Mat";
		layouter.tileMaterial_mat_floor = new Material(Shader.Find("Standard"));
		layouter.tileMaterial_mat_floor.name = "Tile_Mat_Floor";
		layouter.tileMaterial_oldGraphic_01 = new Material(Shader.Find("Diffuse"));
		layouter.tileMaterial_oldGraphic_01.name = "Tile_OldGraphic_01";
		layouter.tileMaterial_oldGraphic_02 = new Material(Shader.Find("Diffuse"));
		layouter.tileMaterial_oldGraphic_02.name = "Tile_OldGraphic_02";

		// Joint colours: ten swatches in one row of the joints window; the tenth swatch also shows
		// the custom colour.
		layouter.tilesIntervalColors = new List<Color>
		{
			Color.white, new Color(0.93f, 0.91f, 0.86f), new Color(0.85f, 0.85f, 0.85f), new Color(0.65f, 0.65f, 0.65f), new Color(0.45f, 0.45f, 0.45f),
			new Color(0.25f, 0.25f, 0.25f), Color.black, new Color(0.76f, 0.65f, 0.5f), new Color(0.55f, 0.4f, 0.28f), new Color(0.6f, 0.72f, 0.8f)
		};
		layouter.tileColorIcons = new Texture2D[layouter.tilesIntervalColors.Count];
		for (int i = 0; i < layouter.tileColorIcons.Length; i++)
		{
			layouter.tileColorIcons[i] = Blank(58, 58);
		}

		// Metres: a visible part narrower than 1 cm is not bought; tiles are 8 mm thick; joints
		// change by 0.5 mm up to 20 mm; the grid moves by 5 mm a step.
		layouter.minTileWidthHeight = 0.01f;
		layouter.tileDepth = 0.008f;
		layouter.tilesIntervalStep = 0.0005f;
		layouter.tilesIntervalMax = 0.02f;
		layouter.moveTilesStep = 0.005f;
		layouter.applyForAllWalls_moveTiles = false;
		layouter.applyForAllWalls_setTilesIntervals = true;

		// Budget: no scraps counted until the user turns them on in the scraps window.
		budgeter.allowColorForScaprs = false;
		budgeter.allowScrapsForFaces = false;
		budgeter.allowScrapsForDecors = false;
		budgeter.allowScrapsForBorders = false;
	}
}
