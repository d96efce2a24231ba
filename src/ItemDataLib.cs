/// <summary>
/// The items: data/item.
/// </summary>
public class ItemDataLib : MyDataLib {
	public enum Para {
		ID,
		NAME,
		NAMEEN,
	}
	public ItemDataLib() : base("data/item") {
	}
}
