/// <summary>
/// Kinds of the settings rows (ShowApplicationSettingsRow's row type), passed as int arguments: a
/// text row is a toggle with its label (0); a button row shows the value on a button that opens the
/// keyboard (1).
/// </summary>
public static class DataType
{
	public const int text = 0;
	public const int button = 1;
}
