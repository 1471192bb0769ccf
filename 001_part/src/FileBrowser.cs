using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The file browser behind two windows. The folder picker (save, load and prints folders) walks
/// currentDirectory_fileBrowser with its drives and computers; the image browser of the collection
/// editor walks currentDirectory_fileBrowser_mobile with the image files in it, their thumbnails
/// and the files chosen or cropped there.
/// </summary>
public class FileBrowser : MonoBehaviour
{
	public Links links;

	public FileBrowserMode fileBrowserMode = FileBrowserMode.TilesImages;

	// Folder picker.
	public FileBrowserFolder currentDirectory_fileBrowser;
	public List<FileBrowserFolder> folders_fileBrowser = new List<FileBrowserFolder>();
	public string[] imageFiles_fileBrowser = new string[0];
	public List<FileBrowserDrive> drives_fileBrowser = new List<FileBrowserDrive>();
	// Computers of the network. Their shares are not browsed here: the list stays empty.
	public List<string> computers_fileBrowser = new List<string>();
	public string currentComputer_fileBrowser = string.Empty;
	public string enteredComputer_fileBrowser = string.Empty;
	public bool onChangeDrive;
	public bool onChangeComputer;
	// Set when the lists change, so that the window skips its rows for the rest of that pass.
	public bool onChangeDirectory_fileBrowser;

	// Image browser.
	public string currentDirectory_fileBrowser_mobile = string.Empty;
	public string[] folders_fileBrowser_mobile = new string[0];
	public string[] files_fileBrowser_mobile = new string[0];
	// Thumbnails of files_fileBrowser_mobile, by the same index (null until loaded).
	public Texture2D[] fileTextures_imageBrowser = new Texture2D[0];
	public List<string> selectedFiles_fileBrowser_mobile = new List<string>();
	public List<string> cropedFiles_fileBrowser_mobile = new List<string>();
	public List<Texture2D> cropedImages_fileBrowser_mobile = new List<Texture2D>();
	public float lastTimeSelectImage;

	public int thumbnailSize = 256;

	static readonly string[] imageExtensions = new string[] { ".png", ".jpg", ".jpeg" };

	bool browserWasOpened;

	void Start()
	{
		if (currentDirectory_fileBrowser == null)
		{
			ChangeCurrentDirectory(Application.dataPath);
		}
		if (currentDirectory_fileBrowser_mobile == string.Empty)
		{
			ChangeCurrentDirectory_Mobile(Application.dataPath);
		}
	}

	void Update()
	{
		// On opening, the browser reads its folder again and starts with nothing selected: the
		// folder picker starts in the folder its mode sets (the saves or the prints folder) when
		// that folder exists.
		bool browserOpened = links.guiManager.onShowFileBrowser;
		if (browserOpened && !browserWasOpened)
		{
			onChangeDrive = false;
			onChangeComputer = false;
			selectedFiles_fileBrowser_mobile.Clear();
			if (fileBrowserMode == FileBrowserMode.TilesImages)
			{
				if (Directory.Exists(currentDirectory_fileBrowser_mobile))
				{
					ChangeCurrentDirectory_Mobile(currentDirectory_fileBrowser_mobile);
				}
				else
				{
					ChangeCurrentDirectory_Mobile(Application.dataPath);
				}
			}
			else
			{
				// The Mobile and Terminal picker walks the folder of the image browser.
				bool mobilePicker = links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Terminal;
				string folder = mobilePicker ? currentDirectory_fileBrowser_mobile : currentDirectory_fileBrowser != null ? currentDirectory_fileBrowser.fullName : Application.dataPath;
				if (fileBrowserMode == FileBrowserMode.PrintDirectory && Directory.Exists(links.parser.printsFolderUri))
				{
					folder = links.parser.printsFolderUri;
				}
				else if (fileBrowserMode != FileBrowserMode.PrintDirectory && Directory.Exists(links.saver.savesFolderUri))
				{
					folder = links.saver.savesFolderUri;
				}
				if (mobilePicker)
				{
					ChangeCurrentDirectory_Mobile(folder);
				}
				else
				{
					ChangeCurrentDirectory(folder);
				}
			}
		}
		browserWasOpened = browserOpened;
	}

	//=============================================================
	// Folder picker

