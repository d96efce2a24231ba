/// <summary>
/// The brave merits, by BraveID: data/brave_merit. TEXT_NUM Japanese text columns from 3, then the
/// same in English.
/// </summary>
public class BraveMeritDataLib : MyDataLib {
	public static int TEXT_NUM = 2;
	public enum Para {
		ID,
		NAME,
		NAMEEN,
		TEXT1,
		TEXT2,
		TEXT1EN,
		TEXT2EN,
		QUEST_SUCCESS,
	}
	public BraveMeritDataLib() : base("data/brave_merit") {
	}
}
