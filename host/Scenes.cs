// The scene table: scenes are not written, so each scene here creates what its root objects carry (the game's own
// components) and only the inspector values that a job needs; every other null inspector field is filled by EngineLoop.Fill.
using System;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			EngineLoop.Scenes["Asteroids"] = Asteroids;
			foreach (string scene in new[] { "1.InitScene", "2.Title", "3.MainMenu", "4.Loading", "5.GameScene", "6.GameScene2", "7.Prologue" })
				Application.SceneOrder.Add(scene);
			EngineLoop.Scenes["1.InitScene"] = InitScene;
			EngineLoop.Scenes["2.Title"] = Title;
			EngineLoop.Scenes["3.MainMenu"] = MainMenu;
			EngineLoop.Scenes["4.Loading"] = Loading;
			EngineLoop.Scenes["7.Prologue"] = Prologue;
			EngineLoop.Scenes["5.GameScene"] = GameScene;
			EngineLoop.Scenes["6.GameScene2"] = GameScene2;
		}

		// What the scene file held: the given components on a root object, each null inspector field filled.
		static GameObject Root(string name, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			foreach (Component c in go.GetComponents<Component>()) EngineLoop.Fill(c);
			return go;
		}

		// The card game's start: the managers that live across scenes, the bundle download and the connection.
		static void InitScene()
		{
			// The managers' object, tagged "manager": the net service and the list state that the main menu's lists set.
			GameObject net = new GameObject("_SystemDataMgr", typeof(NetServiceMgr), typeof(ListTypeStatus));
			net.tag = "manager";
			NetServiceMgr mgr = net.GetComponent<NetServiceMgr>();
			mgr.protocolAsset = Resources.Load<TextAsset>("Protocol");
			mgr.LOCAL_IP = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8880";
			Root("PopupWinManager", typeof(PopupWinManager)).GetComponent<PopupWinManager>().backBlackObj.SetActive(false);
			InitDownLoad down = Root("InitDownLoad", typeof(InitDownLoad)).GetComponent<InitDownLoad>();
			down.backDownRoot.SetActive(false);
			down.voicePopupObj.AddComponent<PopupVoiceDownload>();
			down.voicePopupObj.SetActive(false);
			down.downFailObj.SetActive(false);
			Root("InitConnectUI", typeof(InitConnectUI));
		}

		// The title: its texture and version, then the log-on.
		static void Title()
		{
			Root("UI_Title", typeof(UI_Title));
		}

		// The main menu: the command center (commander, bottom and right menus, banner) with the user's top bar, and its manager.
		static void MainMenu()
		{
			GameObject menuObj = new GameObject("UI_MainMenu", typeof(UI_MainMenu));
			UI_MainMenu menu = menuObj.GetComponent<UI_MainMenu>();
			menu.BlindBtnObj = Items<GameObject>(menu, "BlindBtnObj", 2);
			menu.mainMenuBtnObj = Items<GameObject>(menu, "mainMenuBtnObj", 6);
			menu.rightSubMenuRoot = Items<GameObject>(menu, "rightSubMenuRoot", 5);
			// The commander's touch boxes (the lobby's, the zoomed lobby's), where the commander stands (off the centre, where touches close notices).
			menu.characTouchBox = Items<GameObject>(menu, "characTouchBox", 2);
			foreach (GameObject box in menu.characTouchBox)
			{
				box.AddComponent<BoxCollider>();
				box.AddComponent<UIButton>().onClick.Add(new EventDelegate(menu.TouchCommanderCharac));
				box.transform.localPosition = new Vector3(-300f, 0f, 0f);
			}
			menu.ExMark = Items<GameObject>(menu, "ExMark", 1);
			menu.topMenuBtn = Items<GameObject>(menu, "topMenuBtn", 5);
			menu.lobbyMat = new[] { new Material((Shader)null) };
			// The sub pages (0: the missions) and the mission list with its two tabs.
			menu.menuPageObj = Items<GameObject>(menu, "menuPageObj", 7);
			menu.listPanel = Items<GameObject>(menu, "listPanel", 1, typeof(UITable), typeof(UIScrollView), typeof(InfiniteListPopulator));
			menu.listPanel[0].GetComponent<InfiniteListPopulator>().itemPrefab = Resources.Load<GameObject>("ListItem/MissionListItem");
			menu.tabBtnSpr1 = Items<UISprite>(menu, "tabBtnSpr1", 2, typeof(UISprite));
			EngineLoop.Fill(menu);
			menu.commCharacObj.AddComponent<SkeletonAnimation>();
			// Hidden until opened: the zoomed lobby with its touch box, the sub-pages (mission, aide, costume), the back button.
			menu.lobbyObj.SetActive(false);
			menu.characTouchBox[1].SetActive(false);
			foreach (GameObject page in menu.menuPageObj) page.SetActive(false);
			menu.backSubMenuRoot.SetActive(false);
			menu.BannerObj.AddComponent<UITexture>();
			// The costume button's label, greyed below level 5.
			new GameObject("Label", typeof(UILabel)).transform.SetParent(menu.changeCostumeBtn.transform, false);
			// The user's top bar: rank, name, exp, stamina, cash, gold and point.
			UI_CharacInfo topBar = menu.topMenuRoot.AddComponent<UI_CharacInfo>();
			EngineLoop.Fill(topBar);
			// Its ticker: a label of the server's messages, off until UI_CharacInfo switches it on.
			topBar.messageObj.AddComponent<UILabel>();
			topBar.messageObj.AddComponent<UI_MessageTicker>();
			topBar.messageObj.SetActive(false);

			// The menu's manager is this scene's own: one kept from an earlier visit or made in a battle (its menu gone) goes.
			foreach (MainMenuManager kept in UnityEngine.Object.FindObjectsOfType<MainMenuManager>()) UnityEngine.Object.DestroyImmediate(kept.gameObject);
			GameObject mgrObj = new GameObject("_MainMenuMgr", typeof(MainMenuManager));
			MainMenuManager mgr = mgrObj.GetComponent<MainMenuManager>();
			mgr.mainMenuRootObj = menuObj;
			mgr.topMenuRootObj = menu.topMenuRoot;
			mgr.charIconObj = Items<GameObject>(mgr, "charIconObj", 3);
			mgr.bottomIcon = Items<GameObject>(mgr, "bottomIcon", 5);
			mgr.bottomMenuFocus = Items<GameObject>(mgr, "bottomMenuFocus", 5, typeof(UISprite));
			EngineLoop.Fill(mgr);

			// The commander page's buttons that a touch reaches (the tutorial points at them by name, each where its cursor
			// points): the side menu's Button4 opens the page, its Button1 the aides' page, whose Button2 shows the next
			// aide; each page's ClrButton goes back.
			Button(menu.rightSubMenuRoot[0].transform, "Button4", new Vector3(2.4f, -1.9f, 0f), menu, "OnSubMenu1_4_Click");
			Button(menu.menuPageObj[3].transform, "Button1", new Vector3(-1.2f, -4f, 0f), menu, "OnChangeAide");
			Button(menu.menuPageObj[4].transform, "Button2", new Vector3(2f, -4f, 0f), menu, "OnClickedArrowR");
			Button(menu.menuPageObj[3].transform, "ClrButton", new Vector3(-2.5f, 2.5f, 0f), menu, "BackSubMenu1_4");
			Button(menu.menuPageObj[4].transform, "ClrButton", new Vector3(-2.5f, 2.5f, 0f), menu, "BackSubMenu1_4");

			// The touch cursor: a particle spawned where the screen is pressed.
			UI_TouchMgr touch = new GameObject("UI_TouchMgr", typeof(UI_TouchMgr)).GetComponent<UI_TouchMgr>();
			touch.cursorObj = Prefab.Create("TouchCursor", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			EngineLoop.Fill(touch);

			// The speakers of the talks (the tips, the tutorial), loaded as the scene starts unless the prologue did; their
			// loader for a user past the tutorial is not among the files.
			if (MonoSingleton<SysDataMgr>.instance.commTalkCharac == null)
				MonoSingleton<SysDataMgr>.instance.LoadCommonTalkCharac(0);
		}

		// The loading scene between two scenes: its picture.
		static void Loading()
		{
			GameObject picture = new GameObject("LoadingTexture", typeof(UITexture));
			picture.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("loadpage01");
			picture.AddComponent<LoadingTexture>();
		}

		// The prologue: the talk mode (its talkMode is still PROLOGUE) and the scenario manager. The speakers that the
		// prologue and then the tutorial show are loaded as the scene starts; its loader is not among the files.
		static void Prologue()
		{
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MenuPrefab/UI_ScenarioMod")).name = "UI_ScenarioMod";
			Root("ScenarioManager", typeof(ScenarioManager));
			MonoSingleton<SysDataMgr>.instance.LoadCommonTalkCharac(0);
		}

		// The battle: its manager with the gauges, effects and result panel, the battle UI and its touch manager.
		static void GameScene()
		{
			BattleMgr battle = new GameObject("BattleMgr", typeof(BattleMgr)).GetComponent<BattleMgr>();
			// The skill balls that fallen monsters leave (prefabs): a touch takes the ball.
			battle.gageBizObj = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				battle.gageBizObj[i] = Prefab.Create("gageBizObj" + i, typeof(BoxCollider), typeof(UIButton));
				battle.gageBizObj[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(battle, "TouchGageBall"));
			}
			Arrays(battle, 6, "characObj", "monsterObj", "characAnim", "monsterAnim");
			EngineLoop.Fill(battle);
			battle.SPEED = 1;
			battle.hudTextObj.AddComponent<SkeletonAnimation>();
			battle.mainCam.AddComponent<Camera>().orthographicSize = 5;
			// The result panel, its win and lose parts and its item info wait hidden.
			battle.resultPanelObj.SetActive(false);
			battle.getRw_InfoObj.SetActive(false);
			battle.ret_WinObj.SetActive(false);
			battle.ret_LoseObj.SetActive(false);
			Arrays(battle.mapManager, 4);
			EngineLoop.Fill(battle.mapManager);
			// The map's NGUI camera, through which a big boss takes its place on the map (UI_MapMgr.LateUpdate).
			battle.mapManager.thisCam.orthographic = true;
			battle.mapManager.SPEED1 = 120;
			battle.mapManager.SPEED2 = 240;
			UI_Manager ui = new GameObject("UI_Manager", typeof(UI_Manager)).GetComponent<UI_Manager>();
			Arrays(ui, 4);
			EngineLoop.Fill(ui);
			UI_InGame inGame = new GameObject("UI_InGame", typeof(UI_InGame)).GetComponent<UI_InGame>();
			inGame.battleWinObj = Items<GameObject>(inGame, "battleWinObj", 2, typeof(UISprite));
			Arrays(inGame, 4);
			EngineLoop.Fill(inGame);

			// The battle's touches (the tutorial's): UI_Manager's NGUI camera (portrait, 10 high) sends them under the talk's;
			// the four characters' skill slots Sk1-Sk4 along the bottom (a press starts UI_Manager's drag, a release over
			// another slot ends it, a click uses the skill), the first character's slot, the speed and option buttons.
			ui.thisCamera.orthographic = true;
			ui.thisCamera.depth = -1;
			ui.thisCamera.gameObject.AddComponent<UICamera>();
			string[] drags = { "OnDragStart_UI1", "OnDragStart_UI2", "OnDragStart_UI3", "OnDragStart_UI4" };
			string[] skills = { "InputSkillCutIn", "InputSkillCutIn2", "InputSkillCutIn3", "InputSkillCutIn4" };
			for (int i = 0; i < 4; i++)
			{
				GameObject sk = ui.skillUI_Obj[i];
				sk.name = "Sk" + (i + 1);
				sk.transform.position = new Vector3(-2.1f + 1.4f * i, -3.6f, 0f);
				sk.AddComponent<BoxCollider>().size = new Vector3(1.3f, 1.3f, 1f);
				sk.AddComponent<UIEventTrigger>().onPress.Add(new EventDelegate(ui, drags[i]));
				sk.AddComponent<UIButton>().onClick.Add(new EventDelegate(battle, skills[i]));
			}
			Button(ui.dragDropRoot.transform, "CharacSlot1", new Vector3(1.4f, -2.5f, 0f), battle, "InputSkillCutIn");
			Button(inGame.transform, "SpeedButton", new Vector3(-2.4f, -2.8f, 0f), battle, "ChangeGameSpeed");
			Button(inGame.optBtnObj.transform, "OptButton", new Vector3(2.4f, 4.5f, 0f), battle, "SetGameOption");
		}

		// A button that the scene held: a child with a collider whose UIButton calls that handler.
		static GameObject Button(Transform parent, string name, Vector3 position, MonoBehaviour target, string method)
		{
			GameObject go = new GameObject(name, typeof(BoxCollider), typeof(UIButton));
			go.transform.SetParent(parent, false);
			go.transform.position = position;
			go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
			return go;
		}

		// The raid's card battle: CardBattleMgr with the deck's five cards (textures, gauges, labels, buff effects), the boss,
		// the cameras, the map's sprites, the explosion system, the damage number prefab and the hidden start, cut-in and result.
		static void GameScene2()
		{
			CardBattleMgr battle = new GameObject("CardBattleMgr", typeof(CardBattleMgr)).GetComponent<CardBattleMgr>();
			GameObject dmg = Prefab.Create("cardDmgObj", typeof(CardBattleDamage));
			CardBattleDamage numbers = dmg.GetComponent<CardBattleDamage>();
			numbers.numbers = new UISprite[5];
			for (int i = 0; i < 5; i++)
			{
				numbers.numbers[i] = Prefab.Create("number" + i, typeof(UISprite)).GetComponent<UISprite>();
				numbers.numbers[i].transform.SetParent(dmg.transform, false);
				numbers.numbers[i].gameObject.SetActive(false);
			}
			battle.cardDmgObj = dmg;
			Arrays(battle, 5);
			EngineLoop.Fill(battle);
			EngineLoop.Fill(battle.GetComponentInChildren<CardBattleMapManager>());
			battle.mainCam.orthographic = battle.deckCam.orthographic = true;
			battle.myDeckShake.enabled = false;
			foreach (GameObject hidden in new[] { battle.startSprObj, battle.cardCutInBg, battle.hitEffBg, battle.resultSpr.gameObject })
				hidden.SetActive(false);
			foreach (GameObject dead in battle.myDeckDeadObj) dead.SetActive(false);
		}

		// Each null inspector array of objects or components but those the code makes itself: `count` items.
		static void Arrays(Component owner, int count, params string[] made)
		{
			foreach (System.Reflection.FieldInfo f in owner.GetType().GetFields())
			{
				Type e = f.FieldType.GetElementType();
				if (e == null || Array.IndexOf(made, f.Name) >= 0 || f.GetValue(owner) != null || f.IsDefined(typeof(HideInInspector), true) || !(e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e))) continue;
				System.Reflection.MethodInfo items = typeof(Scenes).GetMethod("Items", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).MakeGenericMethod(e);
				f.SetValue(owner, items.Invoke(null, new object[] { owner, f.Name, count, e == typeof(GameObject) ? new Type[0] : new[] { e } }));
			}
		}

		// An inspector array: `count` children named after the field and their index, each carrying the given components.
		static T[] Items<T>(Component owner, string field, int count, params Type[] components) where T : UnityEngine.Object
		{
			T[] items = new T[count];
			for (int i = 0; i < count; i++)
			{
				GameObject go = new GameObject(field + i, components);
				go.transform.SetParent(owner.transform, false);
				items[i] = typeof(T) == typeof(GameObject) ? (T)(UnityEngine.Object)go : (T)(UnityEngine.Object)go.GetComponent(typeof(T));
			}
			return items;
		}

		static GameObject Object(string name, Vector3 position, int layer, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			go.transform.position = position;
			go.layer = layer;
			return go;
		}

		// The Asteroids demo: the player follows the mouse and fires shots along a baked MousePath; aliens wait to be hit.
		static void Asteroids()
		{
			GameObject cam = Object("Main Camera", new Vector3(0, 0, -20), 0, typeof(Camera));
			cam.tag = "MainCamera";

			GameObject hit = Prefab.Create("HitParticles", typeof(DeadTime));
			hit.GetComponent<DeadTime>().deadTime = 0.5f;
			GameObject explosion = Prefab.Create("ExplosionParticles", typeof(DeadTime));
			explosion.GetComponent<DeadTime>().deadTime = 1f;

			GameObject path = Object("ShotPath", Vector3.zero, 0, typeof(MousePath));
			MousePath mp = path.GetComponent<MousePath>();
			mp.RuntimeAnimate = false;
			const int count = 40;
			mp.CoordCount = count;
			mp.CoordX = new float[count]; mp.CoordY = new float[count]; mp.CoordAngle = new float[count]; mp.CoordTime = new float[count];
			mp.CoordXRelative = new float[count]; mp.CoordYRelative = new float[count]; mp.CoordAngleRelative = new float[count]; mp.CoordTimeRelative = new float[count];
			for (int i = 0; i < count; i++)
			{
				mp.CoordY[i] = -0.6f * i;
				mp.CoordYRelative[i] = i == 0 ? 0 : -0.6f;
				mp.CoordTime[i] = i / 60f;
				mp.CoordTimeRelative[i] = i == 0 ? 0 : 1 / 60f;
			}
			mp.TotalTime = (count - 1) / 60f;

			GameObject player = Object("Player", Vector3.zero, 0, typeof(PlayerControl), typeof(BoxCollider));
			PlayerControl pc = player.GetComponent<PlayerControl>();
			pc.HitParticles = hit;
			pc.ExplodeParticles = explosion;
			pc.Shots = new GameObject[24];
			for (int i = 0; i < pc.Shots.Length; i++)
			{
				GameObject holder = Object("ShotHolder" + i, new Vector3(1000, 0, 0), 1);
				GameObject shot = Object("Shot" + i, Vector3.zero, 1, typeof(MousePathShared), typeof(ShotColliderShared), typeof(BoxCollider));
				shot.transform.SetParent(holder.transform, false);
				shot.GetComponent<Collider>().isTrigger = true;
				shot.transform.localScale = new Vector3(0.3f, 0.6f, 1);
				MousePathShared mps = shot.GetComponent<MousePathShared>();
				mps.MousePathObject = path;
				mps.RuntimePauseOnStart = true;
				pc.Shots[i] = shot;
			}
			EngineLoop.Fill(pc);
			pc.HitPointText.text = "Lives: " + pc.HitPoints;
			pc.ScoreText.text = "Score: 0";

			Vector3[] at = { new Vector3(-4, 4, 0), new Vector3(0, 5, 0), new Vector3(4, 4, 0) };
			for (int i = 0; i < at.Length; i++)
			{
				GameObject alien = Object("Alien" + i, at[i], 4, typeof(AlienColliderShared), typeof(MeshRenderer), typeof(BoxCollider));
				alien.GetComponent<Collider>().isTrigger = true;
				alien.transform.localScale = new Vector3(1.5f, 1.5f, 1);
				AlienColliderShared a = alien.GetComponent<AlienColliderShared>();
				a.Player = player;
				a.HitParticles = hit;
				a.ExplosionParticles = explosion;
				a.SavedColor = new Color(0.2f, 0.8f, 0.3f, 1f);
				a.HitPoints = 3;
			}
		}
	}
}
