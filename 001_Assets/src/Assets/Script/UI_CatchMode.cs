using UnityEngine;

// The boss catch that BattleMgr opens after a story boss is beaten (MenuPrefab/UI_CatchMode): the player taps the boss
// to fill the catch gauge before the time runs out. Not caught: BattleMgr.catchModeFail. Then the battle goes on to
// the end of the wave (phase 13). In the tutorial, its talks lead it: the first (PHASE_65) ends in StartReadyMode1,
// which starts the catch without a time limit; the boss caught, the second (66) and the last (67), whose end
// (SetBossGain_Part2) closes it; the battle's end then sends the tutorial's step and the tutorial shows the win.
public class UI_CatchMode : MonoBehaviour
{
	public const int MODE_WAIT = 0;
	public const int MODE_CATCHING = 1;
	public const int MODE_CAUGHT = 2;
	public const int MODE_FAILED = 3;

	public float catchTime = 5f;
	public int catchTapCount = 10;
	public UISprite gaugeSpr;
	public GameObject readyObj;
	public GameObject gainObj;

	public int readyMode = MODE_WAIT;

	private int taps;
	private float timeLeft;

	private bool InTutorial
	{
		get { return MonoSingleton<SysDataMgr>.instance.CheckTutorial(); }
	}

	private void Start()
	{
		if (gainObj != null)
			gainObj.SetActive(false);
		if (!InTutorial)
			StartReadyMode1();
		else
			MonoSingleton<TutorialMgr>.instance.ReStartTalkMode();
	}

	public void StartReadyMode1()
	{
		readyMode = MODE_CATCHING;
		taps = 0;
		timeLeft = catchTime;
		if (readyObj != null)
			readyObj.SetActive(true);
		SetGauge();
	}

	// A tap on the boss.
	public void OnClickCatch()
	{
		if (readyMode != MODE_CATCHING)
			return;
		taps++;
		SetGauge();
		if (taps >= catchTapCount)
			SetBossGain_Part1();
	}

	private void Update()
	{
		// the tutorial: the caught boss's first talk over, its last (whose end closes the catch)
		TutorialMgr tutorial = InTutorial ? MonoSingleton<TutorialMgr>.instance : null;
		if (tutorial != null && readyMode == MODE_CAUGHT && tutorial.phaseNum == T_PHASE_NUM.PHASE_66 && !tutorial.sceneTalkObj.activeSelf)
		{
			tutorial.phaseNum = T_PHASE_NUM.PHASE_67;
			tutorial.ReStartTalkMode();
		}
		if (readyMode != MODE_CATCHING || InTutorial)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f)
		{
			readyMode = MODE_FAILED;
			Finish(false);
		}
	}

	private void SetGauge()
	{
		if (gaugeSpr != null)
			gaugeSpr.fillAmount = Mathf.Clamp01((float)taps / catchTapCount);
	}

	// The boss is caught: the gain is shown; outside the tutorial the catch closes a moment later.
	private void SetBossGain_Part1()
	{
		readyMode = MODE_CAUGHT;
		if (readyObj != null)
			readyObj.SetActive(false);
		if (gainObj != null)
			gainObj.SetActive(true);
		if (!InTutorial)
			Invoke("SetBossGain_Part2", 1.5f);
		else
		{
			MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_66;
			MonoSingleton<TutorialMgr>.instance.ReStartTalkMode();
		}
	}

	// The end of the gain: the catch closes.
	public void SetBossGain_Part2()
	{
		if (readyMode != MODE_CAUGHT)
			SetBossGain_Part1();
		CancelInvoke("SetBossGain_Part2");
		Finish(true);
	}

	private void Finish(bool caught)
	{
		BattleMgr battle = MonoSingleton<BattleMgr>.instance;
		battle.catchModeFail = !caught;
		if (battle.skillUI_Obj != null)
			battle.skillUI_Obj.enabled = true;
		battle.eBattlePhase = 13;
		Destroy(gameObject);
	}
}
