/// <summary>
/// How a wall stands against the floor: Straight for an upright wall, Flat for a surface lying
/// parallel to the floor (the floor itself, the top of a box).
/// </summary>
public enum InnerAngle
{
	Straight,
	Flat
}
