/// <summary>
/// Declares a type with no members, so its instances hold nothing.
/// </summary>
public class MiniCardSaveData {
}
