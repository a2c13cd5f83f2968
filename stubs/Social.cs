// Stand-in for the sign-in and achievement service (UnityEngine.Social, UnityEngine.SocialPlatforms and
// the GooglePlayGames platform): a plain replacement so the game's scripts run; not the vendor's code.
using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The local user starts signed out and Authenticate succeeds. While signed in, progress reports are
    /// recorded and LoadAchievements returns the platform's configured achievements with their progress;
    /// signed out, reports answer false and the list is empty.
    /// </summary>
    public static class Social
    {
        public sealed class LocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }

            public bool completed
            {
                get { return percentCompleted >= 100.0; }
            }
        }

        private static LocalUser _localUser = new LocalUser();

        internal static void ResetStandIn()
        {
            _localUser = new LocalUser();
        }

        public static LocalUser localUser
        {
            get { return _localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = _localUser.authenticated;
            if (success)
            {
                PlayGamesPlatform.Instance.RecordProgress(achievementID, progress);
                Engine.Print("Achievement progress: " + achievementID + " " + progress + "%");
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> achievements = new List<IAchievement>();
            if (_localUser.authenticated)
            {
                PlayGamesPlatform platform = PlayGamesPlatform.Instance;
                foreach (string id in platform.AchievementIds())
                {
                    Achievement achievement = new Achievement();
                    achievement.id = id;
                    achievement.percentCompleted = platform.PercentCompleted(id);
                    achievements.Add(achievement);
                }
            }
            if (callback != null)
            {
                callback(achievements.ToArray());
            }
        }

        public static void ShowAchievementsUI()
        {
            Engine.Print("Achievements UI shown");
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>
    /// The platform's configured achievements (AddAchievement, as a console configuration holds them),
    /// the steps incremented per id and the progress reported per id.
    /// </summary>
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance = new PlayGamesPlatform();

        private readonly List<string> _ids = new List<string>();
        private readonly Dictionary<string, int> _totalSteps = new Dictionary<string, int>();
        private readonly Dictionary<string, double> _reported = new Dictionary<string, double>();

        /// <summary>Steps incremented so far, per achievement id.</summary>
        public readonly Dictionary<string, int> steps = new Dictionary<string, int>();

        public static PlayGamesPlatform Instance
        {
            get { return _instance; }
        }

        internal static void ResetStandIn()
        {
            _instance = new PlayGamesPlatform();
        }

        /// <summary>Configures an achievement; totalSteps 0 for one that is only unlocked.</summary>
        public void AddAchievement(string id, int totalSteps)
        {
            if (!_totalSteps.ContainsKey(id))
            {
                _ids.Add(id);
            }
            _totalSteps[id] = totalSteps;
        }

        /// <summary>Adds the steps (capped at the total) and answers success while signed in.</summary>
        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            bool success = UnityEngine.Social.localUser.authenticated && steps > 0;
            if (success)
            {
                int current;
                this.steps.TryGetValue(id, out current);
                current += steps;
                int total;
                if (_totalSteps.TryGetValue(id, out total) && total > 0 && current > total)
                {
                    current = total;
                }
                this.steps[id] = current;
                UnityEngine.Engine.Print("Achievement steps: " + id + " +" + steps);
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        internal void RecordProgress(string id, double progress)
        {
            double previous;
            if (!_reported.TryGetValue(id, out previous) || progress > previous)
            {
                _reported[id] = progress;
            }
        }

        internal IEnumerable<string> AchievementIds()
        {
            return _ids.ToArray();
        }

        internal double PercentCompleted(string id)
        {
            double percent;
            _reported.TryGetValue(id, out percent);
            int total;
            int done;
            if (_totalSteps.TryGetValue(id, out total) && total > 0 && steps.TryGetValue(id, out done))
            {
                percent = Math.Max(percent, done * 100.0 / total);
            }
            return Math.Min(100.0, percent);
        }
    }
}
