/// <summary>
/// One of the four areas next to a border cross (left, right, bottom, top), in the coordinates of
/// its wall's tile grid, in metres, and whether it is already filled.
/// </summary>
public class AreaOfBorderCross
{
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
	public bool filled;
	public int prevBorderCrossID = -1;
	public int nextBorderCrossID = -1;
}
