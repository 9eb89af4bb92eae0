// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): no sign-in
// service. Sign-in succeeds unless the device is offline (Engine.Offline); reported scores are kept
// as the best per leaderboard id for as long as the program runs; the board is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public static Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
        public static void Activate() => Social.Active = Instance;

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !Engine.Offline;
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && !Engine.Offline)
                bestScores[board] = Math.Max(score, bestScores.TryGetValue(board, out long best) ? best : 0);
            callback(authenticated && !Engine.Offline);
        }

        public void ShowLeaderboardUI() => Engine.Log("leaderboard: " +
            string.Join(", ", bestScores.Select(s => s.Key + " best " + s.Value)));
    }
}