	/// <summary>
	/// Opens a folder: its subfolders and image files become the lists. A folder that cannot be
	/// read leaves everything as it was and shows the resource-unavailable window.
	/// </summary>
	public void ChangeCurrentDirectory(string _uri)
	{
		try
		{
			DirectoryInfo directory = new DirectoryInfo(_uri);
			List<FileBrowserFolder> folders = new List<FileBrowserFolder>();
			DirectoryInfo[] subdirectories = directory.GetDirectories();
			Array.Sort(subdirectories, delegate(DirectoryInfo _a, DirectoryInfo _b) { return string.Compare(_a.Name, _b.Name, StringComparison.CurrentCultureIgnoreCase); });
			foreach (DirectoryInfo subdirectory in subdirectories)
			{
				if ((subdirectory.Attributes & FileAttributes.Hidden) != 0 || subdirectory.Name.StartsWith("."))
				{
					continue;
				}
				folders.Add(new FileBrowserFolder(subdirectory));
			}
			string[] images = GetImageFiles(directory.FullName);

			currentDirectory_fileBrowser = new FileBrowserFolder(directory);
			folders_fileBrowser = folders;
			imageFiles_fileBrowser = images;
			links.guiManager.fileBrowser_directories_scrollValue = 0;
			onChangeDirectory_fileBrowser = true;
		}
		catch (Exception e)
		{
			print("Папка недоступна: " + _uri + " " + e.Message);
			links.guiManager.onShowResourceUnavailableWindow = true;
		}
	}

	/// <summary>
	/// Opens the root folder of a drive and leaves the drive list.
	/// </summary>
	public void ChangeCurrentDrive(string _drive)
	{
		onChangeDrive = false;
		onChangeDirectory_fileBrowser = true;
		ChangeCurrentDirectory(_drive);
	}

	/// <summary>
	/// Chooses a computer and shows its drives: this computer's for an empty name, "localhost" or
	/// its own name; another computer's shares are not browsed, so its list is empty.
	/// </summary>
	public void ChangeCurrentComputer(string _computer)
	{
		string computer = _computer.Trim().TrimStart('\\', '/');
		currentComputer_fileBrowser = IsLocalComputer(computer) ? string.Empty : computer;
		onChangeComputer = false;
		onChangeDrive = true;
		onChangeDirectory_fileBrowser = true;
		drives_fileBrowser = GetListDrives(currentComputer_fileBrowser);
	}

	/// <summary>
	/// The drives of a computer: for this computer, its ready drives (their root folders); for
	/// another computer none, since network shares are not browsed.
	/// </summary>
	public List<FileBrowserDrive> GetListDrives(string _computer)
	{
		List<FileBrowserDrive> drives = new List<FileBrowserDrive>();
		if (!IsLocalComputer(_computer))
		{
			return drives;
		}
		foreach (DriveInfo drive in DriveInfo.GetDrives())
		{
			try
			{
				if (!drive.IsReady || drive.DriveType == DriveType.Ram || drive.DriveType == DriveType.Unknown)
				{
					continue;
				}
				FileBrowserDrive item = new FileBrowserDrive();
				item.name = drive.Name;
				item.path = drive.RootDirectory.FullName;
				drives.Add(item);
			}
			catch (Exception e)
			{
				print("Диск недоступен: " + drive.Name + " " + e.Message);
			}
		}
		if (drives.Count == 0)
		{
			FileBrowserDrive root = new FileBrowserDrive();
			root.name = root.path = Path.GetPathRoot(Application.dataPath);
			drives.Add(root);
		}
		return drives;
	}

	/// <summary>
	/// The computers of the network: none can be listed here.
	/// </summary>
	public void GetListComputers()
	{
		computers_fileBrowser = new List<string>();
		links.guiManager.fileBrowser_computers_scrollValue = 0;
	}

	/// <summary>
	/// Takes the open folder as the saves, load or prints folder (by the browser's mode) and
	/// closes the browser.
	/// </summary>
	public void ApplyCurrentDirectory()
	{
		if (currentDirectory_fileBrowser == null)
		{
			return;
		}
		ApplyDirectory(currentDirectory_fileBrowser.fullName);
	}

	//=============================================================
	// Image browser

	/// <summary>
	/// Opens a folder in the image browser: its subfolders and image files, and the thumbnails of
	/// those images (loaded over the next frames).
	/// </summary>
	public void ChangeCurrentDirectory_Mobile(string _uri)
	{
		DirectoryInfo directory = new DirectoryInfo(_uri);
		List<string> folders = new List<string>();
		foreach (DirectoryInfo subdirectory in directory.GetDirectories())
		{
			if ((subdirectory.Attributes & FileAttributes.Hidden) != 0 || subdirectory.Name.StartsWith("."))
			{
				continue;
			}
			folders.Add(subdirectory.FullName);
		}
		folders.Sort(StringComparer.CurrentCultureIgnoreCase);
		// Images are listed only where they are chosen; the folder modes show folders alone.
		string[] files = fileBrowserMode == FileBrowserMode.TilesImages ? GetImageFiles(directory.FullName) : new string[0];

		currentDirectory_fileBrowser_mobile = directory.FullName;
		folders_fileBrowser_mobile = folders.ToArray();
		files_fileBrowser_mobile = files;
		fileTextures_imageBrowser = new Texture2D[files.Length];
		links.guiManager.fileBrowser_directories_scrollValue = 0;
		links.guiManager.fileBrowser_files_scrollValue = 0;
		onChangeDirectory_fileBrowser = true;

		StopAllCoroutines();
		StartCoroutine(GetTexturesThumbnailsForFolder_Mobile(currentDirectory_fileBrowser_mobile));
	}

