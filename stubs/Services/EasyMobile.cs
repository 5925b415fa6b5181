// Stand-in for the Easy Mobile asset (namespace EasyMobile): runtime, game services
// (sign-in, achievements, leaderboards, saved games) and the advertising consent calls.
// Nothing is sent anywhere; each report is kept in a list a test can read and printed once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace EasyMobile
{
    public static class RuntimeManager
    {
        private static bool initialized;

        public static void Init()
        {
            if (initialized) return;
            initialized = true;
            Debug.Log("EasyMobile: runtime initialised");
        }

        public static bool IsInitialized() => initialized;

        public static void Reset() => initialized = false;
    }

    public static class GameServices
    {
        private static bool signedIn;
        private static bool failureReported;

        /// <summary>Every achievement ID passed to UnlockAchievement, in call order.</summary>
        public static readonly List<string> UnlockedAchievements = new List<string>();

        /// <summary>The latest percentage reported for each achievement ID.</summary>
        public static readonly Dictionary<string, double> AchievementProgress = new Dictionary<string, double>();

        /// <summary>Every score passed to ReportScore, in call order.</summary>
        public static readonly List<(string Leaderboard, long Score)> ReportedScores = new List<(string, long)>();

        public static readonly SavedGamesClient SavedGames = new SavedGamesClient();

        /// <summary>Signs in, which only succeeds while the network is reachable.</summary>
        public static void Init()
        {
            if (IsInitialized()) return;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Callers retry every few seconds, so a failure streak is printed once.
                if (!failureReported) Debug.Log("GameServices: sign-in failed (no network)");
                failureReported = true;
                return;
            }
            signedIn = true;
            failureReported = false;
            Debug.Log("GameServices: signed in");
        }

        /// <summary>The service answers only while signed in and the network is reachable.</summary>
        public static bool IsInitialized() => signedIn && Application.internetReachability != NetworkReachability.NotReachable;

        public static void UnlockAchievement(string id, Action<bool> callback = null)
        {
            UnlockedAchievements.Add(id);
            Debug.Log("GameServices: achievement unlocked: " + id);
            callback?.Invoke(true);
        }

        public static void ReportAchievementProgress(string id, double percent, Action<bool> callback = null)
        {
            AchievementProgress[id] = percent;
            Debug.Log("GameServices: achievement progress: " + id + " = "
                      + percent.ToString("0.##", CultureInfo.InvariantCulture) + "%");
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string leaderboard)
        {
            ReportedScores.Add((leaderboard, score));
            Debug.Log("GameServices: score " + score + " reported to " + leaderboard);
        }

        /// <summary>Signs out and forgets everything reported (saved-game files are kept).</summary>
        public static void Reset()
        {
            signedIn = false;
            failureReported = false;
            UnlockedAchievements.Clear();
            AchievementProgress.Clear();
            ReportedScores.Clear();
        }
    }

    /// <summary>A named save, stored as one file under persistentDataPath/SavedGames.</summary>
    public class SavedGame
    {
        internal SavedGame(string name, string filePath)
        {
            Name = name;
            FilePath = filePath;
        }

        internal string Name { get; }
        internal string FilePath { get; }

        public bool IsOpen { get; internal set; }
    }

    /// <summary>The saved-games client; every call completes and calls back at once.</summary>
    public class SavedGamesClient
    {
        internal SavedGamesClient() { }

        public void OpenWithAutomaticConflictResolution(string name, Action<SavedGame, string> callback)
        {
            string folder = Path.Combine(Application.persistentDataPath, "SavedGames");
            Directory.CreateDirectory(folder);
            string fileName = name;
            foreach (char c in Path.GetInvalidFileNameChars()) fileName = fileName.Replace(c, '_');
            string path = Path.Combine(folder, fileName + ".sav");
            if (!File.Exists(path)) File.WriteAllBytes(path, new byte[0]);
            callback?.Invoke(new SavedGame(name, path) { IsOpen = true }, null);
        }

        public void WriteSavedGameData(SavedGame game, byte[] data, Action<SavedGame, string> callback)
        {
            if (game == null || !game.IsOpen)
            {
                callback?.Invoke(game, "The saved game is not open.");
                return;
            }
            File.WriteAllBytes(game.FilePath, data ?? new byte[0]);
            callback?.Invoke(game, null);
        }

        public void ReadSavedGameData(SavedGame game, Action<SavedGame, byte[], string> callback)
        {
            if (game == null || !game.IsOpen)
            {
                callback?.Invoke(game, new byte[0], "The saved game is not open.");
                return;
            }
            byte[] data = File.Exists(game.FilePath) ? File.ReadAllBytes(game.FilePath) : new byte[0];
            callback?.Invoke(game, data, null);
        }

        /// <summary>Removes the file; the game is closed and must be opened again to be used.</summary>
        public void DeleteSavedGame(SavedGame game)
        {
            if (game == null) return;
            if (File.Exists(game.FilePath)) File.Delete(game.FilePath);
            game.IsOpen = false;
        }
    }

    public enum AdNetwork
    {
        UnityAds,
        Chartboost
    }

    public static class Advertising
    {
        /// <summary>Networks granted data-privacy consent, in call order.</summary>
        public static readonly List<AdNetwork> GrantedConsents = new List<AdNetwork>();

        public static readonly HeyzapClientImpl HeyzapClient = new HeyzapClientImpl();

        public static void GrantDataPrivacyConsent(AdNetwork network)
        {
            GrantedConsents.Add(network);
            Debug.Log("Advertising: data privacy consent granted to " + network);
        }

        public static void Reset() => GrantedConsents.Clear();
    }

    public class HeyzapClientImpl
    {
        internal HeyzapClientImpl() { }

        public void Init() => Debug.Log("Advertising: Heyzap client initialised");
    }
}
