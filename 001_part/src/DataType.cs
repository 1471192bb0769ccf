/// <summary>
/// Kinds of data a GUI row shows, passed as int arguments: text = 1, button = 2.
/// </summary>
public static class DataType
{
	public const int text = 1;
	public const int button = 2;
}
