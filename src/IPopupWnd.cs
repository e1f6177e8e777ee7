/// <summary>
/// A popup's handler: Scene calls DoDataExchange and OnEnterPopup with the popup's parameter when
/// it opens, and OnLeavePopup before it closes.
/// </summary>
public interface IPopupWnd
{
    void DoDataExchange();
    void OnEnterPopup(object param);
    void OnLeavePopup();
}
