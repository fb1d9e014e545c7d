/*
 * Sets up the battle background: a sky sprite and three parallax layers. Each gets a UIAtlas
 * loaded from Resources. If that atlas has no material yet, the material is loaded from an asset
 * bundle under the atlas GameObject's name. Stage and time values are fixed at 1 here.
 */
using UnityEngine;
using QualaNor;

public class CardBattleMapManager : MonoBehaviour
{
	[SerializeField]
	private UISprite layer1;
	[SerializeField]
	private UISprite layer2;
	[SerializeField]
	private UISprite layer3;
	[SerializeField]
	private UISprite skyLayer;

	/// <summary>
	///  Battle 레이어 변경 
	/// </summary>
	public void LoadBackground()
	{
		string bundleName = string.Format("BattleBackground{0}_{1}.assetBundle", 1, 1);
		// Path template filled with stage type, sprite type and background time. For example, (1,
		// 2, 1) gives "Altas/Stage1_2_1".
		string resourcePath = "Altas/Stage{0}_{1}_{2}";

		skyLayer.atlas = Resources.Load(string.Format(resourcePath, 1, 1, 1), typeof(UIAtlas)) as UIAtlas;
		if (skyLayer.atlas.spriteMaterial == null)
		{
			skyLayer.atlas.spriteMaterial = ResourceManager.Get.LoadFromBundle<Material>(bundleName, skyLayer.atlas.gameObject.name, false);
		}

		skyLayer.spriteName = string.Format("stage{0}sky_{1}", 1, 1);

		// Sprite types 2, 1 and 0 map to layer1, layer2 and layer3. All three share the stage-1,
		// time-1 bundle.
		setLayerData(layer1, bundleName, resourcePath, 1, 2, 1);
		setLayerData(layer2, bundleName, resourcePath, 1, 1, 1);
		setLayerData(layer3, bundleName, resourcePath, 1, 0, 1);
	}

	private void setLayerData(UISprite target, string bundleName, string resourcePath, int stageType, int spriteType, int backgroundTime)
	{
		target.atlas = Resources.Load(string.Format(resourcePath, stageType, spriteType, backgroundTime), typeof(UIAtlas)) as UIAtlas;

		// If Resources.Load finds no atlas, target.atlas is left null and the bundle is not
		// touched. The material is only loaded once per atlas, because later calls see it already
		// set.
		if (target.atlas != null && target.atlas.spriteMaterial == null)
		{
			target.atlas.spriteMaterial = ResourceManager.Get.LoadFromBundle<Material>(bundleName, target.atlas.gameObject.name, false);
		}
	}
}
