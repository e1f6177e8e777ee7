using UnityEngine;
using UnityEngine.SceneManagement;
using Holoville.HOTween;

public class GUISceneFader : PriveLio.SingletonMonoBehaviour< GUISceneFader > {

	// Fade Color : A alpha값만 조정합니다.
	public Color fadeColor = new Color(0f, 0f, 0f, 0.3f);

	private GUIStyle backgroundStyle;
	
	void Start()
	{
		backgroundStyle = new GUIStyle ();
		// The texture is black and GUI.color only multiplies it, so just the alpha of fadeColor
		// shows.
		backgroundStyle.normal.background = BMCommon.BMTool.CreateDummyTexture (32, 32, Color.black);
	}

	public static void ValidateInstance()
	{
		if (GUISceneFader.Instance == null)
		{
			PriveLio.GameObjectExt.CreateTemporaryGameObjectWithComponent< GUISceneFader > ();
		}
	}

	// sec동안 fade-in
	public static void FadeIn (float sec)
	{
		// The tween targets Instance, so it must exist first.
		ValidateInstance ();

		// change fade color A into zero
		HOTween.To (GUISceneFader.Instance, sec, "fadeColor", new Color (0f, 0f, 0f, 0f));
	}
	
	// sec동안 fade-out
	public static void FadeOut (float sec, float alpha)
	{
		ValidateInstance ();

		// change fade color A into alpha
		HOTween.To (GUISceneFader.Instance, sec, "fadeColor", new Color (0f, 0f, 0f, alpha));
	}
	
	
	// GUI draw
	void OnGUI()
	{
		// Skip drawing at zero alpha, so a finished fade-in leaves no overlay.
		if (fadeColor.a > 0f) {
			GUI.color = this.fadeColor;
			GUI.depth = -1000; // draw in front of everything
			// Starts at -10 and grows by 10, so the rectangle still ends at the screen's right and
			// bottom edges.
			GUI.Label(new Rect(-10f,-10, Screen.width + 10, Screen.height + 10), (Texture)null, backgroundStyle);
        }	
	}
}
