/// <summary>
/// One row of a context menu: the text shown on the button and the entry it stands for.
/// </summary>
public class ContextMenuRow
{
	public string text = string.Empty;
	public ContextMenuEntry entry;

	public ContextMenuRow(string _text, ContextMenuEntry _entry)
	{
		text = _text;
		entry = _entry;
	}
}
