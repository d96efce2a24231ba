/// <summary>
/// A type with no fields or methods; its instances hold nothing.
/// </summary>
public class MiniDungeonSaveData {
}
