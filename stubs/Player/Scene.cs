// Stand-in for the Unity scene of the app: the player builds in code what the scene file would hold
// (one "App" GameObject with every manager, their references and inspector values).
using System.Reflection;
using UnityEngine;

public partial class Scene
{
	public GUIMode mode;
	public string dataDir;
	public GameObject app;

	public Links links;
	public General general;
	public GUIManager guiManager;
	public GUIManagerGeneral guiManagerGeneral;
	public GUIManagerOnline guiManagerOnline;
	public GUIManagerMobile guiManagerMobile;
	public InputManager inputManager;
	public Parser parser;
	public RoomCreator roomCreator;
	public Layouter layouter;
	public FileBrowser fileBrowser;
	public CollectionEditor collectionEditor;
	public SettingsManager settingsManager;
	public CameraManager cameraManager;
	public Social social;
	public Budgeter budgeter;
	public GraphicsSettingsManager graphicsSettingsManager;
	public Exporter exporter;
	public Activator activator;
	public Saver saver;
	public WebParser webParser;
	public Requester requester;
	public StatisticsManager statisticsManager;
	public StylesOnline stylesOnline;
	public StylesGeneral stylesGeneral;
	public StylesMobile stylesMobile;
	public GUITexturesOnline guiTexturesOnline;
	public GUITexturesGeneral guiTexturesGeneral;
	public GUITexturesMobile guiTexturesMobile;

	/// <summary>
	/// Builds the scene: every component is added and filled before any Awake or OnEnable runs.
	/// </summary>
	public static Scene Build(GUIMode _mode, string _dataDir)
	{
		Scene scene = new Scene();
		scene.mode = _mode;
		scene.dataDir = _dataDir;
		// Application.dataPath is read-only in Unity, where it gives the player's own data folder.
		// This stub lets it be set, so it points at the user's data folder.
		Application.dataPath = _dataDir;
		PlayerLoop.BuildScene(scene.Fill);
		return scene;
	}

	void Fill()
	{
		app = new GameObject("App");
		links = app.AddComponent<Links>();
		general = app.AddComponent<General>();
		guiManager = app.AddComponent<GUIManager>();
		guiManagerGeneral = app.AddComponent<GUIManagerGeneral>();
		guiManagerOnline = app.AddComponent<GUIManagerOnline>();
		guiManagerMobile = app.AddComponent<GUIManagerMobile>();
		inputManager = app.AddComponent<InputManager>();
		parser = app.AddComponent<Parser>();
		roomCreator = app.AddComponent<RoomCreator>();
		layouter = app.AddComponent<Layouter>();
		fileBrowser = app.AddComponent<FileBrowser>();
		collectionEditor = app.AddComponent<CollectionEditor>();
		settingsManager = app.AddComponent<SettingsManager>();
		cameraManager = app.AddComponent<CameraManager>();
		social = app.AddComponent<Social>();
		budgeter = app.AddComponent<Budgeter>();
		graphicsSettingsManager = app.AddComponent<GraphicsSettingsManager>();
		exporter = app.AddComponent<Exporter>();
		activator = app.AddComponent<Activator>();
		saver = app.AddComponent<Saver>();
		webParser = app.AddComponent<WebParser>();
		requester = app.AddComponent<Requester>();
		statisticsManager = app.AddComponent<StatisticsManager>();
		stylesOnline = app.AddComponent<StylesOnline>();
		stylesGeneral = app.AddComponent<StylesGeneral>();
		stylesMobile = app.AddComponent<StylesMobile>();
		guiTexturesOnline = app.AddComponent<GUITexturesOnline>();
		guiTexturesGeneral = app.AddComponent<GUITexturesGeneral>();
		guiTexturesMobile = app.AddComponent<GUITexturesMobile>();

		// Every "links" field of the scene points at the one Links component, and Links at every manager.
		foreach (FieldInfo field in typeof(Links).GetFields())
		{
			foreach (FieldInfo own in typeof(Scene).GetFields())
			{
				if (own.FieldType == field.FieldType) field.SetValue(links, own.GetValue(this));
			}
		}
		foreach (MonoBehaviour behaviour in app.GetComponents<MonoBehaviour>())
		{
			FieldInfo linksField = behaviour.GetType().GetField("links");
			if (linksField != null && linksField.FieldType == typeof(Links)) linksField.SetValue(behaviour, links);
		}
		links.miscRoot = new GameObject("MiscRoot").transform;
		guiManager.guiMode = mode;

		FillGUI();
		FillGeneral();
		FillMobile();
		FillTiles();
		FillRoom();
		FillLayout();
	}

	partial void FillGUI();
	partial void FillGeneral();
	partial void FillMobile();
	partial void FillTiles();
	partial void FillRoom();
	partial void FillLayout();

	/// <summary>
	/// A blank placeholder texture standing in for the scene's art.
	/// </summary>
	public static Texture2D Blank(int _width, int _height)
	{
		Texture2D texture = new Texture2D(_width, _height);
		Color[] pixels = new Color[_width * _height];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}
}
