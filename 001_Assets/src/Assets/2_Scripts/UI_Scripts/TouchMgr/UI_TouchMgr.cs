/*
 * Spawns a cursor particle effect from the TouchManager pool wherever the left mouse button goes
 * down, except in the scene named 5.GameScene and while fxAnimScenePlaying is set with
 * characInfoSubPageNum 2.
 */
using UnityEngine;

public class UI_TouchMgr : MonoSingleton<UI_TouchMgr>
{
    Vector3 mousePos;

    public Camera sceneCam1;
    public ParticleSystem cursorObj;

    public UI_TouchMgr()
    {

    }

	void Start ()
    {
	}

    private void LateUpdate()
    {
        if (MonoSingleton<SysDataMgr>.instance.loadedLevelName == "5.GameScene")
        {
            return;
        }

        if (MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying)
        {
            if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
            {
                return;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Projects the click through sceneCam1 at depth 1, then flattens z to 0 for the spawn.
            mousePos = sceneCam1.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f));

            PathologicalGames.PoolManager.Pools["TouchManager"].Spawn(cursorObj, new Vector3(mousePos.x, mousePos.y, 0f), cursorObj.transform.rotation);
        }
    }
}
