/// <summary>
/// One promotion of another game as a frame shows it; its view is recorded once.
/// </summary>
public class CrossPromotion
{
    public CrossPromotionInfo info;

    public CrossPromotion(CrossPromotionInfo info)
    {
        this.info = info;
    }

    public bool IsImpressed { get; private set; }

    /// <summary>
    /// Records one view of the promotion with the analytics.
    /// </summary>
    public void Impress()
    {
        IsImpressed = true;
        DWATTHelper.logEvent("cross_promotion", "impression", info.repo_id);
    }
}
