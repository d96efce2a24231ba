/// <summary>
/// How often one quest was tried, won and lost.
/// </summary>
public class QuestSaveData {
	public int challengeNum;
	public int successNum;
	public int failureNum;
}
