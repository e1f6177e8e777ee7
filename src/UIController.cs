using UnityEngine;

/// <summary>
/// Watches the player's taps during a game and tells when none came for a minute of play.
/// </summary>
public class UIController : MonoBehaviour
{
    private const float NO_INPUT_SECONDS = 60f;

    public static event System.Action onNoInputOverOneMinute;

    private float idleTime;

    /// <summary>
    /// A tap starts the minute again.
    /// </summary>
    public void OnInput()
    {
        idleTime = 0;
    }

    /// <summary>
    /// Counts play time with no tap; the event comes once when it passes the minute.
    /// </summary>
    public void CountIdleTime(float deltaTime)
    {
        bool wasUnder = idleTime < NO_INPUT_SECONDS;
        idleTime += deltaTime;
        if (wasUnder && idleTime >= NO_INPUT_SECONDS && onNoInputOverOneMinute != null)
        {
            onNoInputOverOneMinute();
        }
    }
}
