/// <summary>
/// The quests: data/quest.
/// </summary>
public class QuestDataLib : MyDataLib {
	/// <summary>
	/// Column order of data/quest: each member's value is its column index, which get(id, Enum)
	/// converts.
	/// </summary>
	public enum Para {
		ID,
		NAME,
		NAMEEN,
		NEEDLEVEL,
		SUCCESS,
		DANGER,
		TYPE,
		BONUS,
		GETLEVEL,
		GETSINDO,
		GETITEM,
		SECRETBOSSQUEST,
	}
	public QuestDataLib() : base("data/quest") {
	}
}
