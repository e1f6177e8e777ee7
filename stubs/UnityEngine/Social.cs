// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms (engine, not rebuilt): calls go to the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform that answers; a game service sets itself here when activated.</summary>
        public static ISocialPlatform Active { get; set; }

        /// <summary>
        /// This throws when no platform has been set, because Active starts as null here. Unity
        /// supplies a default platform instead.
        /// </summary>
        public static ILocalUser localUser => Active.localUser;

        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();

        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class AchievementDescription
    {
        public AchievementDescription(string id, string title, Texture2D image, string achievedDescription,
            string unachievedDescription, bool hidden, int points)
        {
            this.id = id;
            this.title = title;
            this.image = image;
            this.achievedDescription = achievedDescription;
            this.unachievedDescription = unachievedDescription;
            this.hidden = hidden;
            this.points = points;
        }

        public string id { get; set; }
        public string title { get; }
        public Texture2D image { get; }
        public string achievedDescription { get; }
        public string unachievedDescription { get; }
        public bool hidden { get; }
        public int points { get; }
    }

    public class Leaderboard
    {
        public string id { get; set; }
        public string title { get; private set; }

        public void SetTitle(string title) => this.title = title;
    }
}
