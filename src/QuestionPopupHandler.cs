using UnityEngine;

/// <summary>
/// A popup that asks one thing: Yes closes it with true; No, Close and the back key close it with
/// false. It closes under its own object's name.
/// </summary>
public class QuestionPopupHandler : MonoBehaviour, IPopupWnd
{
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
        Scene.ClosePopup(name, false);
    }

    private void OnClickYes()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup(name, true);
    }

    private void OnClickNo()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup(name, false);
    }

    private void OnClickClose()
    {
        OnClickNo();
    }
}
