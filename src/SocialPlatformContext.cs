/*
 * Registers itself as Context.SocialPlatformBase on Awake and activates the chosen platform. Only
 * the GooglePlayGames choice does real setup. The achievement and leaderboard arrays set in the
 * Inspector are turned lazily into Unity SocialPlatforms objects, cached, and mapped between their
 * own ids and Google keys. AutoSocialAuth in PlayerPrefs remembers the last sign-in result, so the
 * next launch can sign in silently. After a successful Authenticate call, player stats are sent on
 * the next frame.
 */
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;
using System.Collections.Generic;

using Debugger = PriveLio.Diagnostics.Debugger;
using GooglePlayGames;

public class SocialPlatformContext : MonoBehaviour {
	#region platformIDs
	public enum PlatformID {
		PlayerPrefs = 0,
		AppleGameCenter,
		Facebook,
		AmazonGameCircle,
		GooglePlayGames
	}

	public PlatformID platform = PlatformID.PlayerPrefs;
	/// <summary>
	/// Stored as 0 or 1 under its key, with a default of 0, so a first launch does not auto sign
	/// in. It is overwritten by every authentication result and cleared by UnAuthenticate.
	/// </summary>
	public static bool AutoSocialAuth { 
		get {
			return PlayerPrefs.GetInt("AutoSocialAuth", 0) == 1 ? true : false;
		} 
		set {
			PlayerPrefs.SetInt("AutoSocialAuth", value ? 1 : 0);
		} 
	}
	#endregion
	/// <summary>
	/// Read in Activate to turn on saved games in the Google Play Games configuration builder.
	/// </summary>
	public bool GpgsEnableSavedGames;
	public bool GpgsRequireGooglePlus;

	#region leaderboard, achievement & basic functions
	public bool Authenticated => Social.localUser.authenticated;

	[System.Serializable]
	public class SeAchievementDescription {
		public string id;
		public string title;
		public string unAchievedDesc;	// not achieved
		public string achievedDesc;		// achived
		public bool hidden = false;
		public int points = 0;
		public Texture2D icon;
		public string googleKey = null;

		/// <summary>
		/// Passes achievedDesc before unAchievedDesc to the constructor; googleKey is used only by
		/// the key lookups below.
		/// </summary>
		public UnityEngine.SocialPlatforms.Impl.AchievementDescription Create() {
			return new UnityEngine.SocialPlatforms.Impl.AchievementDescription(id, title, icon, achievedDesc, unAchievedDesc, hidden, points);
		}
	}
	public SeAchievementDescription[]	achievements;

	[System.Serializable]
	public class SeLeaderboard {
		public string id;
		public Texture2D icon;
		public string title;
		public string scoreSuffix_single;
		public string scoreSuffix_plural;
		public string googleKey = null;

		/// <summary>
		/// Only id and title are carried over; the icon and score suffixes are not copied into the
		/// board.
		/// </summary>
		public UnityEngine.SocialPlatforms.Impl.Leaderboard Create() {
			var board = new UnityEngine.SocialPlatforms.Impl.Leaderboard {
				id = id,
			};
			board.SetTitle(title);
			return board;
		}
	}
	public SeLeaderboard[]				leaderboards;

	/// <summary>
	/// Null until the matching Get method builds them; after that they are reused, so later edits
	/// to the arrays are not reflected.
	/// </summary>
	List<UnityEngine.SocialPlatforms.Impl.Leaderboard>				_leaderboards;
	List<UnityEngine.SocialPlatforms.Impl.AchievementDescription>	_achievements;
	public void OnAppVersionChanged(string[] parms) {	}

	private void Awake() {
		Debugger.Log("SocialPlatformContext.Awake");
		// Registration happens before Activate, so the context is set even if activation asserts.
		Context.SocialPlatformBase = this;
		Activate();
	}

