/// <summary>
/// Holds one price entry: item type, index and count, with a purchase type and price under a price
/// index.
/// </summary>
public class CSItemPrice {
    public int priceIdx;
    public byte itemType;
    public int itemIdx;
    public int itemCnt;
    public byte buyType;
    public int buyPrice;
}
