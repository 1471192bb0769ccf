using UnityEngine;

/// <summary>
/// The scene's directory of managers: every component that holds a "links" field reaches the others
/// through this one object. All fields are set in the scene.
/// </summary>
public class Links : MonoBehaviour
{
	public GUIManager guiManager;
	public GUIManagerGeneral guiManagerGeneral;
	public GUIManagerOnline guiManagerOnline;
	public InputManager inputManager;
	public General general;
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
	public Transform miscRoot;
}
