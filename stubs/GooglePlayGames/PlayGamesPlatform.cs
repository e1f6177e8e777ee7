// Stand-in for the Google Play Games plugin (outside code): the platform, its configuration and the player; sign-in signs in this machine's local player.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesClientConfiguration configuration;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
            RealTime = new RealTimeClient(new Participant("p_1", user.userName));
        }

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build()));

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform(configuration);

        /// <summary>Makes Play Games the platform that UnityEngine.Social answers through.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public RealTimeClient RealTime { get; }
        public ILocalUser localUser => user;

        /// <summary>The service's screen shown last ("achievements" or "leaderboards").</summary>
        public string ShownUI { get; private set; }

        public void ShowAchievementsUI() => Show("achievements");
        public void ShowLeaderboardUI() => Show("leaderboards");

        void Show(string screen)
        {
            if (!user.authenticated)
            {
                Debug.LogError("PlayGamesPlatform: " + screen + " UI needs a signed-in player");
                return;
            }
            ShownUI = screen;
            Debug.Log("PlayGamesPlatform: shows the " + screen + " UI");
        }

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("PlayGamesPlatform: signed out");
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        static int sessions;

        /// <summary>
        /// The id and name come from this machine's user account, not from a Play Games account as
        /// in the plugin.
        /// </summary>
        public string id => authenticated ? "local:" + userName : "";
        public string userName => Environment.UserName;
        public bool authenticated { get; internal set; }

        /// <summary>Signs this machine's player in; each sign-in starts a session.</summary>
        public void Authenticate(Action<bool> callback)
        {
            // Sign-in succeeds at once, with no prompt, and calls back before returning, unlike
            // the plugin, which signs in through the Play Games service, answers later and can
            // fail.
            authenticated = true;
            sessions++;
            Debug.Log("PlayGamesPlatform: signed in " + id);
            callback(true);
        }

        /// <summary>What the service knows of the player: sessions so far, no purchases; the rest unset (-1).</summary>
        public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
        {
            if (!authenticated)
            {
                callback(CommonStatusCodes.SignInRequired, new PlayerStats());
                return;
            }
            // These stats are built from the local session count, not fetched from the service, so
            // the callback runs before GetStats returns.
            callback(CommonStatusCodes.Success, new PlayerStats
            {
                Valid = true, NumberOfSessions = sessions, NumberOfPurchases = 0, DaysSinceLastPlayed = 0,
                AvgSessonLength = -1, ChurnProbability = -1, SessPercentile = -1, SpendPercentile = -1,
            });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
        }
    }

    public enum CommonStatusCodes
    {
        Success = 0,
        SignInRequired = 4,
    }

    public class PlayerStats
    {
        public bool Valid { get; internal set; }
        public int NumberOfPurchases { get; internal set; }
        public float AvgSessonLength { get; internal set; }
        public int DaysSinceLastPlayed { get; internal set; }
        public int NumberOfSessions { get; internal set; }
        public float SessPercentile { get; internal set; }
        public float SpendPercentile { get; internal set; }
        public float ChurnProbability { get; internal set; }
    }
}
