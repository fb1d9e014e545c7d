/*
 * Builds and scrolls a layered battle backdrop. SetMapBackground resets both scrolling roots and
 * gets a background type for the stage from SysDataMgr. It then assigns atlases to every layer,
 * and only after that does the type switch rename or move the boss-slot sprites at index 3. On
 * each LateUpdate, if BattleMgr allows scrolling, both roots move right at their own speeds scaled
 * by the battle speed. They stop at a width derived from the wave count, and the boss sprite's
 * screen position is reported back to BattleMgr.
 */
using UnityEngine;
using QualaNor;
using QualaNor.TemplatePattern;

public class UI_MapMgr : MonoBehaviour
{
    /// <summary>
    /// Used for resolution setup in Awake and for projecting the boss sprite to screen coordinates.
    /// </summary>
    public Camera thisCam;

    /// <summary>
    /// Units per second for mapBackRoot1 before scaling by BattleMgr.SPEED; SPEED2 does the same
    /// for mapBackRoot2, so the roots drift apart when the values differ.
    /// </summary>
    public int SPEED1;
    public int SPEED2;
    public GameObject mapBackRoot1;   //움직일 배경(layer 1)의 root
    public GameObject mapBackRoot2;   //움직일 배경(layer 2)의 root
    /// <summary>
    /// The boss switch writes index 3 of layer1Spr and layer2Spr, so both need at least four
    /// entries; layer2Spr[3] is also the anchor for bossAppearPos.
    /// </summary>
    public UISprite[] layer1Spr;
    public UISprite[] layer2Spr;
    public UISprite[] layer3Spr;
    public UISprite[] skySpr;

    /// <summary>
    /// Recomputed on every scrolling frame as 480 units per wave plus one extra: with
    /// totalWaveCount 2 it is 480 * 3 = 1440.
    /// </summary>
    private int mapWidthWaveTotal;

    private void Awake()
    {
        CameraMgr.UpdateResolution(thisCam);
    }

    //시작시 전투 시작 기점 맵 셋팅
    public void SetMapBackground(int mStage, int mArea, int mBossMap, int backgroundTime)
    {
        //시작 위치는 1로 고정되도록 함
        mapBackRoot1.transform.localPosition = Vector3.zero;
        // Both roots go back to x = 0, so each battle starts scrolling from the origin whatever
        // the previous run left.
        mapBackRoot2.transform.localPosition = Vector3.zero;

        // A type outside 1 to 9 still loads atlases but matches no case, so its sprites keep their
        // current names and positions.
        int backgroundType = MonoSingleton<SysDataMgr>.instance.GetBattleStageBackgrondSpriteType(mStage);

        //special : 0822095148 Background 종류가 구분되어 들어와서 해당 종류에 따른 배경을 먼저 로드합니다.
        loadBackgroundSprites(backgroundType, backgroundTime);

        //보스맵의 배경 이미지를 셋팅 해줍니다.
        switch (backgroundType)
        {
            //Background_EvilGodTree
            case 1:
                // Type 1 lays out layer 1 from right to left in 480-unit steps (240, -240, -720,
                // -1200), the same step LateUpdate uses per wave.
                layer1Spr[1].transform.localPosition = new Vector3(240, 503, 0);
                layer1Spr[2].transform.localPosition = new Vector3(-240, 490, 0);
                layer1Spr[3].transform.localPosition = new Vector3(-720, 490, 0);
                layer1Spr[0].transform.localPosition = new Vector3(-1200, 522, 0);
                
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = "2-boss";
                    layer2Spr[3].spriteName = "1-boss";

                    // On a boss map the fourth sprite moves from -720 to -1200, the x of
                    // layer1Spr[0].
                    layer1Spr[3].transform.localPosition = new Vector3(-1200, 524, 0);
                }
                break;
            //Background_HollowKnight
            case 2:
                if (mBossMap > 0)
                {
                    // Types 2, 3, 8 and 9 clear the layer 1 boss name instead of using "2-boss";
                    // only layer 2 gets "1-boss".
                    layer1Spr[3].spriteName = null;
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
            //Background_IronKnight
            case 3:
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = null;
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
            //Background_KingHead
            case 4:
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = "2-boss";
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
                //Background_KingHoodSlug
            case 5:
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = "2-boss";
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
                //Background_Tree
            case 6:
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = "2-boss";
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
                //Background_Village
            case 7:
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = "2-boss";
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
                //Background_Well
            case 8:
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = null;
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
                //Background_WhitePalace
            case 9:
                if (mBossMap > 0)
                {
                    layer1Spr[3].spriteName = null;
                    layer2Spr[3].spriteName = "1-boss";
                }
                break;
        }
    }

