using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The spotlight over the whole screen between two scenes: Show closes it over the given seconds,
/// Hide opens it again and takes it away. It is the named art's object, blank here.
/// </summary>
public class GUISceneSpotlight : MonoBehaviour
{
    /// <summary>
    /// How far the spotlight has closed: 0 open, 1 over the whole screen.
    /// </summary>
    public float cover;

    public static void Show(float duration, string art)
    {
        GameObject overlay = GameObject.Find(art);
        if (overlay == null)
        {
            overlay = new GameObject(art);
            DontDestroyOnLoad(overlay);
            overlay.AddComponent<GUISceneSpotlight>();
        }
        HOTween.To(overlay.GetComponent<GUISceneSpotlight>(), duration, "cover", 1f);
    }

    public static void Hide(float duration, string art)
    {
        GameObject overlay = GameObject.Find(art);
        if (overlay != null)
        {
            HOTween.To(overlay.GetComponent<GUISceneSpotlight>(), duration,
                new TweenParms().Prop("cover", 0f).OnComplete(() => Destroy(overlay)));
        }
    }
}
