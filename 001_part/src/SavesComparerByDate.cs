using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Orders saves newest first by their "dd-MM-yyyy_HH-mm-ss" time; an empty or unreadable time
/// counts as the oldest.
/// </summary>
public class SavesComparerByDate : IComparer<SaveEntry>
{
	public int Compare (SaveEntry _a, SaveEntry _b)
	{
		return GetTime (_b.saveTime).CompareTo (GetTime (_a.saveTime));
	}

	DateTime GetTime (string _saveTime)
	{
		DateTime time;
		if (DateTime.TryParseExact (_saveTime, "dd-MM-yyyy_HH-mm-ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
		{
			return time;
		}
		return DateTime.MinValue;
	}
}
