/*
 * Main-view frame using the manager's main camera, with the base impression check.
 */
using UnityEngine;

public class CP_FrameMain : CrossPromotionFrame {
	
	// Use this for initialization
	void Start () {
		cam = CrossPromotionManagerV2.Instance.cam_main;
		if (rect == null) {
			rect = GetComponent<RectTransform>();
		}
	}
}
