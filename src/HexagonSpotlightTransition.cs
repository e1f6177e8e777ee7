/*
 * Drives GUISceneSpotlight under the "HexagonSpotlight" name. Transition-in waits 0.2 seconds,
 * hides the spotlight over the duration and waits it out. Transition-out shows the spotlight and
 * waits the same duration.
 */
using PriveLio.Diagnostics;

using System.Collections;
using UnityEngine;

public class HexagonSpotlightTransition : Transition
{
    public override string Name { get { return "HexagonSpotlight"; } }

    public override IEnumerator CoTransitionIn(float duration)
    {
        yield return new WaitForSeconds(0.2f);
        GUISceneSpotlight.Hide(duration, "HexagonSpotlight");
        yield return new WaitForSeconds(duration);
    }

    public override IEnumerator CoTransitionOut(float duration)
    {
        GUISceneSpotlight.Show(duration, "HexagonSpotlight");
        yield return new WaitForSeconds(duration);
    }
}
