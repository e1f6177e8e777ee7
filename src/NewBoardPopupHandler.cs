/*
 * Runs the new-board confirmation popup: it plays sounds on entry and exit, chooses which
 * yes-button group is shown, and closes the popup with true or false. Every close goes through
 * Scene.ClosePopup("NewBoardPopup", …). The flag is true only for the plain yes button, or for the
 * ad yes button after the video succeeds.
 */
using UnityEngine;
using PriveLio.Promotion;

public class NewBoardPopupHandler : MonoBehaviour, IPopupWnd
{
    [SerializeField]
    private Camera cam = null;
    [SerializeField]
    private GameObject curtain = null;
    [SerializeField]
    private GameObject buttonsYes = null;
    [SerializeField]
    private GameObject buttonsAdYes = null;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup_in");

        // The param must be a boxed bool, or the unboxing cast throws.
        bool dailySelect = (bool)param;
        // When dailySelect is false, the ad option is never offered.
        if (dailySelect == false)
        {
            buttonsYes.SetActive(true);
            buttonsAdYes.SetActive(false);
            return;
        }

        // The ad yes group appears only when daily ads are enabled and a video can be shown right
        // now. Otherwise the plain yes group is used.
        if (Director.isDailyAd && AdManager.IsPossibleToShowVideo())
        {
            buttonsYes.SetActive(false);
            buttonsAdYes.SetActive(true);
        }
        else
        {
            buttonsYes.SetActive(true);
            buttonsAdYes.SetActive(false);
        }
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popup_out");
    }

    private void OnEscape()
    {
        Scene.ClosePopup("NewBoardPopup", false);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("NewBoardPopup", false);
    }

    private void OnClickNo()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("NewBoardPopup", false);
    }

    private void OnClickYes()
    {
        BMSoundHelper.Play("button_common");
        Scene.ClosePopup("NewBoardPopup", true);
    }

    private void OnClickAdYes()
    {
        BMSoundHelper.Play("button_common");
        AdManager.ShowVideo("videoReward", (success) =>
        {
            // This runs whether or not the video succeeded.
            AdManager.SkipInterstitial(30);
            // A failed or skipped video closes the popup as a refusal.
            if (success)
            {
                Scene.ClosePopup("NewBoardPopup", true);
            }
            else
            {
                Scene.ClosePopup("NewBoardPopup", false);
            }
        });
    }
}