	void Activate() {
		switch(platform) {
			#region activate GPGS/GameCenter
			case PlatformID.AppleGameCenter:
				break;

			case PlatformID.GooglePlayGames:
				var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder();
				if (GpgsEnableSavedGames)
					config.EnableSavedGames();
				PlayGamesPlatform.InitializeInstance(config.Build());
				PlayGamesPlatform.Activate();
				break;

			default:
				// PlayerPrefs, Facebook and AmazonGameCircle all fall here, including the field's
				// default value of PlayerPrefs.
				Debugger.Assert(false, "SocialPlatformContext.Activate call for " + platform.ToString());
				break;
			#endregion
		}
		Debugger.Assert(Social.Active != null, "SocialPlatformContext.Activate : Social.Active is null");
		if(AutoSocialAuth) {
			Social.localUser.Authenticate(success => {
				Debugger.Log("SocialPlatformContext.Authenticate on Activate : " + success);
				AutoSocialAuth = success;
			});
		}
	}
	public List<UnityEngine.SocialPlatforms.Impl.AchievementDescription>	GetAchievementDescription() {
		if(_achievements == null) {
			_achievements = new List<UnityEngine.SocialPlatforms.Impl.AchievementDescription>();
			for (int i = 0; i < achievements.Length; ++i) {
				_achievements.Add(achievements[i].Create());
			}
		}
		return _achievements;
	}
	/// <summary>
	/// Builds the cache if needed, then returns the first description whose id matches, or null.
	/// </summary>
	public UnityEngine.SocialPlatforms.Impl.AchievementDescription 		GetAchievementDescription(string id) {
		GetAchievementDescription();
		foreach(var achvInfo in _achievements) {
			if(achvInfo.id == id) return achvInfo;
		}
		return null;
	}
	public List<UnityEngine.SocialPlatforms.Impl.Leaderboard>				GetLeaderboards() {
		if(_leaderboards == null) {
			_leaderboards = new List<UnityEngine.SocialPlatforms.Impl.Leaderboard>();
			for (int i = 0; i < leaderboards.Length; ++i) {
				_leaderboards.Add(leaderboards[i].Create());
			}
		}
		return _leaderboards;
	}
	public UnityEngine.SocialPlatforms.Impl.Leaderboard	GetBoardByID(string lbid) {
		// GetBoardByID, GetBoardIndexByID and GetBoardByIndex read _leaderboards directly, so
		// GetLeaderboards must have run first or they throw on a null list.
		for(int i = 0; i < _leaderboards.Count; ++i) {
			if(_leaderboards[i].id == lbid) {
				return _leaderboards[i];
			}
		}
		return null;
	}
	public int GetBoardIndexByID(string lbid) {
		for (int i = 0; i < _leaderboards.Count; ++i) {
			if (_leaderboards[i].id == lbid) {
				return i;
			}
		}
		// An unknown id gives 0, which is the same result as a match on the first board.
		return 0;
	}
	public UnityEngine.SocialPlatforms.Impl.Leaderboard	GetBoardByIndex(int index) {
		if(index < 0 || index >= _leaderboards.Count) {
			return null;
		}
		return _leaderboards[index];
	}

	public string	GetSocialKey(string key) {
		return ToGooglePlayGamesKey(key);
    }
	/// <summary>
	/// Achievements are searched before leaderboards, so an id used by both resolves to the
	/// achievement's key. The result is null when nothing matches.
	/// </summary>
	public string		ToGooglePlayGamesKey(string ID) {
		for (int i = 0; i < achievements.Length; ++i) {
			if (achievements[i].id == ID)
				return achievements[i].googleKey;
		}
		for (int i = 0; i < leaderboards.Length; ++i) {
			if (leaderboards[i].id == ID)
				return leaderboards[i].googleKey;
		}
		return null;
	}
	/// <summary>
	/// Reverse lookup of the method above; since googleKey defaults to null, passing null returns
	/// the first entry that has no key.
	/// </summary>
	public string		ToGooglePlayGamesID(string key) {
		for(int i=0; i<achievements.Length; ++i) {
			if(achievements[i].googleKey == key)
				return achievements[i].id;
		}
		for(int i=0; i<leaderboards.Length; ++i) {
			if(leaderboards[i].googleKey == key)
				return leaderboards[i].id;
		}
		return null;
	}

	public void	Authenticate(System.Action<bool> callback) {
		Platform.SetRecoverPoint("social");
		Social.localUser.Authenticate((bool success) =>
		{
			Debugger.Log("SocialPlatformContext.Authenticate : " + success);
			AutoSocialAuth = success;
			// The caller hears the result first; the stats request is deferred to the next frame
			// and only made on success.
			Platform.SafeCallback(callback, success);
			if(success) {
				TaskManager.DoNextFrame(() => {
					SendPlayerStatData();
				});
			}
		});
	}
	public void	UnAuthenticate() {
		// Cleared before signing out, so the next launch does not sign in silently.
		AutoSocialAuth = false;
		PlayGamesPlatform.Instance.SignOut();
	}
	public void ShowAchievementsUI() {
		Platform.SetRecoverPoint("social");
		Social.ShowAchievementsUI();
	}
	public void ShowLeaderboardUI() {
		Platform.SetRecoverPoint("social");
		Social.ShowLeaderboardUI();
	}

	void		SendPlayerStatData() {
		Debugger.Assert(Social.localUser.authenticated, "SocialPlatformContext.SendPlayerStatData : GooglePlayService Not Authenticated");
		((PlayGamesLocalUser)Social.localUser).GetStats((rc, stats) => {
			// A positive response code or invalid stats ends the call after logging, without
			// sending anything.
			if (rc > 0 || stats.Valid == false) {
				Debug.Log("SocialPlatformContext.SendPlayerStatData : Fail");
				return;
			}
			// Joins seven stats with "|" in a fixed order, for example
			// "avg|churn|days|purchases|sessions|sessPct|spendPct".
			string value = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}",
				stats.AvgSessonLength, stats.ChurnProbability, stats.DaysSinceLastPlayed,
				stats.NumberOfPurchases, stats.NumberOfSessions, stats.SessPercentile, stats.SpendPercentile);
			DWATTHelper.logEvent("PLAYER_STAT", Social.localUser.id, value);
			Debug.Log("SocialPlatformContext.SendPlayerStatData : " + value);
		});
	}
	#endregion
}
