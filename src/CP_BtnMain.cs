/*
 * Main-screen promotion button: takes the manager's main camera, centres its description text, and
 * keeps collider size and press scales in step with the display scale.
 */
using UnityEngine;

public class CP_BtnMain : CrossPromotionButton {
	public SpriteRenderer display;
	[SerializeField]
	private TextMesh descText;
	// Use this for initialization
	void Start () {
		cam = CrossPromotionManagerV2.Instance.cam_main;
		descText.anchor = TextAnchor.MiddleCenter;
		descText.alignment = TextAlignment.Center;
	}
	
	public override void SetLocalScale(Vector3 scale)
	{
		transform.localScale = scale;
		boxCollider.size = scale;
		onUpScale = scale;
		// The pressed scale is 90% of the resting scale, so (1,1,1) shrinks to (0.9,0.9,0.9).
		onDownScale = scale * 0.9f;
	}
	
	public void SetDestText(string _text)
	{
			descText.text = _text;
	}

}
