/*
 * Scene transition that shows an interstitial ad when leaving and does nothing on entry; SetCond
 * must supply the scene name and direction before CoTransitionOut runs.
 */
using System.Collections;
using PriveLio.Diagnostics;
using PriveLio.Promotion;

public class InterstitialTransition : Transition {
    private string sceneName;
    private bool isEnter;

    public override string Name
    {
        get
        {
            return "Interstitial";
        }
    }

    public void SetCond(string sceneName_, bool isEnter_)
    {
        sceneName = sceneName_;
        isEnter = isEnter_;

        needLock = false;
    }

    public override IEnumerator CoTransitionIn(float duration)
    {
        yield return null;
    }

    public override IEnumerator CoTransitionOut(float duration)
    {
        Debugger.Log("InterstitialTransition.CoTransitionOut");
        Debugger.Assert(!string.IsNullOrEmpty(sceneName));
        Debugger.Assert(AdManager.IsPossibleToShowInterstitial(sceneName, isEnter));

        // The completion callback clears sceneName, so a later CoTransitionOut fails the non-empty
        // assert unless SetCond is called again.
        AdManager.ShowInterstitial(sceneName, isEnter, (a) =>
        {
            sceneName = null;
        });
        // Ends after one frame, without waiting for the ad's callback.
        yield return null;
    }
}
