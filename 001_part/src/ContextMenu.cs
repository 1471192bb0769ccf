/// <summary>
/// A context menu: its rows in the order they are drawn. This global class shadows
/// UnityEngine.ContextMenu for the project's code.
/// </summary>
public class ContextMenu
{
	public ContextMenuRow[] rows;

	public ContextMenu(ContextMenuRow[] _rows)
	{
		rows = _rows;
	}
}
