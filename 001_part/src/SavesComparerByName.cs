using System;
using System.Collections.Generic;

/// <summary>
/// Orders saves by name, ignoring case.
/// </summary>
public class SavesComparerByName : IComparer<SaveEntry>
{
	public int Compare (SaveEntry _a, SaveEntry _b)
	{
		return string.Compare (_a.saveName, _b.saveName, StringComparison.OrdinalIgnoreCase);
	}
}
