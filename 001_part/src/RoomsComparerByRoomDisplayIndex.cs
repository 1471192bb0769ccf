using System.Collections.Generic;

/// <summary>
/// Orders standard rooms by roomDisplayIndex, then by roomIndex.
/// </summary>
public class RoomsComparerByRoomDisplayIndex : IComparer<StandartRoom>
{
	public int Compare(StandartRoom _a, StandartRoom _b)
	{
		int result = _a.roomDisplayIndex.CompareTo(_b.roomDisplayIndex);
		if (result == 0)
		{
			result = _a.roomIndex.CompareTo(_b.roomIndex);
		}
		return result;
	}
}
