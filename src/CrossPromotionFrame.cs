/*
 * Each Update, impresses the assigned promotion once it is not yet impressed and the subclass
 * visibility check passes.
 */
using UnityEngine;

public class CrossPromotionFrame : MonoBehaviour {
	
	private CrossPromotion _curCP;
	public CrossPromotion CurCP {
		get { return _curCP; }
		set { _curCP = value; }
	}

	protected Camera cam;
	protected RectTransform rect;

	protected virtual bool CanImpress() {
		return true;
	}

	void Update () {
		if (CurCP != null && !CurCP.IsImpressed && CanImpress()) {
			CurCP.Impress();
		}
	}
}
