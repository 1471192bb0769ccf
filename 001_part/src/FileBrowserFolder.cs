using System.IO;

/// <summary>
/// A folder as the folder picker shows it: its full path, its own name, its parent folder (empty
/// at a root) and, for a link to a folder, where the link leads.
/// </summary>
public class FileBrowserFolder
{
	public string fullName = string.Empty;
	public string shortName = string.Empty;
	public string parent = string.Empty;
	public bool isLink;
	public string targetPath = string.Empty;

	public FileBrowserFolder(DirectoryInfo _directory)
	{
		fullName = _directory.FullName;
		shortName = _directory.Name;
		parent = _directory.Parent != null ? _directory.Parent.FullName : string.Empty;
		isLink = (_directory.Attributes & FileAttributes.ReparsePoint) != 0;
		// Opening a link's path opens the folder it leads to.
		targetPath = fullName;
	}
}
