/*
 * After a win, adds the score to a top-ten table keyed by UTC time and saves it, updates lifetime
 * stats in SecurityPlayerPrefs, and reports the best score and longest streak to the active Social
 * platform. Authentication is tried at most once per flag reset before reporting.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using System;
using System.Linq;

public partial class Game : MonoBehaviour
{
    private void UpdateResult()
    {
        _records.Add(DateTime.UtcNow, _score);
        // Sorts by score and keeps only the ten highest.
        _records = _records
            .OrderByDescending(pair => pair.Value)
            .Take(10)
            .ToDictionary(pair => pair.Key, pair => pair.Value);
        var buffer = string.Empty;
        foreach (var pair in _records)
        {
            // Each entry becomes "score@time|", so the saved string ends with a separator.
            buffer = buffer + pair.Value + "@" + pair.Key + "|";
        }
        
        SecurityPlayerPrefs.SetString("Records", buffer);

        SecurityPlayerPrefs.SetInt("TotalWinCount", SecurityPlayerPrefs.GetInt("TotalWinCount", 0) + 1);

        SecurityPlayerPrefs.SetInt("BestMove", Mathf.Min(SecurityPlayerPrefs.GetInt("BestMove", int.MaxValue), _move));
        // Integer division truncates, e.g. 1,234,567,890 becomes 123. The default long.MaxValue
        // makes the first win always set it.
        if (SecurityPlayerPrefs.GetLong("BestTime", long.MaxValue) > (_tick / 10000000)) {
            SecurityPlayerPrefs.SetLong("BestTime", _tick / 10000000);
        }
        SecurityPlayerPrefs.SetInt("BestScore", Mathf.Max(SecurityPlayerPrefs.GetInt("BestScore", 0), _score));
                
        SecurityPlayerPrefs.SetInt("WinningStreak", SecurityPlayerPrefs.GetInt("WinningStreak", 0) + 1);
        // Reads the streak just incremented on the line above, so this comparison includes the
        // current win.
        SecurityPlayerPrefs.SetInt("LongestWinningStreak", Mathf.Max(SecurityPlayerPrefs.GetInt("LongestWinningStreak", 0), SecurityPlayerPrefs.GetInt("WinningStreak", 0)));
        // Social에 접속 되어 있지 않은 경우
        if (!isAuthenticationChecked && !Social.localUser.authenticated) {
            // The callback can run after ClearHistory and ShowResult below.
            Social.localUser.Authenticate((bool success) => {
                Debug.Log("HandleAuthenticated: " + success);
                isAuthenticationChecked = true;
                UpdateLeaderboard();
            });
        } else {
            UpdateLeaderboard();
        }

        ClearHistory();
        ShowResult();
    }

    private void UpdateLeaderboard() {
        // Reports the stored bests, not this game's values, so a weaker win resubmits the earlier
        // best.
        if(Social.localUser.authenticated) {
            // 자신의 최고점을 리더보드 테이블의 랭킹에 추가
            Social.Active.ReportScore(SecurityPlayerPrefs.GetInt("BestScore", 0), "LEADERBOARD_ID_BEST_SCORE", (bool success) =>
            {
                if (success)
                {
                    Debug.Log("ReportScore: Success");
                }
                else
                {
                    Debug.Log("ReportScore: Fail");
                }
            });
            // 자신의 최장연승을 리더보드 테이블에 걸맞는 랭킹에 추가
            Social.Active.ReportScore(SecurityPlayerPrefs.GetInt("LongestWinningStreak", 0), "LEADERBOARD_ID_LONGEST_STREAK", (bool success) =>
            {
                if (success)
                {
                    Debug.Log("ReportScore: Success");
                }
                else
                {
                    Debug.Log("ReportScore: Fail");
                }
            });
        }
    }
}
