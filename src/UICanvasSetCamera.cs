/*
 * Binds the canvas to the main camera and tags this object uicanvas on start. On Windows and macOS
 * standalone players, a portrait reference resolution makes the CanvasScaler match height.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class UICanvasSetCamera : MonoBehaviour {
	public Canvas canvas;
	public static List<GraphicRaycaster> rays = new List<GraphicRaycaster> ();
	void Start () {
		canvas.worldCamera = Camera.main;
		this.gameObject.tag = "uicanvas";

		if (Application.platform == RuntimePlatform.WindowsPlayer
		    || Application.platform == RuntimePlatform.OSXPlayer) {
			CanvasScaler cs = this.gameObject.GetComponent<CanvasScaler> ();
			if (cs.referenceResolution.x < cs.referenceResolution.y) {
				// Portrait layouts, where the reference width is less than its height, scale fully
				// by screen height.
				cs.matchWidthOrHeight = 1;
			}
		}
	}
	void Update () {
	
	}
	void addRaycaster(GraphicRaycaster ray){
	}
}
