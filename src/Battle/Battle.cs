namespace Battle {
	/// <summary>
	/// The boss battle; these files only name its modes.
	/// </summary>
	public class Battle {
		public enum Mode {
			MAO,
			DAIMAO,
			AORYU,
		}
	}
}
