using UnityEngine;

/// <summary>
/// The level list of a package. Only declared so far: the store rows name it (RefreshCoinUI,
/// SwitchUIWithAd), and its screen is still to be written.
/// </summary>
public class LevelSceneHandler : MonoBehaviour
{
}
