using UnityEngine;

/// <summary>
/// The design size of the screen, and the mouse in it.
/// </summary>
public class MyCamera : MonoBehaviour {

	public static float setW = 640;
	public static float setH = 1136;

	/// <summary>
	/// The mouse in design pixels, origin top left.
	/// </summary>
	public static Vector2 getMousePos() {
		Vector3 m = Input.mousePosition;
		return new Vector2(m.x * setW / Screen.width, (Screen.height - m.y) * setH / Screen.height);
	}
}
