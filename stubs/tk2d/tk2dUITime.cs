// Stand-in for 2D Toolkit's tk2dUITime (outside code): UI time, which runs on while the game is paused.
using UnityEngine;

public static class tk2dUITime
{
    public static float deltaTime => Time.unscaledDeltaTime;
}
