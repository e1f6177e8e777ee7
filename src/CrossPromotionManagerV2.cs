using UnityEngine;

public enum CP_State
{
    HIDE,
    SHOW
}

/// <summary>
/// Shows the cross-promotion frames; Hide takes them away.
/// </summary>
public class CrossPromotionManagerV2 : MonoBehaviour
{
    private static CrossPromotionManagerV2 instance;

    public static CrossPromotionManagerV2 Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (Instantiate(Resources.Load("CrossPromotionManagerV2")) as GameObject).GetComponent<CrossPromotionManagerV2>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public CP_State state = CP_State.HIDE;

    /// <summary>
    /// The cameras the main frame and the lineup of frames are seen through.
    /// </summary>
    public Camera cam_main;
    public Camera cam_lineup;

    public void Hide()
    {
        state = CP_State.HIDE;
    }
}
