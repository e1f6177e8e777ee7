/// <summary>
/// Quest base whose progress hooks default to no progress needed, zero progress and empty text.
/// </summary>
public abstract class MahjongQuest : PriveLio.Quest.Quest
{
    public virtual bool IsNeedProgress
    {
        get { return false; }
    }

    public virtual float Progress
    {
        get { return 0.0f; }
    }

    public virtual string GetProgress()
    {
        return string.Empty;
    }
}
