using UnityEngine;

/// <summary>
/// The IMGUI state saved by GUIManager.DisableGUI and put back by GUIManager.EnableGUI: whether
/// controls were enabled and the tint they were drawn with.
/// </summary>
public class GUIState
{
	public bool enabled;
	public Color color;

	public GUIState(bool _enabled, Color _color)
	{
		enabled = _enabled;
		color = _color;
	}
}
