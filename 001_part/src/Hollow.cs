using UnityEngine;

/// <summary>
/// A section of a kitchen wall's top edge: side Out raises the wall by height over width metres,
/// side In cuts it down by height. hollowPosition is the distance of its left edge from the wall
/// start. verticesInWorld are its four corners on the tiled face (bottom-left, top-left,
/// top-right, bottom-right), set by Wall.GenerateMesh.
/// </summary>
public class Hollow
{
	public Wall wall;
	public float hollowPosition;
	public float width;
	public float height;
	public HollowMode side;

	public Vector3[] verticesInWorld = new Vector3[4];
	public Rect rectInViewport;
	public bool onMouseOver;
}
