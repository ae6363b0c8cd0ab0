// Stand-in for Google Play Games (PlayGamesPlatform, its local user, PlayGamesClientConfiguration): one local player, scores kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        /// <summary>
        /// This stub always gives a fixed name, unlike Play Games, which gives the signed-in
        /// player's own display name.
        /// </summary>
        public string userName { get { return "Player"; } }
        public bool authenticated { get; private set; }

        // Sign-in always succeeds; the answer comes after this frame's scripts.
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            PlayGamesPlatform.Log("signed in as " + userName);
            if (callback != null) NextFrame.Run(() => callback(true));
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                return instance;
            }
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly ISavedGameClient savedGame;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            savedGame = configuration.SavedGamesEnabled ? new SavedGameClient(user) : null;
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        // Makes this platform the one behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        // Null unless the configuration enabled saved games.
        public ISavedGameClient SavedGame { get { return savedGame; } }

        internal static void Log(string message)
        {
            if (DebugLogEnabled) Debug.Log("PlayGames: " + message);
        }

        static string BoardsFile
        {
            get { return Path.Combine(Application.persistentDataPath, "playgames_leaderboards.json"); }
        }

        // Every reported score, by leaderboard id.
        static Dictionary<string, List<long>> LoadBoards()
        {
            if (!File.Exists(BoardsFile)) return new Dictionary<string, List<long>>();
            return JsonConvert.DeserializeObject<Dictionary<string, List<long>>>(File.ReadAllText(BoardsFile));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                Dictionary<string, List<long>> boards = LoadBoards();
                if (!boards.ContainsKey(board)) boards[board] = new List<long>();
                boards[board].Add(score);
                File.WriteAllText(BoardsFile, JsonConvert.SerializeObject(boards));
            }
            Log("report score " + score + " to " + board + (ok ? "" : ": not signed in"));
            if (callback != null) NextFrame.Run(() => callback(ok));
        }

        // Prints the board: one line per score, best first.
        public void ShowLeaderboardUI(string leaderboardId)
        {
            // This stub only logs the scores, while Play Games opens its leaderboard screen over
            // the game.
            List<long> scores;
            LoadBoards().TryGetValue(leaderboardId, out scores);
            scores = (scores ?? new List<long>()).OrderByDescending(s => s).ToList();
            Debug.Log("Leaderboard " + leaderboardId + ": " + scores.Count + " scores");
            for (int i = 0; i < scores.Count; i++)
            {
                Debug.Log((i + 1) + ". " + user.userName + " " + scores[i]);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This stub defines only ReadCacheOrNetwork; Play Games also has ReadNetworkOnly.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public struct PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled;

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = savedGames };
            }
        }
    }
}
