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
                instance = new GameObject("CrossPromotionManagerV2").AddComponent<CrossPromotionManagerV2>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public CP_State state = CP_State.HIDE;

    public void Hide()
    {
        state = CP_State.HIDE;
    }
}
