/*
 * Each time the object is enabled, reads the item code and type from the linked UI_EqAndEhMain and
 * sets the icon sprite name from the code's numeric band.
 */
using UnityEngine;

public class UI_Enhance : MonoBehaviour {

	public UI_EqAndEhMain pMain;

	public UISprite ItemIconSprite;


	void OnEnable() {
		ChangeIconSprite(pMain.nItemID, pMain.nType);
	}

	private void ChangeIconSprite(int itemCode,int type) {

		// 강화 아이콘 표시
		if (type == 2) {
			// For example, code 215000 gives w1. Only type 2 is resized to pixel-perfect, and any
			// type other than 2 or 3 keeps the old sprite.
			if (itemCode >= 210000 && itemCode < 220000) {
				ItemIconSprite.spriteName = "w1";
			} else if (itemCode >= 220000 && itemCode < 230000) {
				ItemIconSprite.spriteName = "w3";
			} else {
				ItemIconSprite.spriteName = "w2";
			}
			ItemIconSprite.MakePixelPerfect();
		} else if (type == 3) {
			if (itemCode >= 310000 && itemCode < 320000) {
				ItemIconSprite.spriteName = "def1";
			} else if (itemCode >= 320000 && itemCode < 330000) {
				ItemIconSprite.spriteName = "def3";
			} else {
				ItemIconSprite.spriteName = "def2";
			}
		}
	}

	public void OnClickSortBtn() {
	}

	public void OnClickEnhanceBtn() {
	}
}