	/// <summary>
	/// Takes the open folder of the image browser as the saves, load or prints folder (by the
	/// browser's mode) and closes the browser.
	/// </summary>
	public void ApplyCurrentDirectory_Mobile()
	{
		ApplyDirectory(currentDirectory_fileBrowser_mobile);
	}

	/// <summary>
	/// Fills fileTextures_imageBrowser for the files of _uri, a file a frame: the cropped image of a
	/// file cropped before, else a thumbnail of the file. Stops when another folder is opened.
	/// </summary>
	public IEnumerator GetTexturesThumbnailsForFolder_Mobile(string _uri)
	{
		string[] files = files_fileBrowser_mobile;
		Texture2D[] textures = fileTextures_imageBrowser;
		for (int i = 0; i < files.Length; i++)
		{
			if (currentDirectory_fileBrowser_mobile != _uri || files != files_fileBrowser_mobile)
			{
				yield break;
			}
			int cropIndex = cropedFiles_fileBrowser_mobile.IndexOf(files[i]);
			if (cropIndex != -1)
			{
				textures[i] = GetThumbnail(cropedImages_fileBrowser_mobile[cropIndex]);
			}
			else if (textures[i] == null)
			{
				Texture2D texture = LoadTexture(files[i]);
				if (texture != null)
				{
					textures[i] = GetThumbnail(texture);
					if (textures[i] != texture)
					{
						Destroy(texture);
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// The image of a file: its cropped image when it was cropped, else the file read (null when it
	/// does not read as an image).
	/// </summary>
	public Texture2D GetTextureByUri(string _uri)
	{
		int cropIndex = cropedFiles_fileBrowser_mobile.IndexOf(_uri);
		if (cropIndex != -1)
		{
			return cropedImages_fileBrowser_mobile[cropIndex];
		}
		return LoadTexture(_uri);
	}

	//=============================================================

	void ApplyDirectory(string _uri)
	{
		string directory = _uri;
		if (!directory.EndsWith(General.directorySeparator))
		{
			directory += General.directorySeparator;
		}
		FileBrowserMode mode = fileBrowserMode;
		links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);

		if (mode == FileBrowserMode.SaveDirectory)
		{
			links.saver.savesFolderUri = directory;
			links.saver.CheckSaves_offline(0);
		}
		else if (mode == FileBrowserMode.LoadDirectory)
		{
			links.saver.savesFolderUri = directory;
			links.saver.CheckSaves_offline(1);
		}
		else if (mode == FileBrowserMode.PrintDirectory)
		{
			links.parser.printsFolderUri = directory;
		}
	}

	static bool IsLocalComputer(string _computer)
	{
		return _computer == string.Empty || _computer == "." || string.Equals(_computer, "localhost", StringComparison.OrdinalIgnoreCase)
			|| string.Equals(_computer, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
	}

	static string[] GetImageFiles(string _uri)
	{
		List<string> files = new List<string>();
		foreach (string file in Directory.GetFiles(_uri))
		{
			if (Array.IndexOf(imageExtensions, Path.GetExtension(file).ToLowerInvariant()) != -1)
			{
				files.Add(file);
			}
		}
		files.Sort(StringComparer.CurrentCultureIgnoreCase);
		return files.ToArray();
	}

	Texture2D LoadTexture(string _uri)
	{
		try
		{
			Texture2D texture = new Texture2D(8, 8, TextureFormat.ARGB32, false);
			if (texture.LoadImage(File.ReadAllBytes(_uri)))
			{
				return texture;
			}
			Destroy(texture);
		}
		catch (Exception e)
		{
			print("Изображение не прочитано: " + _uri + " " + e.Message);
		}
		return null;
	}

	/// <summary>
	/// The image itself when it fits thumbnailSize, else a copy scaled down to fit it.
	/// </summary>
	Texture2D GetThumbnail(Texture2D _texture)
	{
		int width = _texture.width;
		int height = _texture.height;
		if (width <= thumbnailSize && height <= thumbnailSize)
		{
			return _texture;
		}
		float scale = Mathf.Min((float)thumbnailSize / width, (float)thumbnailSize / height);
		int newWidth = Mathf.Max(1, Mathf.RoundToInt(width * scale));
		int newHeight = Mathf.Max(1, Mathf.RoundToInt(height * scale));
		Color[] source = _texture.GetPixels();
		Color[] pixels = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			int sourceY = Mathf.Min(height - 1, (int)(y / scale));
			for (int x = 0; x < newWidth; x++)
			{
				int sourceX = Mathf.Min(width - 1, (int)(x / scale));
				pixels[y * newWidth + x] = source[sourceY * width + sourceX];
			}
		}
		Texture2D thumbnail = new Texture2D(newWidth, newHeight, TextureFormat.ARGB32, false);
		thumbnail.SetPixels(pixels);
		thumbnail.Apply();
		return thumbnail;
	}
}
