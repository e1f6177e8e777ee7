/// <summary>
/// Holds four integer settings, which the array constructor fills in order from param[0] through
/// param[3].
/// </summary>
public class CoinCondition
{
	public int index;
	public int hint;
	public int shuffle;
	public int stucked;

	public CoinCondition()
	{
	}

	public CoinCondition(int[] param)
	{
		this.index = param[0];
		this.hint = param[1];
		this.shuffle = param[2];
		this.stucked = param[3];
	}
}
