/*
 * Tests drive the game through text commands passed to Program.Run, then check the player_mover
 * singleton's fields, PlayerPrefs and the console lines the game prints with prefixes such as
 * "sound: ", "music: ", "Ads:", "Share:" and "Vibrate:". The constructor resets every piece of
 * shared state before loading the scene, and each test then plays commands and reads the results.
 * Engine.Frame advances the scene without a command, and Reload loads the scene again over the
 * same PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WindGenerator_cartoon;
using rate_dialog_manager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene "main" with the example's own commands, from cleared PlayerPrefs
// and a fresh scene, and reads what the game wrote. The engine's state is static, so they run one at a time.
public class GameTests {

	/// <summary>
	/// Collects everything the game writes to Console; tests search it for the prefixed lines.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Read anew on each use, so after a reload it returns the new scene's instance; the restart
	/// test keeps old references to tell them apart.
	/// </summary>
	static player_mover game { get { return player_mover.PlayerMover; } }

	/// <summary>
	/// PlayerPrefs are cleared and Console is redirected before the scene loads, so startup code
	/// reads empty prefs and its output, such as an ad request, is captured.
	/// </summary>
	public GameTests() {
		PlayerPrefs.DeleteAll();
		player_mover.IsInPause = false;
		// A fresh instance gives empty best and unlocked records; one test replaces it with null
		// to make achievement calls throw.
		GooglePlayGamesManager.gpg = new GooglePlayGamesManager();
		Console.SetOut(output);
		Scene.Register();
		Engine.Load("main");
	}

	/// <summary>
	/// The command is the assertion message, so a failing step names itself.
	/// </summary>
	static void Play(params string[] commands) {
		foreach (string command in commands)
			Assert.True(Program.Run(command), command);
	}

	/// <summary>
	/// One frame after loading lets startup effects such as the rate panel take hold before the
	/// test looks.
	/// </summary>
	static void Reload() {
		Engine.Load("main");
		Engine.Frame();
	}

	/// <summary>
	/// Sorted by height, so index 0 is the lowest obstacle and the last is the highest.
	/// </summary>
	static GameObject[] Obstacles() {
		return GameObject.FindGameObjectsWithTag("kattay").OrderBy(g => g.transform.position.y).ToArray();
	}

	[Fact]
	public void MenuDriftsThenTheFirstTapStartsTheRun() {
		float y = game.sub.transform.position.y;
		Play("wait 0.5");
		Assert.True(game.sub.transform.position.y > y);
		Assert.False(game.pause_btn.activeSelf);
		Assert.False(game.player.GetComponent<PolygonCollider2D>().enabled);
		Assert.Empty(Obstacles());
		Play("tap");
		// Right after the tap, the score is still close to zero.
		Assert.InRange(game.score, 0f, 0.1f);
		Assert.Equal(5, Obstacles().Length);
		Assert.True(game.player.GetComponent<PolygonCollider2D>().enabled);
		Assert.True(game.pause_btn.activeSelf);
	}

	[Fact]
	public void HoldingClimbsToMaxSpeedAndLettingGoSlowsToRest() {
		Play("tap", "hold 1.5");
		Assert.Equal(game.MaxSpeed, game.Speed);
		// 4.4 units climbed, plus the short streak's 10.
		Assert.InRange(game.score, 14f, 15f);
		// The label shows the score rounded to a whole number, and the game-over label matches it.
		Assert.Equal(Mathf.RoundToInt(game.score).ToString(), game.score_txt.text);
		Assert.Equal(game.score_txt.text, game.Gmscore_txt.text);
		Play("wait 1");
		// One second after letting go from full speed is enough to come to rest.
		Assert.Equal(0f, game.Speed);
	}

	[Fact]
	public void TouchingAnObstacleHidesItAndSpawnsTheNextAbove() {
		Play("tap");
		GameObject[] before = Obstacles();
		// The range is read before the touch: the new obstacle's scale must fall inside the old
		// range, and then both bounds must have grown.
		float min = game.ini_min, max = game.ini_max;
		Play("touch kattay");
		GameObject[] after = Obstacles();
		// The touched lowest obstacle drops out, and the other four keep the same objects, each
		// moved down one index.
		Assert.Equal(before.Skip(1), after.Take(4));
		Assert.InRange(after[4].transform.position.y - before[4].transform.position.y, 1f, 3f);
		Assert.InRange(after[4].transform.localScale.x, min, max);
		Assert.True(game.ini_min > min && game.ini_max > max);
	}

	[Fact]
	public void SpawnIndexBoundGrowsBySlabBelowTheTopScoreAndIsLengthPlusOneAtIt() {
		Play("tap");
		// The score threshold named in the test is obstacles.Length times spawnScoreSlab; one
		// point below it and exactly at it give different highest indices.
		int top = game.obstacles.Length * game.spawnScoreSlab;
		Assert.Equal(16, HighestIndex(top - 1));
		Assert.Equal(12, HighestIndex(top));
	}

	/// <summary>
	/// Before every touch the score is set back to the given value, so all 300 spawns see the same
	/// score, and the largest lastSpawnnedIndex among them is returned.
	/// </summary>
	static int HighestIndex(float score) {
		int highest = 0;
		for (int i = 0; i < 300; i++) {
			game.score = score;
			Play("touch kattay");
			highest = Math.Max(highest, game.lastSpawnnedIndex);
		}
		return highest;
	}

	[Fact]
	public void StreakTiersFireOnceEachInOrderWithSoundCounterAndWind() {
		Play("tap");
		List<string> texts = new List<string>();
		for (int frame = 0; frame < 600; frame++) {
			Engine.Frame(true);
			// Only changes are recorded, so the list holds the sequence of distinct texts,
			// starting with the empty one shown before any streak.
			if (texts.LastOrDefault() != game.streak_text.text) texts.Add(game.streak_text.text);
		}
		Assert.Equal(new[] { "", "SHORT STREAK +10", "STREAK +15", "LONG STREAK +20", "SUPER STREAK +25", "MEGA STREAK +30",
			"ULTRA STREAK +35", "MASTER STREAK +40", "OMG+45", "OMG! +50" }, texts);
		// The nine bonuses sum to 10+15+20+25+30+35+40+45+50 = 270, so a higher score means the
		// climb itself added to it.
		Assert.True(game.score > 270);
		foreach (string tier in new[] { "short", "n", "long", "super", "mega", "ultra", "master", "omg" })
			Assert.Equal(1, PlayerPrefs.GetInt(tier + "streakcount"));
		Assert.Equal(8, PlayerPrefs.GetInt("streakcount"));
		// Substring(7) strips the seven-character "sound: " prefix.
		IEnumerable<string> sounds = output.ToString().Split('\n').Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7).Trim());
		// Distinct keeps the order of first appearance, so this checks that each sound first
		// played in tier order.
		Assert.Equal(new[] { "shortstreak", "streak", "longstreak", "superstreak", "megastreak", "ultrastreak", "masterstreak", "omgstreak" }, sounds.Distinct());
		Assert.Equal(210 / 255f, WindManager._instance.GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void StreakSurvivesABriefReleaseAndResetsOnceSpeedIsZero() {
		// A 0.1-second release between holds keeps the streak going into its second tier.
		Play("tap", "hold 1.5", "wait 0.1", "hold 0.6");
		Assert.Equal("STREAK +15", game.streak_text.text);
		Play("wait 1", "hold 1.1");
		Assert.Equal("SHORT STREAK +10", game.streak_text.text);
		// Each streak that starts adds one to its counter, so the restarted short streak makes it
		// 2.
		Assert.Equal(2, PlayerPrefs.GetInt("shortstreakcount"));
	}

	[Fact]
	public void IdleAfterAPressShakesOnceThenEndsTheRunBetweenTheWalls() {
		// Four idle seconds after the first tap do not end the run; the countdown checked below
		// starts only after a press.
		Play("tap", "wait 4");
		Assert.False(player_mover.gameover);
		Play("hold 0.5");
		Transform cam = Camera.main.transform, right = GameObject.FindGameObjectWithTag("right_goda").transform;
		Vector3 rest = cam.localPosition;
		float wall = right.position.x;
		List<int> shaking = new List<int>();
		for (int frame = 1; frame <= 175; frame++) {
			Engine.Frame();
			// A frame counts as shaking when the camera's local x or y differs from its resting
			// value.
			if (cam.localPosition.x != rest.x || cam.localPosition.y != rest.y) shaking.Add(frame);
		}
		// The one shake starts between frames 126 and 174 and lasts fewer than 30 frames.
		Assert.InRange(shaking.First(), 126, 174);
		Assert.True(shaking.Last() - shaking.First() < 30);
		Assert.False(player_mover.gameover);
		Play("wait 0.1");
		Assert.True(player_mover.gameover);
		Play("wait 0.5");
		// Half a second after game over the right wall has moved 1.25 units inward, and by three
		// seconds it is back, compared to three decimals.
		Assert.Equal(wall - 1.25f, right.position.x, 3);
		Play("wait 2.5");
		Assert.Equal(wall, right.position.x, 3);
		Assert.True(game.restart.activeSelf);
	}

	[Fact]
	public void TouchingAHoleEndsTheRunAndShowsTheGameOverPanel() {
		Play("tap", "hold 1.5");
		int score = Mathf.RoundToInt(game.score);
		Play("touch hole");
		Assert.True(player_mover.gameover);
		Assert.True(game.blastParticleSystem.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal("red flash", game.redFlash.GetComponent<Animation>().clip);
		Assert.Contains("sound: death", output.ToString());
		// Prefs start empty, so the lifetime total equals this run's rounded score.
		Assert.Equal(score, PlayerPrefs.GetInt("total"));
		Play("wait 2.5");
		Assert.Same(game.GameOverMusic, game.GameMusic.clip);
		Assert.Contains("music: game over music", output.ToString());
		Assert.Equal("BEST " + score, game.highscore_txt.text);
		Assert.Equal("TOTAL  " + score, game.total_txt.text);
		Assert.Equal(1f, game.restart.GetComponent<CanvasGroup>().alpha, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("gamesplayed"));
		Assert.Empty(Obstacles());
		// Vibration is off because the cleared prefs leave the setting at zero.
		Assert.DoesNotContain("Vibrate", output.ToString());
	}

	[Fact]
	public void VibratesOnGameOverWhereTheSettingIsOne() {
		PlayerPrefs.SetInt("vibration", 1);
		Play("tap", "touch left_goda");
		Assert.Contains("Vibrate: 300 ms", output.ToString());
	}

	[Fact]
	public void GameOverLabelsShortenLargeTotalsAndKeepAnUnbeatenBest() {
		PlayerPrefs.SetInt("highscore", 50);
		Play("tap", "hold 1.5");
		// The total is set so that adding the rounded score gives exactly 999, which shows in
		// full; the second run targets 12345, which shows as 12K.
		PlayerPrefs.SetInt("total", 999 - Mathf.RoundToInt(game.score));
		Play("touch right_goda", "wait 2.5");
		Assert.Equal("TOTAL  999", game.total_txt.text);
		// A score of about 15 stays below the stored best of 50, so the label keeps 50 and no best
		// is reported under that ID.
		Assert.Equal("BEST 50", game.highscore_txt.text);
		Assert.False(GooglePlayGamesManager.gpg.best.ContainsKey("CgkIkbD58bUdEAIQGA"));
		Play("restart", "tap", "hold 1.5");
		PlayerPrefs.SetInt("total", 12345 - Mathf.RoundToInt(game.score));
		Play("touch right_goda", "wait 2.5");
		Assert.Equal("TOTAL  12K", game.total_txt.text);
	}

	[Fact]
	public void ThemeUnlockShowsTheFirstTimeAndRecordsAreReported() {
		PlayerPrefs.SetInt("highscore", 300);
		Play("tap", "hold 1.5", "touch hole", "wait 2.5");
		Assert.Equal(1, PlayerPrefs.GetInt("popoye_achmt"));
		Assert.Equal("NEW THEME UNLOCKED", game.ach_msg.text);
		Assert.True(game.msg_board.GetComponent<Animator>().GetBool("MOVEBOARD"));
		Assert.Contains("sound: boardrise", output.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("higheststreak"));
		Assert.Equal(1, GooglePlayGamesManager.gpg.best["CgkIkbD58bUdEAIQFg"]);
		Assert.Contains("CgkIkbD58bUdEAIQAg", GooglePlayGamesManager.gpg.unlocked);
		// The second game over raises the counter to 2 with no unlock message, and this run has no
		// hold, so its streak does not change higheststreak.
		Play("restart", "tap", "touch hole", "wait 2.5");
		Assert.Equal(2, PlayerPrefs.GetInt("popoye_achmt"));
		Assert.Equal(string.Empty, game.ach_msg.text);
		Assert.Equal(1, PlayerPrefs.GetInt("higheststreak"));
	}

	[Fact]
	public void StatsFoldIntoLifetimeTotalsEvenWhenAnAchievementCallThrows() {
		PlayerPrefs.SetInt("highscore", 100000);
		PlayerPrefs.SetInt("stat_shortstreak", 2);
		GooglePlayGamesManager.gpg = null;
		Play("tap", "hold 1.5", "touch hole", "wait 2.5");
		// With gpg null, the stored 2 still gains this run's one short streak to become 3.
		Assert.Equal(3, PlayerPrefs.GetInt("stat_shortstreak"));
		Assert.Equal(0, PlayerPrefs.GetInt("stat_streak"));
	}

	[Fact]
	public void PauseFreezesTheRunAndATapResumesIt() {
		Play("tap", "hold 1", "pause");
		float y = game.sub.transform.position.y;
		Play("wait 5");
		Assert.True(player_mover.IsInPause);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1f, game.PauseHud.GetComponent<CanvasGroup>().alpha, 3);
		Assert.Equal(0f, game.GameMusic.volume, 3);
		// With timeScale at zero, five seconds of waiting leave the player where it was.
		Assert.Equal(y, game.sub.transform.position.y);
		Assert.False(player_mover.gameover);
		Play("tap", "wait 0.5");
		Assert.False(player_mover.IsInPause);
		Assert.False(game.PauseHud.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(game.sub.transform.position.y > y);
	}

	[Fact]
	public void RestartAndTheBackKeyReloadOrQuit() {
		Play("escape");
		// On the menu, the back key asks to quit; during a run and after game over it reloads the
		// scene instead.
		Assert.True(Application.quitRequested);
		Application.quitRequested = false;
		player_mover menu = game;
		Play("tap", "escape");
		Assert.NotSame(menu, game);
		player_mover run = game;
		Play("tap", "touch hole", "wait 2.5", "escape");
		Assert.NotSame(run, game);
		player_mover over = game;
		Play("tap", "touch hole", "wait 2.5", "restart");
		Assert.NotSame(over, game);
		Assert.False(player_mover.gameover);
		// Two game overs were reached in this test, so gamesplayed counts 2.
		Assert.Equal(1, PlayerPrefs.GetInt("previousscene"));
		Assert.Equal(2, PlayerPrefs.GetInt("gamesplayed"));
	}

	[Fact]
	public void ShareHandsTheRoundedScoreToTheShareSheet() {
		Play("tap", "hold 1.5", "share");
		// The trailing space makes sure the rounded number is complete and not just the start of a
		// longer one.
		Assert.Contains("Share: I scored " + Mathf.RoundToInt(game.score) + " ", output.ToString());
	}

	[Fact]
	public void RatePromptShowsEveryHundredthGameUntilRated() {
		Play("wait 0.1");
		Assert.False(RateUsManager._instance.panel.activeSelf);
		// The panel is hidden at 0 games and shown once a reload finds 100 games played; after
		// rating it stays hidden on reload, even at the same count.
		PlayerPrefs.SetInt("gamesplayed", 100);
		Reload();
		Assert.True(RateUsManager._instance.panel.activeSelf);
		Play("rate");
		Assert.Equal(1, PlayerPrefs.GetInt("rated"));
		Assert.False(RateUsManager._instance.panel.activeSelf);
		Reload();
		Assert.False(RateUsManager._instance.panel.activeSelf);
	}

	[Fact]
	public void InterstitialIsRequestedAndShownOnlyWithoutTheNoAdsPurchase() {
		// With the purchase flag at 1, neither the request at load with 5 games nor the showing at
		// game over with 8 games happens; with the flag at 0, both do.
		PlayerPrefs.SetInt("purchaseNOADS", 1);
		PlayerPrefs.SetInt("gamesplayed", 5);
		PlayerPrefs.SetInt("total", 3001);
		Play("wait 0.1");
		PlayerPrefs.SetInt("gamesplayed", 8);
		Play("tap", "touch hole", "wait 2.5");
		Assert.DoesNotContain("Ads:", output.ToString());
		PlayerPrefs.SetInt("purchaseNOADS", 0);
		PlayerPrefs.SetInt("gamesplayed", 5);
		Reload();
		Assert.Contains("Ads: interstitial requested", output.ToString());
		PlayerPrefs.SetInt("gamesplayed", 8);
		Play("tap", "touch hole", "wait 2.5");
		Assert.Contains("Ads: interstitial shown", output.ToString());
	}
}
