using UnityEngine;

/// <summary>
/// The daily challenge's help; its Close button and the back key close it.
/// </summary>
public class DailyHelpPopupHandler : MonoBehaviour
{
    private void OnClickClose()
    {
        Scene.ClosePopup("DailyHelpPopup");
    }

    private void OnEscape()
    {
        Scene.ClosePopup("DailyHelpPopup");
    }
}
