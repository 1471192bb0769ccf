// Stand-in for the scene's inspector values of General, Exporter and the managers beside them
// (Activator, SettingsManager, StatisticsManager, Saver, Requester, Social): what the scene file
// would hold for them.
using UnityEngine;

public partial class Scene
{
	partial void FillGeneral()
	{
		// Version of the build, dd.MM.yyyy: saves store it and loading compares it with dates.
		general.currentVersion = "01.02.2016";
		general.changelog_ru = new TextAsset("Версия 01.02.2016: исправления и улучшения.");
		general.changelog_en = new TextAsset("Version 01.02.2016: fixes and improvements.");
		// The joint colour picker is read pixel by pixel, so it must be a readable texture.
		general.colorPicker_01 = Blank(256, 256);
		// version_demo, version_vkz and version_dalrodor keep their default false: the licence
		// check runs.

		// The three sample pages of the demo print (landscape, landscape, portrait; a tenth of the
		// 3508 x 2480 print size).
		exporter.dummyPrints = new Texture2D[] { Blank(351, 248), Blank(351, 248), Blank(248, 351) };
		exporter.logoForExport = Blank(64, 64);

		// Activator: no address suffix for the users list; the forced activations stay off.
		activator.usersListUriAddString = string.Empty;
		activator.forceActivated_editor = false;
		activator.forceActivated_full = false;

		// Saver: project name used until the user types one.
		saver.saveName = "save_01";
	}
}
