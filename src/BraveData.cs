using System.Collections.Generic;

/// <summary>
/// One brave of the save: its type, level, parameters and items.
/// </summary>
public class BraveData {
	public int ID;
	public int lv;
	public CharacterData cData;
	public List<BattleItemData> items = new List<BattleItemData>();

	public CharacterData.BraveID getBraveID() {
		return (CharacterData.BraveID)this.ID;
	}
	/// <summary>
	/// 1 for the first brave type.
	/// </summary>
	public int getID() {
		return this.ID - (int)CharacterData.BraveID.BRAVE + 1;
	}
}
