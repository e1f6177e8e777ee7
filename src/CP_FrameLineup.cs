/*
 * Frame shown in the lineup view that counts an impression only when its RectTransform sits wholly
 * on screen. Each of its four world corners is projected through the lineup camera and tested
 * against cached screen bounds.
 */
using UnityEngine;

public class CP_FrameLineup : CrossPromotionFrame {
	private static Rect _screenBounds;
	Rect ScreenBounds {
		get {
			// Rect.zero means not yet set, so the bounds are filled on first access and then
			// shared by every instance.
			if (_screenBounds == Rect.zero) {
				_screenBounds = new Rect(0, 0, Screen.width, Screen.height);
			}
			return _screenBounds;
		}
	}
	
	// Use this for initialization
	void Start () {
		cam = CrossPromotionManagerV2.Instance.cam_lineup;
		if (rect == null) {
			rect = GetComponent<RectTransform>();
		}
	}

	protected override bool CanImpress() {
		return IsFullyVisibleFrom(rect, cam);
	}

	private int CountCornersVisibleFrom(RectTransform rectTransform, Camera camera) {
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		int visibleCorners = 0;
		for (int i = 0; i < corners.Length; ++i) {
			var corner = camera.WorldToScreenPoint(corners[i]);
			// Only the x and y of the projected point are tested against the screen rectangle.
			if (ScreenBounds.Contains(corner)) {
				++visibleCorners;
			}
		}
		return visibleCorners;
	}

	private bool IsFullyVisibleFrom(RectTransform rectTransform, Camera camera) {
		// A frame with three corners on screen counts 3 here and returns false.
		return CountCornersVisibleFrom(rectTransform, camera) == 4;
	}


	private bool IsVisibleFrom(RectTransform rectTransform, Camera camera) {
		return CountCornersVisibleFrom(rectTransform, camera) > 0;
	}
}
