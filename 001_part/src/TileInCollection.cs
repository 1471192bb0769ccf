using UnityEngine;

/// <summary>
/// One kind of tile of a collection, in one orientation. The vertical and the horizontal copy of a
/// tile share their ID. Sizes are in metres (x = width, y = height); the base holds millimetres and
/// Parser.sizeScale turns them into metres.
/// </summary>
public class TileInCollection
{
	public string ticName = string.Empty;
	public string ticID = string.Empty;
	public string ticArticle = string.Empty;
	public string ticBrandName = string.Empty;
	public string ticCollectionName = string.Empty;
	public string ticCollectionIndex = string.Empty;
	public TicType ticType = TicType.Face;
	public string ticType_russianName = string.Empty;
	public string ticUnits = string.Empty;
	// Local file of the tile's image.
	public string ticImageUri = string.Empty;
	// Address of the image as the base or the store gives it: a file name inside the collection's
	// folder, or a web address.
	public string ticImageWebUri = string.Empty;

	public LayoutOrientation ticOrientation = LayoutOrientation.Vertical;
	// Orientation of the image as it was loaded: a wider-than-tall image is horizontal.
	public LayoutOrientation ticImageStartOrientation = LayoutOrientation.Vertical;
	public TicLightness ticLightness = TicLightness.None;

	public Vector2 ticSize;
	public float ticPrice;
	public float ticAreaInBox;
	public int ticCountInBox;
	public float ticRemainingCountInStore;
	public int ticReserveCountTiles;
	public bool ticAllowDefaultReservePercent = true;

	public bool ticIsDummy;
	public bool ticIsDummyTexture;
	public bool ticIsCreatedByUser;
	public bool ticIsClonedBorderOrDecor;
	public bool imageEdited;

	public Texture2D ticTexture_horizontal;
	public Texture2D ticTexture_vertical;
	public Material ticMaterial_horizontal;
	public Material ticMaterial_vertical;
	public Material ticMaterial_horizontal_floor;
	public Material ticMaterial_vertical_floor;

	public Texture2D[] pannoTextures;
	public Vector2 pannoSize;

	// Collection editor: the size fields' own text, and the state of the row's drop-downs.
	public string textfieldvalue_editcollection_ticSizeX = string.Empty;
	public string textfieldvalue_editcollection_ticSizeY = string.Empty;
	public bool textfieldvalue_editcollection_ticSizeX_needReset = true;
	public bool textfieldvalue_editcollection_ticSizeY_needReset = true;
	public bool opened_comboboxType_editCollection;
	public bool opened_comboboxUnits_editCollection;
	public Rect rect_comboboxType_editCollection;
	public Rect rect_comboboxUnits_editCollection;

	/// <summary>
	/// Sets the reserve of this tile kind to an absolute count of tiles.
	/// </summary>
	public void ChangeReserveCount(int _count)
	{
		ticReserveCountTiles = _count;
	}

	/// <summary>
	/// True when the reference holds a tile kind.
	/// </summary>
	public static bool Exists(TileInCollection _tic)
	{
		return _tic != null;
	}

	/// <summary>
	/// A copy of every value; textures and materials are shared with the original.
	/// </summary>
	public TileInCollection Clone()
	{
		return (TileInCollection)MemberwiseClone();
	}
}
