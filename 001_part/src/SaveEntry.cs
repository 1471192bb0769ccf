/// <summary>
/// One line of the saves list: the user, the save's name and the time it was written.
/// </summary>
public class SaveEntry
{
	public string userName = string.Empty;
	public string saveName = string.Empty;
	public string saveTime = string.Empty;

	public SaveEntry (string _userName, string _saveName, string _saveTime)
	{
		userName = _userName;
		saveName = _saveName;
		saveTime = _saveTime;
	}
}
