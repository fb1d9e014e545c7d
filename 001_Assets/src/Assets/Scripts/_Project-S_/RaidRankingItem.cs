/*
 * Sets one raid ranking row from its name alone: the name "0" gives rank "1位" and nickname
 * "Guest3001", with a fixed score text.
 */
using UnityEngine;

public class RaidRankingItem : MonoBehaviour
{
    public UILabel rankInfLbl;
    public UILabel nickNameLbl;
    public UILabel scoreLbl;
    int nIndexNum;

    void Start()
    {
        nIndexNum = int.Parse(((Object)gameObject).name);

        rankInfLbl.text = (nIndexNum + 1) + "位";
        nickNameLbl.text = "Guest300" + (nIndexNum + 1);
        scoreLbl.text = "100000点";
    }
}
