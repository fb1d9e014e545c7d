/// <summary>
/// Plain record of one shop item: code, type, grade, required level, sell terms, name and
/// description, stat values, stamina restore and experience gain, category fields, count and price.
/// </summary>
public class CSShopInfo {
    public int itemcode;
    public byte itemType;
    public byte grade;
    public int reqLv;
    public byte sellType;
    public int sellPrice;
    public byte sellFlag;
    public string itemName;
    public string itemDesc;
    public int itemATK;
    public int itemDEF;
    public int itemHP;
    public int itemACC;
    public int itemAVD;
    public int itemCRT;
    public int restoreSTA;
    public int gainExp;
    public int corpsType;
    public int rareType;
    public int subsetType;
    public int equipType;
    public int itemCnt;
    public int price;
    public int priceIdx;
}
