/// <summary>
/// An item a brave holds, and how many.
/// </summary>
public class BattleItemData {
	public int ID;
	public int num;
}
