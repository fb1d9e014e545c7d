/// <summary>
/// チュートリアルで表示するキャラクターの情報を取得するクラス
/// </summary>
public class CSInformationTuto
{
	public int talkCharacID;			///< キャラID
	public string text;					///< テキスト
	public int originScale;				///< 縮小比率 100%で縮小なし.
	public float maxScale;				///< 拡大比率 100%で拡大なし.
	public int posX;					///< 位置 X座標
	public int posY;					///< 位置 Y座標
	public int BackgrID;				///< バックグラウンドID
	public int ChSec;					///< 表示時間
	public string Name;					///< キャラ名
}
