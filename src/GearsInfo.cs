/// <summary>
/// One owned goods.
/// </summary>
public class GearsInfo
{
	public GoodsInfo itemInfo;

	public GearsInfo(GoodsInfo itemInfo)
	{
		this.itemInfo = itemInfo;
	}
}
