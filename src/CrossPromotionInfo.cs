/// <summary>
/// Plain data for one promotion entry: ids, URLs, cpi/cpm and description.
/// </summary>
public class CrossPromotionInfo {
	public string repo_id;
	public string asset_url;
	public string store_url;
	public float cpi;
	public float cpm;
	public string desc;
}