    // Stage에 해당하는 배경화면 적용
    private void loadBackgroundSprites(int stageType, int backgroundTime)
    {
        // Example: stageType 3 and backgroundTime 2 give BattleBackground3_2.assetBundle and atlas
        // paths Altas/Stage3_X_2, where X is the layer's sprite type.
        string bundleName = string.Format("BattleBackground{0}_{1}.assetBundle", stageType, backgroundTime);
        string resourcePath = "Altas/Stage{0}_{1}_{2}";
        //Background/Altas/Stage1_1_1

        for (int i = 0; i < skySpr.Length; ++i)
        {
            // The sky loads the sprite type 1 atlas, the same one as layer2Spr.
            skySpr[i].atlas = (UIAtlas)Resources.Load(string.Format(resourcePath, stageType, 1, backgroundTime), typeof(UIAtlas));

            // The material comes from the bundle only when the atlas has none, and the bundle
            // asset is looked up by the atlas GameObject's name.
            if (skySpr[i].atlas.spriteMaterial == null)
            {
                skySpr[i].atlas.spriteMaterial = MonoBehaviourSingleton<ResourceManager>.Get.LoadFromBundle<Material>(bundleName,skySpr[i].atlas.gameObject.name, false);
            }

            skySpr[i].spriteName = string.Format("stage{0}sky_{1}", stageType, backgroundTime);
        }

        // Layer 1 maps to sprite type 2, layer 2 to 1 and layer 3 to 0; only atlases are set here,
        // so sprite names come from the scene or the boss switch.
        setLayerData(layer1Spr, bundleName, resourcePath, stageType, 2, backgroundTime);
        setLayerData(layer2Spr, bundleName, resourcePath, stageType, 1, backgroundTime);
        setLayerData(layer3Spr, bundleName, resourcePath, stageType, 0, backgroundTime);
    }

    private void setLayerData(UISprite[] target, string bundleName, string resourcePath, int stageType, int spriteType, int backgroundTime)
    {
        for (int i = 0; i < target.Length; ++i)
        {
            target[i].atlas = (UIAtlas)Resources.Load(string.Format(resourcePath, stageType, spriteType, backgroundTime), typeof(UIAtlas));


            if (target[i].atlas != null && target[i].atlas.spriteMaterial == null)
            {
                target[i].atlas.spriteMaterial = MonoBehaviourSingleton<ResourceManager>.Get.LoadFromBundle<Material>(bundleName,target[i].atlas.gameObject.name,false);
            }
        }
    }

    private void LateUpdate()
    {
        if (MonoSingleton<BattleMgr>.instance.enableBgScrolling == true)
        {
            // Only x carries over; y and z are set to 0 every frame. Example: deltaTime 0.02,
            // SPEED1 50 and battle speed 2 add 2 units.
            mapBackRoot1.transform.localPosition = new Vector3(mapBackRoot1.transform.localPosition.x + (Time.deltaTime * SPEED1 * MonoSingleton<BattleMgr>.instance.SPEED), 0, 0);
            mapBackRoot2.transform.localPosition = new Vector3(mapBackRoot2.transform.localPosition.x + (Time.deltaTime * SPEED2 * MonoSingleton<BattleMgr>.instance.SPEED), 0, 0);

            mapWidthWaveTotal = 480 * (MonoSingleton<BattleMgr>.instance.totalWaveCount + 1);

            // Only root 2 is tested, so root 1 may be short of the limit when both snap to it;
            // MonsterMeetReady is called on each frame the check passes.
            if (mapBackRoot2.transform.localPosition.x >= mapWidthWaveTotal) //보스 위치 보정
            {
                mapBackRoot1.transform.SetLocalPositionX(mapWidthWaveTotal);
                mapBackRoot2.transform.SetLocalPositionX(mapWidthWaveTotal);
                MonoSingleton<BattleMgr>.instance.MonsterMeetReady();
            }

            // With exactly two waves in these modes, bossAppearPos is refreshed each frame from
            // layer2Spr[3], the sprite the boss switch names "1-boss".
            if (MonoSingleton<BattleMgr>.instance.totalWaveCount == 2)
            {
                //보스 창조 위치 보정
                if ((MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NORMAL) ||
                     MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING ||
                     MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
                {
                    MonoSingleton<BattleMgr>.instance.bossAppearPos = (thisCam.WorldToScreenPoint(layer2Spr[3].transform.position));
                }
            }            
        }         
    }
}
