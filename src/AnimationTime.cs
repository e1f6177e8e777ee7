/// <summary>
/// Shared animation timings, in seconds.
/// </summary>
public static class AnimationTime
{
    public const float STAR_ANIM_DELAY = 0.5f;
}
