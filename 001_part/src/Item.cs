using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A placed fixture, window or door. Windows and doors sit in alignWall_01 at windowPosition /
/// doorPosition metres from the wall start; other fixtures stand on the floor against
/// alignWall_01 (and alignWall_02 for corner items). itemPoints_world are the item's four
/// footprint corners on the floor, item_center its footprint centre, itemSize its length,
/// height and width.
/// </summary>
public class Item : MonoBehaviour
{
	public Links links;
	public RoomItem roomItem_01;
	public Wall alignWall_01;
	public Wall alignWall_02;

	public float doorPosition;
	public float doorWidth;
	public float doorHeight;
	public float windowPosition;
	public float windowWidth;
	public float windowHeight;
	public float windowBottomLevel;

	public List<Wall> miniWalls = new List<Wall>();
	public List<int> miniWalls_withoutTiles = new List<int>();

	public GameObject model;
	public GameObject topIcon;

	public Vector3[] itemPoints_world = new Vector3[4];
	public Vector3 item_center;
	public Vector3 itemSize;
	public Vector3 itemSize_half;

	// Distance of a fixture's start from the start of alignWall_01, so it stays there when the
	// wall moves; below 0 until known.
	public float alignPosition = -1;

	public bool allowLayoutForItem;
	public bool allowLayoutBehindItem;
	public bool allowLayoutUnderItem;

	public List<MeshRenderer> renderersForChangeColor = new List<MeshRenderer>();

	/// <summary>
	/// Puts the item and all its parts on _layer (the top icon keeps its own layer).
	/// </summary>
	public void SetItemLayer(int _layer)
	{
		SetLayerRecursively(transform, _layer);
	}

	void SetLayerRecursively(Transform _tr, int _layer)
	{
		if (topIcon != null && _tr == topIcon.transform)
		{
			return;
		}

		_tr.gameObject.layer = _layer;
		for (int i = 0; i < _tr.childCount; i++)
		{
			SetLayerRecursively(_tr.GetChild(i), _layer);
		}
	}

	/// <summary>
	/// Shows or hides the door's top-view icon.
	/// </summary>
	public void SetVisibilityTopIcon_item(bool _value)
	{
		if (topIcon == null)
		{
			return;
		}

		foreach (Renderer iconRenderer in topIcon.GetComponentsInChildren<Renderer>())
		{
			iconRenderer.enabled = _value;
		}
	}

	/// <summary>
	/// Shows or hides the item's own renderers (not the top icon, not its mini walls).
	/// </summary>
	public void SetVisibility_item(bool _value)
	{
		foreach (Renderer itemRenderer in GetComponentsInChildren<Renderer>())
		{
			if (topIcon != null && itemRenderer.transform.IsChildOf(topIcon.transform))
			{
				continue;
			}
			itemRenderer.enabled = _value;
		}
	}

	/// <summary>
	/// Recomputes the footprint (itemPoints_world, item_center) from the transform and itemSize:
	/// the item's origin is its back-left corner on the floor, length along forward, width
	/// along right.
	/// </summary>
	public void UpdateItemPoints()
	{
		Vector3 origin = transform.position;
		origin.y = 0;
		Vector3 forward = transform.forward;
		Vector3 right = transform.right;
		forward.y = 0;
		right.y = 0;
		forward.Normalize();
		right.Normalize();

		itemPoints_world = new Vector3[]
		{
			origin,
			origin + forward * itemSize.x,
			origin + forward * itemSize.x + right * itemSize.z,
			origin + right * itemSize.z
		};
		item_center = origin + forward * itemSize_half.x + right * itemSize_half.z;
	}
}
