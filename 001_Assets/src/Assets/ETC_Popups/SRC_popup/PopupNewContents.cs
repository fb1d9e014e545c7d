/*
 * Announces newly opened content by showing one icon group and setting its sprites. The group
 * index is titleContext minus 1, and popupContext selects which sprites change. It then refreshes
 * the contents of the main menu and, for number 7, of the combat place screen. Both context
 * strings must parse as integers. The index must fall inside IconObjs.
 */
using UnityEngine;

public class PopupNewContents : MonoBehaviour {

	public GameObject[] IconObjs;

	// Use this for initialization
	void Start () {

		int type = int.Parse( MonoSingleton<PopupWinManager>.instance.titleContext )-1;		// 5 GENE , 7 VALUT , VALUT will be 3
		int number = int.Parse( MonoSingleton<PopupWinManager>.instance.popupContext );	// 0,1,2,3 type.

		// Only the chosen group stays active. For example, titleContext "2" gives index 1, so only
		// the second group shows.
		for( int i=0; i<IconObjs.Length; i++ )
		{
			if( i == type )
				IconObjs[ i ].SetActive( true );
			else
				IconObjs[ i ].SetActive( false );
		}

		// The group's sprites are taken in hierarchy order; the cases below index up to three of
		// them.
		UISprite[] sps = IconObjs[ type ].GetComponentsInChildren<UISprite>();

		switch( type )
		{
		case 0 : // 1 == ( 5GENE ) 펫 아이콘.
			if( number == 3 )
			{	// 전투분석.
				sps[ 0 ].spriteName = "btn_menu05_normal";
			}
			else if( number == 5 )
			{	// 왕복가챠.
				sps[ 0 ].spriteName = "btn_menu03_normal";
			}
			else if( number == 7 )
			{	// 프리가챠.
				// Number 7 also swaps in an atlas loaded from Resources before setting the sprite
				// name.
				sps[ 0 ].atlas = ( UIAtlas )Resources.Load( "Altas/CombatPlaceAtlas" , typeof( UIAtlas ) );
				sps[ 0 ].spriteName = "btn_menu03_normal";
			}
			break;
		case 1 : // 2 동물친구 펫 아이콘.
			if( number == 5 )
			{
				sps[ 0 ].spriteName = "btn_menu05_normal";
				sps[ 1 ].spriteName = "btn_menu03_normal";
			}
			else if( number == 7 )
			{
				sps[ 0 ].spriteName = "btn_menu03_normal";
				sps[ 1 ].atlas = ( UIAtlas )Resources.Load( "Altas/CombatPlaceAtlas" , typeof( UIAtlas ) );
				sps[ 1 ].spriteName = "btn_menu03_normal";
			}
			break;
		// Index 2 sets all three sprites whatever the number. Other indexes change no sprite.
		case 2 : // 3 열혈소녀 펫 아이콘.
			sps[ 0 ].spriteName = "btn_menu05_normal";
			sps[ 1 ].spriteName = "btn_menu03_normal";
			
			sps[ 2 ].atlas = ( UIAtlas )Resources.Load( "Altas/CombatPlaceAtlas" , typeof( UIAtlas ) );
			sps[ 2 ].spriteName = "btn_menu03_normal";
			break;
		}

		// 프리가챠 하나로 모았으므로.
		GameObject atbEv = GameObject.Find( "UI_CombatPlace" );

		// UI_CombatPlace may be absent, so it is checked for null. UI_MainMenu is assumed to
		// exist.
		if( number == 7 && atbEv != null )
			atbEv.GetComponent<UI_MainMenu>().UpdateContentsDat();

		// 메인화면에 펫.
		GameObject.Find( "UI_MainMenu" ).GetComponent<UI_MainMenu>().UpdateContentsDat();
	}

	public void ClickCloseBtn () {
	
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
