// Stand-in for the Play Games service (achievements and leaderboards), which cannot be had here: it keeps
// the achievements unlocked and the best score reported per board in memory, and prints what it receives.
using System;
using System.Collections.Generic;

public class GooglePlayGamesManager {
	public static GooglePlayGamesManager gpg = new GooglePlayGamesManager();
	public HashSet<string> unlocked = new HashSet<string>();
	public Dictionary<string, int> best = new Dictionary<string, int>();

	// A progress of 100 (per cent) unlocks the achievement.
	public void unlockAchievement(string id, int progress) {
		if (progress >= 100 && unlocked.Add(id)) Console.WriteLine("Play Games: achievement " + id + " unlocked");
	}

	public void ReportScore(string board, int score) {
		Console.WriteLine("Play Games: score " + score + " reported to " + board);
		if (score > best.GetValueOrDefault(board, int.MinValue)) best[board] = score;
	}
}
