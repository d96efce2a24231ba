/// <summary>
/// The brave types, by BraveID: data/brave.
/// </summary>
public class BraveDataLib : MyDataLib {
	public enum Para {
		ID,
		MINIBATTLE_CRITICAL,
		MINIBATTLE_AVOID,
	}
	public BraveDataLib() : base("data/brave") {
	}
}
