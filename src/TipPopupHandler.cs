using UnityEngine;

/// <summary>
/// A short notice over the store (a purchase made, a bundle already owned); what the store does
/// next waits for it to close.
/// </summary>
public class TipPopupHandler : MonoBehaviour
{
    private void OnEscape()
    {
        Scene.ClosePopup("TipPopup");
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("TipPopup");
    }
}
