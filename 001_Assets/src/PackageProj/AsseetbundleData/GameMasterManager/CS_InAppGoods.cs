public class CSInAppGoods
{
	public int priceIdx;
	public string productId;		// プロダクトID
	public int market;				// マーケットコード
	public int currency;			// 通貨コード
	public int price;				// 値段
	public int appCash;				// 課金通貨量
	public int gameCash;			// おまけの課金通貨量
	public string ref1;
}
