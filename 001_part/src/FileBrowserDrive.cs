/// <summary>
/// A drive as the folder picker lists it: its name and the path of its root folder.
/// </summary>
public class FileBrowserDrive
{
	public string name = string.Empty;
	public string path = string.Empty;
}
