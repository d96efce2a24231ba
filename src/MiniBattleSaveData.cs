/// <summary>
/// The tower as made for a new climb: the monster of each floor, the mimics, the boxes and each
/// monster's hands.
/// </summary>
public class MiniBattleSaveData {
	public static int MONSTER_MAX = 100;

	public int[] monsterF = new int[MiniBattle.MAXF];
	public bool[] monsterMimicF = new bool[MiniBattle.MAXF];
	public bool[] boxF = new bool[MiniBattle.MAXF];
	/// <summary>
	/// Indexed by the monster id.
	/// </summary>
	public MonsterData[] monsterD = new MonsterData[MONSTER_MAX];

	public class MonsterData {
		public MiniBattle.Te[] te_type;
		public MiniBattle.Te[] te;
	}
}
