/*
 * A MonoBehaviour with no members whose nested Item class is also empty.
 */
using UnityEngine;

public class MiniDungeonItemBarCtr : MonoBehaviour {
	public class Item {
	}
}
