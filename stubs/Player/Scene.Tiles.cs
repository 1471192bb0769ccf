// Stand-in for the scene's inspector values of the tile base: Parser, CollectionEditor, FileBrowser
// and WebParser as the scene would set them.
using UnityEngine;

public partial class Scene
{
	partial void FillTiles()
	{
		// The image a tile shows while it has none of its own (blank art).
		parser.tileTextureDefault = Blank(8, 8);
		// The folder of the Online mode's config.conf inside the data folder.
		parser.onlineDataFolderName = "Online";
		parser.sizeScale = 0.001f;
		parser.zipsWebUri = "http://prinevel.example/uploads/collections/";
		parser.allowOnlineFakeBase = false;
		parser.onlineFakeBaseDirectoryUri = string.Empty;

		collectionEditor.defaultTicSize_face = new Vector2(0.2f, 0.3f);
		collectionEditor.zipsBrowserMode = 1;

		fileBrowser.thumbnailSize = 256;

		webParser.imageExtensions = new System.Collections.Generic.List<string>() { ".jpg", ".jpeg", ".png", ".gif" };
	}
}
