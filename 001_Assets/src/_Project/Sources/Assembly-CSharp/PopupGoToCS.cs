/*
 * Shows a fixed failure-and-contact message with a contact button, finding both by searching
 * children in Start. The button opens the support form in the browser and closes the popup.
 */
using UnityEngine;

public class PopupGoToCS : MonoBehaviour
{
    private UILabel lblMessage;
    private UIButton btnOK;

    private string defaultMsg;
    private string defaultBtnMsg;

    private void Start()
    {
        defaultMsg = "ダイヤの付与に失敗しました。\nお手数をおかけして大変申し訳ございませんが、\n・ゲーム内「設定＞お問合せチャンネル」\nまたは運営サイトページ下部の\n・「お問い合わせ」リンクより、\nエラー発生の旨をお問い合わせください。";

        defaultBtnMsg = "お問い合わせ";

        InitObject();
        InitContents();
    }

    private void InitObject()
    {
        // The first child label whose name contains Message receives the text. btnOK is the first
        // UIButton found.
        foreach (UILabel lbl in GetComponentsInChildren<UILabel>())
        {
            if (lbl.name.Contains("Message"))
            {
                lblMessage = lbl;
                break;
            }
        }

        btnOK = GetComponentInChildren<UIButton>();
    }

    private void InitContents()
    {
        lblMessage.text = defaultMsg;
        btnOK.GetComponentInChildren<UILabel>().text = defaultBtnMsg;
    }

    public void OnClickGoToCS()
    {
        Application.OpenURL("https://form.support.example/");
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;

    }
}
