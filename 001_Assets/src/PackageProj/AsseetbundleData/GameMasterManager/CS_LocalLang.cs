using JsonFx.Json;

// 文言マスタ
public class CSLocalLang
{
	public string EN;	//!< 英訳
	public string JP;	//!< 日訳
}
