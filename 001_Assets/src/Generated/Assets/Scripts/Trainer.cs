/*
 * Finds which of three daily training windows the network service's current time falls in, and
 * counts down to the end of that window. InitTrainer must run first, because it takes the first
 * schedule row from MasterManager. The schedule values are seconds since the Unix epoch, turned
 * into local times and compared by time of day only. SetTimer is a coroutine that feeds a
 * formatted countdown to a callback.
 */
using UnityEngine;
using System;
using System.Collections;

public class Trainer : MonoBehaviour {
	private const float WaitTime = 0.2f;
	public TrainingSchedule trainingSchedule;

	public enum TrainingTime {
		Morning = 1,
		Noon = 2,
		Night = 3,
		None = -1
	};

	/// <summary>
	/// Created with UTC kind so ToLocalTime shifts each schedule value into the device's time zone.
	/// </summary>
	private DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

	public int DifficultyCount = 3;
	public string[] DifficultyStr = {"低", "中", "高" };	// Level.

	public void InitTrainer() {
		TrainingSchedule[] trainingScheduleData = MonoSingleton<MasterManager>.instance.TrainingScheduleData;
		trainingSchedule = trainingScheduleData [0];
	}

	/// <summary>
	/// Cases match the TrainingTime values; any other input, None included, falls back to the
	/// morning end.
	/// </summary>
	DateTime getTrainingEndTime(int time) {
		switch (time) {
		//morning
		case 1:
			return this.unixEpoch.AddSeconds (this.trainingSchedule.morningEnd).ToLocalTime ();
		//noon
		case 2:
			return this.unixEpoch.AddSeconds (this.trainingSchedule.noonEnd).ToLocalTime ();
		//night
		case 3:
			return this.unixEpoch.AddSeconds (this.trainingSchedule.nightEnd).ToLocalTime ();

		default:
			return this.unixEpoch.AddSeconds(this.trainingSchedule.morningEnd).ToLocalTime();
		}
	}

	/// <summary>
	/// CompareTo returning 1 and -1 means strictly after the start and strictly before the end, so
	/// a time exactly on a boundary matches no window; windows are tried morning, noon, night and
	/// the first hit wins.
	/// </summary>
	public int GetNowTrainingTime() {
		TimeSpan currtime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow().TimeOfDay;

		//morning init
		if (currtime.CompareTo(unixEpoch.AddSeconds (this.trainingSchedule.morningStart).ToLocalTime ().TimeOfDay) == 1) {
			if (currtime.CompareTo (unixEpoch.AddSeconds (this.trainingSchedule.morningEnd).ToLocalTime ().TimeOfDay) == -1) {
				return 1;
			}
		}

		//noon init
		if (currtime.CompareTo(unixEpoch.AddSeconds (this.trainingSchedule.noonStart).ToLocalTime ().TimeOfDay) == 1) {
			if (currtime.CompareTo (unixEpoch.AddSeconds (this.trainingSchedule.noonEnd).ToLocalTime ().TimeOfDay) == -1) {
				return 2;
			}
		}

		//night init
		if (currtime.CompareTo(unixEpoch.AddSeconds (this.trainingSchedule.nightStart).ToLocalTime ().TimeOfDay) == 1) {
			if (currtime.CompareTo (unixEpoch.AddSeconds (this.trainingSchedule.nightEnd).ToLocalTime ().TimeOfDay) == -1) {
				return 3;
			}
		}

		return (int)TrainingTime.None;
	}

	public IEnumerator SetTimer(Action<string> OnUpdate) {
		DateTime startTime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow();
		DateTime endTime = getTrainingEndTime (GetNowTrainingTime ());
		// Only times of day are subtracted, so the date is ignored: end 12:00:00 and now 10:30:15
		// give 01:29:45.
		TimeSpan remainingTime = endTime.TimeOfDay - startTime.TimeOfDay;
		while (remainingTime.TotalSeconds >= 0) {
			yield return new WaitForSeconds (WaitTime);
			remainingTime = endTime.TimeOfDay -  MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow().TimeOfDay;
			// Reports after each 0.2 second wait; the loop ends once the recomputed remaining time
			// drops below zero.
			OnUpdate.Invoke (string.Format ("{0:D2}:{1:D2}:{2:D2}", (int)remainingTime.TotalHours, remainingTime.Minutes, remainingTime.Seconds));
		}
	}

	public void OnClickRuleButton() {
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.TrainingRule, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "EVENT_HELP1", true);
	}

	public void OnClickClose() {
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
