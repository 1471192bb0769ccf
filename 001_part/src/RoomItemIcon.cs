using UnityEngine;

/// <summary>
/// A room item's icon in the fixtures list: its screen rect, recorded during the GUI pass so that
/// input can find the icon under the pointer outside the IMGUI groups.
/// </summary>
public class RoomItemIcon
{
	public Rect iconRect;
	public RoomItem roomItem;

	public RoomItemIcon(Rect _iconRect, RoomItem _roomItem)
	{
		iconRect = _iconRect;
		roomItem = _roomItem;
	}
}
