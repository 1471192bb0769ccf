using UnityEngine;

/// <summary>
/// A tooltip collected during a GUI pass: the area it belongs to, its text, whether that area was
/// enabled when drawn, and whether the tip follows the cursor or sits over the area.
/// </summary>
public class Tooltip
{
	public string tooltipName = string.Empty;
	public string tooltipText = string.Empty;
	public Rect parentRect;
	public bool enabled;
	public bool onCursour;

	public Tooltip(string _tooltipName, string _tooltipText, Rect _parentRect, bool _enabled, bool _onCursour = true)
	{
		tooltipName = _tooltipName;
		tooltipText = _tooltipText;
		parentRect = _parentRect;
		enabled = _enabled;
		onCursour = _onCursour;
	}
}
