using System;
using System.Collections.Generic;

/// <summary>
/// Orders tile kinds by name (case-insensitive, current culture), then by orientation.
/// </summary>
public class TicsComparerByName : IComparer<TileInCollection>
{
	public int Compare(TileInCollection _a, TileInCollection _b)
	{
		int result = string.Compare(_a.ticName, _b.ticName, StringComparison.CurrentCultureIgnoreCase);
		if (result == 0)
		{
			result = string.Compare(_a.ticID, _b.ticID, StringComparison.CurrentCultureIgnoreCase);
		}
		if (result == 0)
		{
			result = ((int)_b.ticOrientation).CompareTo((int)_a.ticOrientation);
		}
		return result;
	}
}
