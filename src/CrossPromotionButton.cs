using UnityEngine;

/// <summary>
/// A button of the cross-promotion: the camera it is seen through, the collider it is touched
/// through, and the scales it is drawn at when up and while pressed.
/// </summary>
public class CrossPromotionButton : MonoBehaviour
{
    protected Camera cam;
    [SerializeField]
    protected BoxCollider boxCollider;
    protected Vector3 onUpScale = Vector3.one;
    protected Vector3 onDownScale = Vector3.one;

    public virtual void SetLocalScale(Vector3 scale)
    {
        transform.localScale = scale;
        onUpScale = scale;
        onDownScale = scale;
    }
}
