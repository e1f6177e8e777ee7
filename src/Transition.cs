using System.Collections;

/// <summary>
/// What plays around a scene change: out over the old scene, then in over the new one. Input is
/// locked meanwhile when needLock is set.
/// </summary>
public abstract class Transition
{
    public bool needLock = true;

    public abstract string Name { get; }

    public abstract IEnumerator CoTransitionIn(float duration);

    public abstract IEnumerator CoTransitionOut(float duration);
}
