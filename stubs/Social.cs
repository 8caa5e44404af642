// Stand-in for the sign-in/leaderboard service: keeps the best score per board in memory and prints it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static Dictionary<string, long> best = new Dictionary<string, long>();

        /// <summary>
        /// Here the callback always gets true, with no sign-in; Unity's passes whether the active
        /// social platform accepted the score.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long old;
            if (!best.TryGetValue(board, out old) || score > old)
            {
                best[board] = score;
            }
            Console.WriteLine("[leaderboard] report " + score + " to " + board);
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ShowLeaderboardUI()
        {
            if (best.Count == 0)
            {
                Console.WriteLine("[leaderboard] empty");
                return;
            }
            foreach (KeyValuePair<string, long> pair in best)
            {
                Console.WriteLine("[leaderboard] " + pair.Key + ": " + pair.Value);
            }
        }
    }
}
