using UnityEngine;

/// <summary>
/// The quest screen. Only declared here: the store rows name it (RefreshCoinUI); the quests
/// issue writes it.
/// </summary>
public class QuestSceneHandler : MonoBehaviour
{
}
