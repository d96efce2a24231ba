/// <summary>
/// The network ranking's state kept in the save: one RankingData per ranking (this game has
/// ranking 0).
/// </summary>
public class SimpleRankingData {

	public string userName = string.Empty;
	/// <summary>
	/// MinValue until the first visit stamps it.
	/// </summary>
	public System.DateTime limit_hour = System.DateTime.MinValue;
	public string limit_lastday = string.Empty;
	public RankingData[] rankData = new RankingData[] { new RankingData() };

	public class RankingData {
		public int rank;
		public int lastRank;
		public int score;
		public int lastScore;
		public int entryNum;
		public bool error;
		public string rankingdata = string.Empty;
		public string rankingdataMy = string.Empty;
		public string limit_lastday = string.Empty;
	}
}
