using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A maker of tiles and its collections.
/// </summary>
public class Brand
{
	public string brandName = string.Empty;
	public Texture2D brandLogo;
	public List<Collection> collections = new List<Collection>();

	// State of the brand's row in the change-collection and change-brand windows.
	public bool opened_changeCollectionWindow;
	public Rect rect_changeCollectionWindow;
}
