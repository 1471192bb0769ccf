/*
 * Renders a design project as page images and sends them to a printer, to PNG files or to JPEG
 * byte arrays. LaunchExport is a coroutine that chooses the page scale, the output format and the
 * printer, shows a wait window and disables the in-scene camera. With the demo flag that
 * ProcessStart sets, it then calls DemoPrint, which turns each dummyPrints texture into a
 * System.Drawing Image and routes that page. FinishPrint then starts the external print utility
 * when alternative printing is on, restores the camera and GUI, records statistics and can call
 * ClearMemory. pageTexture, pageImage, memoryStream and printDocument are shared across these
 * steps for each page and are released during cleanup.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

using System.Drawing;
using System.Drawing.Printing;

public class Exporter : MonoBehaviour
{
	public Links links;
	public ExportRoot exportRoot;

	public GameObject budget_textMesh_prefab;
	private List<TextMesh> budget_textMeshes = new List<TextMesh>();

	private List<Transform> budget_back_middles_general = new List<Transform>();
	private List<Transform> budget_back_middles_also = new List<Transform>();

	public Material intervalLineMat;
	public Material frameLineMat;

	public Texture2D logoForExport;

	Texture2D pageTexture;
	RenderTexture abstractRT;

	Image pageImage;

	//Print doc
	private int currentPageIndex = 0;
	[HideInInspector]
	public string currentPrinter = string.Empty;
	PrintDocument printDocument;
	MemoryStream memoryStream;

	private string dateTime = "new folder";

	private float heightWallLetter = 0.46f;

	/// <summary>
	/// Fraction of the full page size, kept between 0.3 and 1 by LaunchExport.
	/// </summary>
	private float pageSizePercent = 1f;
	/// <summary>
	/// JPEG quality on the 0–100 scale, cast to int when pages are encoded.
	/// </summary>
	private float jpgQuality = 80f;

	private float pageWidth;
	private float pageHeight;

	//Page extra size
	private float pageWidth_default = 3508f;
	private float pageHeight_default = 2480f;

	private Camera camera_panoram;
	private Camera camera_floor;
	private Camera camera_wall;

	//Rects
	private Rect rect_logo;
	private Rect rect_collectionName;
	private Rect rect_itemName;
	private Rect rect_panoram_left;
	private Rect rect_panoram_right;
	private Rect rect_remark;
	private Rect rect_remarkExtra;
	private Rect rect_pageIndex;

	private Rect rect_floor;
	private Rect rect_budget;
	private Rect rect_allWalls;
	private Rect rect_tableSizes;
	private Rect rect_advertisement;

	//Budget
	private int countPages;
	private float budgetHeight;

	private float columnIndexWidth;
	private float columnNameWidth;
	private float columnNameWidthDefault;
	private float columnCollectionIndexWidth;
	private float columnUnitsWidth;
	private float columnCountWithoutReserveWidth;
	private float columnCountReserveWidth;
	private float columnCountWithReserveWidth;
	private float columnPriceWidth;
	private float columnCostWidth;

	private List<BudgetItem> budgetItems_tiles = new List<BudgetItem>() ;
	private List<BudgetItem> budgetItems_also = new List<BudgetItem>();

	private bool onJPG = false;
	private bool allowCropPageBottom = false;

	private float offsetWallImages = 0f;

	private float charactersize_01 = 0f;
	private float charactersize_02 = 0f;
	private float charactersize_03 = 0f;

	private float charactersize_01_default = 4f;
	private float charactersize_02_default = 3f;
	private float charactersize_03_default = 4.8f;

	private bool version_full = false;
	private bool version_demo = false;
	private bool version_vkz = false;

	/// <summary>
	/// Each texture becomes one page; DemoPrint rotates the first two by 90 degrees.
	/// </summary>
	public Texture2D[] dummyPrints = new Texture2D[3];

	private PrintTarget printTarget = PrintTarget.Paper;
	private bool allowClearAfterFinish = false;

	//Utility
	[HideInInspector]
	public string[] printers_printersWindow = new string[0];
	/// <summary>
	/// Stays empty on platforms other than the Windows editor and player.
	/// </summary>
	private string printerFolderUri = string.Empty;

	[HideInInspector]
	public bool onPrint = false;

	private int lastBackRowColor = 0;

	//JBOX
	private List<Item> boxesForPrint = new List<Item>();
	private int countBoxesPerPage = 2;
	private int currentBoxForPrint = 0;
	private int countPagesForBoxes = 0;

	[HideInInspector]
	public bool isTerminalMailSend = false;

	public void ProcessStart()
	{
		version_full = false;
		version_demo = false;
		version_vkz = false;

		version_demo = true;

		UpdatePrinters();

		FindPrinterFolder ();
	}

	/// <summary>
	/// The editor uses a fixed path on drive C; a player build goes three directories above its
	/// data folder. Both end in the utility's printer folder.
	/// </summary>
	private void FindPrinterFolder()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			printerFolderUri = "C:" + General.directorySeparator + "Prinevel_Terminal" + General.directorySeparator + "Утилиты" +General.directorySeparator + "Принтер" + General.directorySeparator;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			printerFolderUri = new DirectoryInfo (Application.dataPath).Parent.Parent.Parent.FullName + General.directorySeparator + "Утилиты" +General.directorySeparator + "Принтер" + General.directorySeparator;
		}
	}

    public IEnumerator LaunchExport( PrintTarget _printTarget, string _pagesForPrint, bool _allowClearAfterFinish = true)
    {
		print ("LaunchExport " + _printTarget);
		printTarget = _printTarget;

		allowClearAfterFinish = _allowClearAfterFinish;

		// Names the folder for this export; the day-month-year_hour-minute-second form has no
		// slashes or colons, so it is a valid folder name.
		dateTime = System.DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");

		onPrint = true;

		links.guiManager.OpenWaitWindow( Translator.GetString ("Идёт создание дизайн-проекта") + ((links.guiManager.guiMode == GUIMode.Terminal && printTarget == PrintTarget.Paper && links.settingsManager.allowExtraTextForPrint) ? "\n" + links.settingsManager.extraTextForPrint : string.Empty), false);
		
		// Yields one frame so the wait window is drawn before the work below starts.
		yield return null;

		countPages = 3;
		currentPageIndex = 0;

		try
		{
			// A setting of 75 gives 0.75. Text that cannot be converted falls back to 1, and 150
			// is clamped to 1 on the next line.
			pageSizePercent = Convert.ToSingle(links.settingsManager.qualityDesignProject) * 0.01f;
		}
		catch
		{
			pageSizePercent = 1f;
		}
		pageSizePercent = Mathf.Clamp (pageSizePercent, 0.3f, 1f);

		if (links.guiManager.guiMode == GUIMode.Mobile)
		{
			// Mobile gets a lower ceiling, so 0.75 becomes 0.6 there. The Terminal-mail and WebGL
			// cases below override the value outright.
			pageSizePercent = Mathf.Clamp (pageSizePercent, 0.3f, 0.6f);
		}

		if (links.guiManager.guiMode == GUIMode.Terminal && isTerminalMailSend)
		{
			pageSizePercent = 0.5f;
		}

		if (links.general.isWebGL)
		{
			pageSizePercent = 0.4f;
		}
		
		charactersize_01 = charactersize_01_default * 4f;
		charactersize_02 = charactersize_02_default * 4f;
		charactersize_03 = charactersize_03_default * 4f;

		// && binds tighter than ||, so the first condition means Online on a build that is not
		// WebGL. Online WebGL matches neither branch and keeps the previous onJPG value.
		if (links.guiManager.guiMode == GUIMode.Online && !links.general.isWebGL || links.guiManager.guiMode == GUIMode.Mobile || (links.guiManager.guiMode == GUIMode.Terminal && isTerminalMailSend))
		{
			onJPG = true;
		}
		else if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.PC)
		{
			onJPG = false;
		}

		//Update printers
		if (links.guiManager.guiMode == GUIMode.Terminal)
		{
			UpdatePrinters ();
		}

		links.guiManager.OpenWaitWindow( Translator.GetString ("Идёт создание дизайн-проекта\n(подготовка)") + ((links.guiManager.guiMode == GUIMode.Terminal && printTarget == PrintTarget.Paper && links.settingsManager.allowExtraTextForPrint) ? "\n" + links.settingsManager.extraTextForPrint : string.Empty), false);

		links.cameraManager.SetCameraInEnabled(false);

		//Clear alternative images
		if (printTarget == PrintTarget.Paper && links.settingsManager.alternativePrint)
		{
			// PrintToUtility passes every PNG in this folder, so pages from an earlier export must
			// be removed first.
			string[] imagesUri = Tools.GetFilesFromDirectory(printerFolderUri+"images_temp"+General.directorySeparator, "*.png", SearchOption.TopDirectoryOnly);
			for (int u = 0; u < imagesUri.Length; u++)
			{
				Tools.DeleteFile(imagesUri[u]);
			}
		}

		//VKZ
		if (version_full || version_vkz)
		{
		}
		else if (version_demo)
		{
			// ProcessStart sets only the demo flag, so this branch is the one that runs after it.
			DemoPrint ();
		}
    }

	private void FinishPrint()
	{
		// Pages for the utility are written by PrintToFile during DemoPrint; the utility is
		// started only once all of them exist.
		if (printTarget == PrintTarget.Paper && links.settingsManager.alternativePrint)
		{
			PrintToUtility ();
		}

		onPrint = false;

		links.guiManager.CloseWaitWindow();

		if (allowClearAfterFinish)
		{
			ClearMemory (true);
		}

		links.cameraManager.SetCameraInEnabled(true);
		links.cameraManager.UpdateCameraView (false);

		if (printTarget == PrintTarget.File)
		{
			if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Terminal)
			{
				print ("FinishPrint");
				links.guiManager.OpenCloseSaveDesignProjectPostInfo (true);
			}
		}

		if (abstractRT != null)
		{
			Destroy (abstractRT); abstractRT = null;
		}

		isTerminalMailSend = false;

		if (links.guiManager.guiMode == GUIMode.Terminal && links.settingsManager.allowSaveStatistics)
		{
			links.statisticsManager.IncreaseCounterForGeneral (1);
		}

		// Each collection is counted once, however many used tics belong to it.
		List<Collection> collectionsInDesignProject = new List<Collection> ();
		List<Collection> collectionsForBrands = Parser.GetAllCollectionsForBrands (links.parser.brands);

		for (int p = 0; p < links.layouter.usedTics.Count; p++)
		{
			Collection someColl = links.parser.GetCollectionByNameAndBrand (links.layouter.usedTics [p].tic.ticCollectionName, links.layouter.usedTics[p].tic.ticBrandName, collectionsForBrands);
			if (someColl != null)
			{
				if (!collectionsInDesignProject.Contains (someColl))
				{
					collectionsInDesignProject.Add (someColl);
				}
			}
		}

		if (links.guiManager.guiMode == GUIMode.Terminal && links.settingsManager.allowSaveStatistics)
		{
			for (int p = 0; p < collectionsInDesignProject.Count; p++)
			{
				links.statisticsManager.IncreaseCounterForCollection (collectionsInDesignProject [p], 1, 0);
			}
		}

		print ("Печать завершена " + Time.realtimeSinceStartup);

		if (links.guiManager.guiMode == GUIMode.Terminal && printTarget == PrintTarget.Paper && links.settingsManager.allowExtraTextForPrint)
		{
			links.guiManager.OpenClosePrintWarningWindow (true);
		}
	}

	/// <summary>
	/// With _finish false, only the page texture and the print objects are released; true also
	/// destroys the budget text meshes and row backs and empties both budget item lists.
	/// </summary>
	public void ClearMemory(bool _finish)
	{
		// Clears the active render target before textures are destroyed.
		RenderTexture.active = null;

		lastBackRowColor = 0;
		
		if (pageTexture)
		{
			Destroy (pageTexture); 
		}
		pageTexture = null;

		if (_finish)
		{
			for (int p = 0; p < budget_textMeshes.Count; p++)
			{
				Destroy (budget_textMeshes [p].gameObject);
			}
			budget_textMeshes.Clear ();

			//Remove budget backs
			for (int m = 0; m < budget_back_middles_general.Count; m++)
			{
				Destroy (budget_back_middles_general [m].gameObject);
			}
			budget_back_middles_general.Clear ();

			for (int m = 0; m < budget_back_middles_also.Count; m++)
			{
				Destroy (budget_back_middles_also [m].gameObject);
			}
			budget_back_middles_also.Clear ();

			//Remove budget items
			budgetItems_tiles.Clear ();

			budgetItems_also.Clear ();
		}

		if (pageImage != null)
		{
			pageImage.Dispose (); pageImage = null;
		}
		if (printDocument != null)
		{
			printDocument.Dispose (); printDocument = null;
		}
		if (memoryStream != null)
		{
			memoryStream.Close ();
			memoryStream.Dispose ();
			memoryStream = null;
		}

		//Other
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Starts from the first budget tic, or the first tic of the selected collection when the
	/// budget is empty. Then any Face or Floor budget tic with a larger count without reserve
	/// replaces it. For example, Face with 40 and Floor with 60 yield the Floor tic. Ties keep the
	/// earlier tic, and counts of zero or less never win.
	/// </summary>
	public TileInCollection GetTicForTopTitle()
	{
		TileInCollection ticForTopTitle = null;

		if (links.budgeter.budgetTics.Count > 0)
		{
			ticForTopTitle = links.budgeter.budgetTics [0].tic;
		}
		else if (links.parser.selectedCollection.tics.Count > 0)
		{
			ticForTopTitle = links.parser.selectedCollection.tics [0];
		}

		int topCount = 0;

		for (int i = 0; i < links.budgeter.budgetTics.Count; i++)
		{
			if (links.budgeter.budgetTics [i].tic.ticType == TicType.Face || links.budgeter.budgetTics [i].tic.ticType == TicType.Floor)
			{
				int currentCount = links.budgeter.budgetTics [i].countTiles_withReserve - links.budgeter.budgetTics [i].tic.ticReserveCountTiles;
				if (currentCount > topCount)
				{
					if (ticForTopTitle != null && (ticForTopTitle.ticType == TicType.Face || ticForTopTitle.ticType == TicType.Floor))
					{
						if (links.budgeter.budgetTics [i].tic.ticType == TicType.Face || links.budgeter.budgetTics [i].tic.ticType == TicType.Floor)
						{
							topCount = currentCount;
							ticForTopTitle = links.budgeter.budgetTics [i].tic;
						}
					}
					else
					{
						topCount = currentCount;
						ticForTopTitle = links.budgeter.budgetTics [i].tic;
					}
				}
			}
		}

		return ticForTopTitle;
	}

	//Printer
	public void UpdatePrinters()
	{
		List<string> printers_l = new List<string> ();
		for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
		{
			printers_l.Add (PrinterSettings.InstalledPrinters [i]);
		}
		printers_printersWindow = printers_l.ToArray ();

		// In Terminal mode the printer is chosen again on every call, so the system default always
		// wins there. Other modes keep a printer the user picked.
		if (links.guiManager.guiMode == GUIMode.Terminal)
		{
			currentPrinter = string.Empty;
		}
		if (currentPrinter == string.Empty)
		{
			if (printers_printersWindow.Length > 0)
			{
				// new PrinterSettings() starts with the system default printer; if reading it
				// throws, the first installed printer is used. With no printers installed,
				// currentPrinter stays empty.
				try{currentPrinter = new PrinterSettings ().PrinterName;}
				catch{currentPrinter = printers_printersWindow [0];}
			}
		}
	}

	public void DemoPrint()
	{
		for (int i = 0; i < dummyPrints.Length; i++)
		{
			currentPageIndex = i;
			pageTexture = dummyPrints [i];
			// The page texture is not destroyed here, because it is one of the dummyPrints assets
			// and the JPEG encoding below still reads it.
			ConvertTextureToImage (false, (i==0 || i ==1)? true : false);

			// JPEG pages for mail and for the upload of the online share.
			if (onJPG || printTarget == PrintTarget.Mail)
			{
				// The same bytes go to both arrays at index i, so each array must have at least as
				// many entries as there are pages.
				links.social.designProjectPages_bytes [i] = links.social.pagesBytes [i] = pageTexture.EncodeToJPG ((int)jpgQuality);
			}

			if (printTarget == PrintTarget.Paper)
			{
				if (links.settingsManager.alternativePrint) PrintToFile (); else PrintToPaper ();
			}
			else if (printTarget == PrintTarget.File)
			{
				PrintToFile ();
			}
		}

		// Dropping the reference before FinishPrint stops ClearMemory from destroying the last
		// dummyPrints asset.
		pageTexture = null;
		FinishPrint ();
	}

	private void printDoc_PrintPage(System.Object sender, PrintPageEventArgs e)
	{
		// 21 × 39.37008 ≈ 826.8 and 29.7 × 39.37008 ≈ 1169.3. In the default Graphics unit of
		// hundredths of an inch, that is a 21 × 29.7 cm sheet.
		float coef = 39.37008f;

		float pageWidthInPixels = 21f * coef;
		float pageHeightInPixels = 29.7f * coef;

		// The page is stretched to the full sheet whatever its pixel size, so a rotated landscape
		// texture fills the portrait sheet.
		e.Graphics.DrawImage (pageImage, 0, 0, pageWidthInPixels, pageHeightInPixels);

		pageImage.Dispose ();
	}

	private void ConvertTextureToImage(bool _allowDestroyTexture, bool _allowRotate)
	{
		// The texture is encoded to PNG and decoded again, so the Image gets a copy of the pixels.
		memoryStream = new MemoryStream (pageTexture.EncodeToPNG());
		pageImage = Image.FromStream (memoryStream, true, true);
		// The Image reads from the stream for as long as it lives, so the stream stays open; the
		// cleanup after the export closes it.

		if (_allowDestroyTexture)
		{
			Destroy (pageTexture);
			pageTexture = null;
		}

		if (_allowRotate)
		{
			pageImage.RotateFlip (RotateFlipType.Rotate90FlipNone);
		}

		//Other
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Alternative printing writes to the utility's temporary folder; other targets use the
	/// timestamped folder of this export. Page 2 becomes print2.png, and an existing file of that
	/// name is deleted first.
	/// </summary>
	private void PrintToFile()
	{
		string printsFolderUri = string.Empty;

		if (printTarget == PrintTarget.Paper && links.settingsManager.alternativePrint)
		{
			printsFolderUri = printerFolderUri+"images_temp"+General.directorySeparator;
		}
		else
		{
			printsFolderUri = links.parser.printsFolderUri + dateTime + General.directorySeparator;
		}

		string printUri = printsFolderUri + "print" + currentPageIndex.ToString () + ".png";
		Tools.CreateDirectory (printsFolderUri);
		Tools.DeleteFile (printUri);

		pageImage.Save (printUri, System.Drawing.Imaging.ImageFormat.Png);
		// The file is written, so the Image is released at once.
		pageImage.Dispose ();

		// Saving a page counts as user activity.
		links.general.lastAnyKeyDownTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Writes the PNG straight from pageTexture instead of pageImage, so the texture must still
	/// exist when this runs.
	/// </summary>
	private void PrintToFile_Mobile()
	{
		print ("PrintToFile_Mobile");

		string printsFolderUri = links.parser.printsFolderUri + dateTime + General.directorySeparator;

		string printUri = printsFolderUri + "print_" + dateTime + "-" + currentPageIndex.ToString () + ".png";
		print (printUri);

		Tools.CreateDirectory (printsFolderUri);
		Tools.DeleteFile (printUri);

		Tools.WriteAllBytes (printUri, pageTexture.EncodeToPNG ());

		links.general.lastAnyKeyDownTime = Time.realtimeSinceStartup;
	}

	private void PrintToPaper()
	{
		#region no utility

		// A new PrintDocument is built for each page. Print raises PrintPage, which
		// printDoc_PrintPage handles by drawing the current pageImage.
		printDocument = new PrintDocument ();
		printDocument.DocumentName = "prinevel_"+currentPageIndex.ToString();
		printDocument.OriginAtMargins = false;
		
		printDocument.PrintPage += new PrintPageEventHandler (printDoc_PrintPage);

		// With no printer name set, PrintDocument uses its own default printer.
		if (currentPrinter != string.Empty)
		{
			printDocument.PrinterSettings.PrinterName = currentPrinter;
		}

		printDocument.Print();

		links.general.lastAnyKeyDownTime = Time.realtimeSinceStartup;

		#endregion
	}

	/// <summary>
	/// Two pages a.png and b.png give the arguments imageUri:"a.png";"b.png"; printerName:"X", each
	/// path quoted and followed by a semicolon. The utility runs with a hidden window and is not
	/// awaited.
	/// </summary>
	private void PrintToUtility()
	{
		#region Paper

		string[] imagesUri = Tools.GetFilesFromDirectory(printerFolderUri+"images_temp"+General.directorySeparator, "*.png", SearchOption.TopDirectoryOnly);

		string fullDesigns = string.Empty;
		for (int i = 0; i < imagesUri.Length; i++)
		{
			fullDesigns += ("\"" + imagesUri [i] + "\";");
		}
		string argumentsStringPaper = "imageUri:" + fullDesigns + " printerName:\""+currentPrinter+"\"";

		string app = printerFolderUri+"AldaRio.exe";
		print (app);

		Process.Start(new ProcessStartInfo(app, argumentsStringPaper) { WindowStyle = ProcessWindowStyle.Hidden });

		#endregion
	}

	public void OpenPrintsDirectory()
	{
		string fileName = "explorer";
		string uri = links.parser.printsFolderUri;
		// Converts forward slashes to backslashes so the path is in Windows form for explorer.
		uri = uri.Replace ("/", "\\");
		System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(fileName, uri);
		System.Diagnostics.Process.Start(info);
	}
}
