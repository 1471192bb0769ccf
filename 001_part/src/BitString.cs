/// <summary>
/// Holds a length and an integer value together as one plain value type.
/// </summary>
struct BitString
{
    public int len;
    public int val;
}
