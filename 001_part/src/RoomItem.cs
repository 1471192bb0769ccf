using System;
using UnityEngine;

/// <summary>
/// One entry of the fixtures catalogue (windows, doors, baths...). Sizes are in metres:
/// roomItemSize[0] length, [1] height, [2] width (depth), [3] height above the floor.
/// roomItemEnteredSize holds the same four as typed, in millimetres.
/// </summary>
[Serializable]
public class RoomItem
{
	public ItemType roomItemType;
	public ItemAlighMode roomItemAlignMode;
	public Vector4 roomItemSize;
	public Vector4 roomItemDefaultSize;
	public string[] roomItemEnteredSize = new string[] { "0", "0", "0", "0" };

	public bool allowLayoutForItem;
	public bool allowLayoutBehindItem;
	public bool allowLayoutUnderItem;
	public bool allowLayoutOptions;
	public bool allowLayoutOnThisRoomItem;

	public bool allowOverHeight;
	public bool allowHeightToCeilButton;
	public bool allowOverHeightToCeilButton;
	public bool disableThickness;

	public GameObject model;
	public string assetBundleName = string.Empty;
	public Texture2D guiIcon_01;

	public bool roomItemDisabled;
	public bool roomItemDisabledInWeb;
	public bool roomItemDisabledInWebGL;

	/// <summary>
	/// Stores one typed size (millimetres) at _index, 0..3 as in roomItemSize.
	/// </summary>
	public void ChangeEnteredSize(string _value, int _index)
	{
		roomItemEnteredSize[_index] = _value;
	}
}
