// Stand-in for the UniRate rating-prompt plug-in: counts uses (one per launch) in PlayerPrefs and answers
// ShouldPromptForRating from its own thresholds (uses, days since first use, remind period, rated);
// OpenRatePage records the rating and opens the app's store page (printed by Application.OpenURL).
using System;
using UnityEngine;

public class UniRate : MonoBehaviour
{
	private const string UsesCountKey = "UniRateUseCount";
	private const string FirstUsedKey = "UniRateFirstUsed";
	private const string LastRemindedKey = "UniRateLastReminded";
	private const string RatedKey = "UniRateRated";

	public int usesUntilPrompt = 10;
	public float daysUntilPrompt = 3;
	public float remindPeriod = 1;
	public string marketPackageName = "";

	private static UniRate _instance;

	public static UniRate Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<UniRate>();
				if (_instance == null)
				{
					var go = new GameObject("UniRateManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<UniRate>();
				}
			}
			return _instance;
		}
	}

	public DateTime lastReminded
	{
		get { return ReadDate(LastRemindedKey); }
		set { PlayerPrefs.SetString(LastRemindedKey, value.Ticks.ToString()); }
	}

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		if (!PlayerPrefs.HasKey(FirstUsedKey))
		{
			PlayerPrefs.SetString(FirstUsedKey, DateTime.Now.Ticks.ToString());
		}
		PlayerPrefs.SetInt(UsesCountKey, PlayerPrefs.GetInt(UsesCountKey, 0) + 1);
	}

	public bool ShouldPromptForRating()
	{
		if (PlayerPrefs.GetInt(RatedKey, 0) == 1)
		{
			return false;
		}
		if ((DateTime.Now - ReadDate(FirstUsedKey)).TotalDays < daysUntilPrompt)
		{
			return false;
		}
		if (PlayerPrefs.GetInt(UsesCountKey, 0) < usesUntilPrompt)
		{
			return false;
		}
		return (DateTime.Now - lastReminded).TotalDays >= remindPeriod;
	}

	public void OpenRatePage()
	{
		PlayerPrefs.SetInt(RatedKey, 1);
		// Like the plug-in, an unset package name means the app's own.
		Application.OpenURL("market://details?id=" + (string.IsNullOrEmpty(marketPackageName) ? Application.bundleIdentifier : marketPackageName));
	}

	private static DateTime ReadDate(string key)
	{
		long ticks;
		return long.TryParse(PlayerPrefs.GetString(key, ""), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
	}
}
