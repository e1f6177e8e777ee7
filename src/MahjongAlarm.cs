/// <summary>
/// Schedules one local reminder about a day ahead, but only when the saved notification setting is
/// on. Register reads the last fire date from PlayerPrefs and schedules only when none is stored or
/// more than one day has passed since it; an unparsable stored value blocks scheduling. The alarm
/// fires tomorrow at hour 18, keeping the current minute, with a random message from the fixed
/// list. Only the fire day is stored, with time 00:00:00, so the next Register counts from
/// midnight. Unregister cancels the alarm by the same name and clears the stored date, letting the
/// next Register schedule again.
/// </summary>
public class MahjongAlarm
{
	private static string[] notifications =
		new string[] {
			"Stressful day? Relax with Mahjong. Play now!",
			"How many boards are you going to clear today? Come and play!",
			"Time to exercise the mind. Let’s play Mahjong!",
			"I miss you. Come and play!",
			"The next level is waiting. Come and play!",
			"Boring? Mahjong is a good time killer. Play now!",
			"It's time to play Mahjong! Come and play!",
			"New daily challenge is ready. Come and play!"
		};

	public static void Register()
	{
		if (DataContainer<Data.Root>.Data.gameData.record.setting.isNotificationOn == false)
		{
			return;
		}

		string fireDateStr = UnityEngine.PlayerPrefs.GetString("ALARM_FIRE_DATE", string.Empty);

		bool canSet = false;

		if (fireDateStr == string.Empty)
		{
			canSet = true;
		}
		else
		{
			System.DateTime fireDate;
			if (System.DateTime.TryParse(fireDateStr, out fireDate))
			{
				canSet = (System.DateTime.Now - fireDate).TotalDays > 1;
			}
		}

		if (canSet)
		{
			string title = "MAHJONG SOLITAIRE CLASSIC";
			string notification = notifications[UnityEngine.Random.Range(0, notifications.Length)];

			System.DateTime fireDate = System.DateTime.Now.AddDays(1);
			System.DateTime calcFireDate = new System.DateTime(fireDate.Year, fireDate.Month, fireDate.Day, 18, fireDate.Minute, 0);

			UnityEngine.Debug.Log("Notification Time : " + calcFireDate);

			UnityEngine.PlayerPrefs.SetString("ALARM_FIRE_DATE", calcFireDate.ToString("yyyy/MM/dd 00:00:00"));
			PriveLio.Alarm.Register("MahjongAlarm", title, notification, calcFireDate, false);
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public static void Unregister()
	{
		PriveLio.Alarm.Unregister("MahjongAlarm");
		UnityEngine.PlayerPrefs.SetString("ALARM_FIRE_DATE", string.Empty);
		UnityEngine.PlayerPrefs.Save();
	}
}
