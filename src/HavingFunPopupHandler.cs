/*
 * Plays the popup sounds on opening and closing. Every button and escape closes the popup
 * registered as "HavingFunPopup": only the positive button passes true to Scene.ClosePopup, while
 * close, negative and escape pass false.
 */
using UnityEngine;
using PriveLio.Diagnostics;

public class HavingFunPopupHandler : MonoBehaviour, IPopupWnd
{
    [SerializeField]
    private Camera cam;
    [SerializeField]
    private GameObject curtain;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnEscape()
    {
        Scene.ClosePopup("HavingFunPopup",false);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("HavingFunPopup",false);
    }

    private void OnClickPositive()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("HavingFunPopup",true);
    }

    private void OnClickNegative()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("HavingFunPopup",false);
    }
}
