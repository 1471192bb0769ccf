using System.Collections.Generic;

/// <summary>
/// Orders tile kinds by type in the order the base is grouped (face, floor, border, decor, then the
/// rest), and by name within a type.
/// </summary>
public class TicsComparerByType : IComparer<TileInCollection>
{
	public int Compare(TileInCollection _a, TileInCollection _b)
	{
		int result = GetTypeOrder(_a.ticType).CompareTo(GetTypeOrder(_b.ticType));
		if (result == 0)
		{
			result = new TicsComparerByName().Compare(_a, _b);
		}
		return result;
	}

	public static int GetTypeOrder(TicType _ticType)
	{
		switch (_ticType)
		{
			case TicType.Face: return 0;
			case TicType.Floor: return 1;
			case TicType.Border: return 2;
			case TicType.Decor: return 3;
			case TicType.DummyBorder: return 4;
			default: return 5;
		}
	}
}
