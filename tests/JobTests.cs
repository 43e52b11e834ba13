/*
 * Drives the game through Player, one test a job: each test boots a scene on a data folder, sends
 * typed commands and checks the printed screen, the stored prefs or the game's private fields.
 * Player.Boot clears the one shared scene every time, so booting again on the same folder is how a
 * test checks what a restart keeps. Time moves only in simulated frames of 1/60 s: tap, type,
 * click and drag settle for at least half a second, while wait runs exactly the seconds given.
 * Show lists each pile from its bottom card up, rank then suit, with * after a lit card.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the game (../shared/DESIGN.md "Jobs"), through the player.
public class JobTests
{
	[Fact]
	public void Start_DealsAnEasyGameToEightColumns()
	{
		// A fresh folder holds no save, so this first start deals by itself; the deal number after
		// # may hold thousands commas, which are stripped before it is parsed.
		string screen = Player.Boot(Play.NewFolder()).Do("show");

		int number = int.Parse(Regex.Match(screen, "#([0-9,]+)").Groups[1].Value.Replace(",", ""));
		Assert.Contains(number, Play.Field<int[]>("EASY_DEALS"));
		// Each column line is split on spaces: four columns of 7 and four of 6 make the 52 cards.
		int[] counts = Enumerable.Range(1, 8).Select(t => Regex.Match(screen, "t" + t + ": (.*)\n").Groups[1].Value.Split(' ').Length).ToArray();
		Assert.Equal(new[] { 7, 7, 7, 7, 6, 6, 6, 6 }, counts);
		// Show ends a pile with three spaces, but after c4 and f4 (indexes -4 and 3) and after
		// every column it ends the line.
		Assert.Contains("c1: -   c2: -   c3: -   c4: -\nf1: -   f2: -   f3: -   f4: -\n", screen);
		// The four bottom buttons have no text, so they go by their art's path after Images/.
		Assert.Contains("[btn_01] [btn_02] [btn_03] [btn_04]", screen);
		Assert.Contains("Score : 0", screen);
		Assert.Contains("Move : 0", screen);
	}

	[Fact]
	public void NumberedGame_DealsMicrosoftDealAndClosesWithX()
	{
		Player player = Play.Deal(1);

		// Deal 1 as each column must read, bottom card first.
		string[] columns = { "JD KD 2S 4C 3S 6D 6S", "2D KC KS 5C TD 8S 9C", "9H 9S 9D TS 4S 8D 2H", "JC 5S QD QH TH QS 6H", "5D AD JS 4H 8H 6C", "7H QC AS AC 2C 3D", "7C KH AH 4D JH 8C", "5H 3H 3C 7S 7D TC" };
		Assert.Equal(columns, Enumerable.Range(1, 8).Select(t => player.Pile("t" + t)));
		Assert.Contains("#1\n", player.Do("show"));

		// btn_03 opens the panel with the deal choices; X then closes the number dialog without
		// dealing, so #1 stays.
		player.Do("tap btn_03");
		player.Do("tap NUMBERED GAME");
		player.Do("tap X");
		Assert.DoesNotContain("Number 1 ~ 1,000,000", player.Do("show"));
		Assert.Contains("#1\n", player.Do("show"));
	}

	[Fact]
	public void RandomGame_DealsAnotherGameAndEndsTheStreak()
	{
		Player player = Play.Deal(1);
		// Set straight in the stored prefs: a current streak of 3 above a longest of 2, so ending
		// the streak must leave the longest at 3 and the current at 0.
		SecurityPlayerPrefs.SetInt("WinningStreak", 3);
		SecurityPlayerPrefs.SetInt("LongestWinningStreak", 2);

		player.Do("tap btn_03");
		player.Do("tap RANDOM GAME");

		Assert.DoesNotContain("#1\n", player.Do("show"));
		Assert.NotEqual("JD KD 2S 4C 3S 6D 6S", player.Pile("t1"));
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("WinningStreak", -1));
		Assert.Equal(3, SecurityPlayerPrefs.GetInt("LongestWinningStreak", -1));
	}

	[Fact]
	public void Drag_MovesACardOntoALegalPileAndSlidesBackOtherwise()
	{
		Player player = Play.Deal(1);
		// This click takes 8C off t7, leaving JH as t7's last card for the drags below.
		player.Do("click 8C");

		// TC cannot go on 6S, the last card of t1, so it slides back and t8 is unchanged.
		player.Do("drag TC t1");
		Assert.Equal("5H 3H 3C 7S 7D TC", player.Pile("t8"));

		player.Do("drag TC t7");
		Assert.Equal("7C KH AH 4D JH TC", player.Pile("t7"));
		Assert.Equal("5H 3H 3C 7S 7D", player.Pile("t8"));
		// Two moves: the click on 8C and the drag onto JH; the refused drag counts for nothing.
		Assert.Equal(2, player.Number("Move"));

		// A card dragged with a run on it, then alone, is lit at its own size.
		player.Do("drag JH t1");
		// Sending TC away leaves JH alone on top of t7, so the second refused drag ends with a
		// single card.
		player.Do("click TC");
		player.Do("drag JH t1");
		Assert.Equal("7C KH AH 4D JH", player.Pile("t7"));
		// Tableau index 6 is t7, whose last card is JH again.
		RectTransform highlight = Play.Field<Stack[]>("__tableau")[6].Last.Highlight.GetComponent<RectTransform>();
		Assert.Equal(new Vector2(53f, 77f), highlight.offsetMax);
		Assert.Equal(Vector3.zero, highlight.localPosition);
	}

	[Fact]
	public void Tap_SendsACardToItsFirstLegalPile()
	{
		Player player = Play.Deal(1);

		// No foundation holds an ace and no column ends in a red 7, so 6S can only go to a free
		// cell, the first one.
		player.Do("click 6S");

		Assert.Equal("6S", player.Pile("c1"));
		Assert.Equal("JD KD 2S 4C 3S 6D", player.Pile("t1"));
		Assert.Equal(1, player.Number("Move"));
	}

	[Fact]
	public void Score_GainsOnFoundationsAndLosesEverySecond()
	{
		Player player = Play.Deal(1);
		player.Do("click 3D");
		// Clicking 3D and then 2C uncovers AC and then AS, and both reach the foundations without
		// a click of their own, so four moves are counted.
		player.Do("click 2C");

		Assert.Equal("AC", player.Pile("f1"));
		Assert.Equal("AS", player.Pile("f2"));
		Assert.Equal(4, player.Number("Move"));
		int score = player.Number("Score"), seconds = player.Seconds();
		// A range rather than an exact value, since the clock has already taken points off while
		// the clicks settled.
		Assert.InRange(score, 580, 600);

		player.Do("wait 3");
		// Ten points a second: if the clock read 5 before the wait and 8 after it, the score must
		// be 30 lower.
		Assert.Equal(score - 10 * (player.Seconds() - seconds), player.Number("Score"));
		Assert.True(player.Seconds() >= seconds + 3);
	}

	[Fact]
	public void Undo_TakesBackTheLastMove()
	{
		Player player = Play.Deal(1);
		player.Do("click 6S");

		player.Do("tap btn_04");
		Assert.Equal("JD KD 2S 4C 3S 6D 6S", player.Pile("t1"));
		Assert.Equal("-", player.Pile("c1"));
		Assert.Equal(0, player.Number("Move"));

		Assert.Contains("Move First", player.Do("tap btn_04") + player.Do("show"));
	}

	[Fact]
	public void Hint_LightsAPlayableCardAfterTwelveIdleSecondsUntilATouch()
	{
		Player player = Play.Deal(1);
		player.Do("click 8C");
		// The click settles for at least 0.5 s, so more than 10.5 s have passed here and more than
		// 12.5 s after the next wait; only the second check may find a lit card.
		player.Do("wait 10");
		Assert.DoesNotContain("*", player.Do("show"));

		player.Do("wait 2");
		Assert.Equal("5H 3H 3C 7S 7D TC*", player.Pile("t8"));

		// Any touch puts the hint out, so after this click no card is marked.
		player.Do("click 6S");
		Assert.DoesNotContain("*", player.Do("show"));
	}

	[Fact]
	public void AutoCollect_CollectsByItselfOrWhenTappedWithTheSettingOff()
	{
		Dictionary<int, string> hearts = new Dictionary<int, string> { { 4, "KH" }, { 5, "QH" }, { 6, "JH" } };
		string folder = Play.NewFolder();
		Play.Save(folder, hearts);
		Player player = Player.Boot(folder);
		// With Auto Collect on, one click on JH lets every heart climb to f4 by itself.
		player.Do("click JH");
		Assert.Equal("AH 2H 3H 4H 5H 6H 7H 8H 9H TH JH QH KH", player.Pile("f4"));

		folder = Play.NewFolder();
		player = Player.Boot(folder);
		// The setting is switched off on a fresh folder, then the same game is written there and
		// booted again, so both the setting and the game come from disk.
		player.Do("tap btn_01");
		player.Do("tap Auto Collect");
		Play.Save(folder, hearts);
		player = Player.Boot(folder);
		player.Do("click JH");
		// With the setting off, the click leaves QH in t2 and offers an AUTO COLLECT button; Tap
		// matches labels ignoring case.
		Assert.Contains("[AUTO COLLECT]", player.Do("show"));
		Assert.Equal("QH", player.Pile("t2"));

		player.Do("tap AUTO COLLECT");
		Assert.Equal("AH 2H 3H 4H 5H 6H 7H 8H 9H TH JH QH KH", player.Pile("f4"));
		Assert.DoesNotContain("[AUTO COLLECT]", player.Do("show"));
	}

	[Fact]
	public void Win_ShowsAllClearedWithTheResult()
	{
		Player player = Play.NearWon(Play.NewFolder());
		player.Do("click KH");
		// Right after the last card the result is not up yet; it shows within the three seconds of
		// the wait.
		Assert.DoesNotContain("ALL CLEARED", player.Do("show"));

		string screen = player.Do("wait 3") + player.Do("show");
		Assert.Contains("ALL CLEARED", screen);
		// One move, a streak of 1 and a score of 300; the NEW HIGH SCORE line may or may not be
		// there.
		Assert.Matches("Time\n0:0[0-9]\nMoves\n1\nWinning Streak\n1\nScore\n(NEW HIGH SCORE\n)?300\n", screen);
		Assert.Contains("[NUMBERED GAME] [NEW RANDOM GAME] [SCORES] [STATS]", screen);
		Assert.Equal("AH 2H 3H 4H 5H 6H 7H 8H 9H TH JH QH KH", player.Pile("f4"));
		Assert.Equal(300, SecurityPlayerPrefs.GetInt("BestScore", 0));
	}

	[Fact]
	public void SaveAndResume_BringsBackTheGameAndItsHistory()
	{
		string folder = Play.NewFolder();
		Player player = Play.Deal(1, folder);
		player.Do("click 6S");
		player.Do("click 8C");
		string board = player.Do("show");

		player = Player.Boot(folder);
		string resumed = player.Do("show");
		// Everything before Move is cut from both screens, since the screen opens with the clock
		// line, which can change between starts.
		Assert.Equal(board.Substring(board.IndexOf("Move")), resumed.Substring(resumed.IndexOf("Move")));

		// Undo after the restart takes back the 8C click, so the move history was saved with the
		// game.
		player.Do("tap btn_04");
		Assert.Equal("7C KH AH 4D JH 8C", player.Pile("t7"));
		Assert.Equal(1, player.Number("Move"));
	}

	[Fact]
	public void Settings_AreKeptAndLeftHandedMirrorsCellsAndFoundations()
	{
		string folder = Play.NewFolder();
		Player player = Player.Boot(folder);
		// The first cell's and foundation's x before the switch; left handed must turn each into
		// -x.
		float cell = Play.Field<Stack[]>("__freecell")[0].transform.localPosition.x;
		float foundation = Play.Field<Stack[]>("__foundation")[0].transform.localPosition.x;
		// Toggles go by the text beside them on their row and show as on or off.
		Assert.Contains("[Sound: on] [Music: on] [Left Handed: off] [Auto Collect: on]", player.Do("tap btn_01") + player.Do("show"));

		player.Do("tap Sound");
		player.Do("tap Music");
		player.Do("tap Left Handed");
		player.Do("tap Auto Collect");
		Assert.Equal(-cell, Play.Field<Stack[]>("__freecell")[0].transform.localPosition.x);
		Assert.False(Play.Field<AudioSource>("musicSource").isPlaying);

		player = Player.Boot(folder);
		Assert.Equal(-cell, Play.Field<Stack[]>("__freecell")[0].transform.localPosition.x);
		Assert.Equal(-foundation, Play.Field<Stack[]>("__foundation")[0].transform.localPosition.x);
		Assert.False(Play.Field<AudioSource>("musicSource").isPlaying);
		// Clicks whatever card ends t1, only to make a sound that must not play.
		player.Do("click " + player.Pile("t1").Split(' ').Last());
		Assert.False(Play.Field<AudioSource>("audioSource").isPlaying);
		Assert.Contains("[Sound: off] [Music: off] [Left Handed: on] [Auto Collect: off]", player.Do("tap btn_01") + player.Do("show"));

		player.Do("tap How to Play");
		Assert.Contains("❖ How to Play ❖", player.Do("show"));
	}

	[Fact]
	public void Theme_ChangesCardFaceAndBackgroundAndKeepsThem()
	{
		string folder = Play.NewFolder();
		Player player = Player.Boot(folder);
		player.Do("tap btn_02");
		// Theme choices have no text, so they are tapped by their art path after Images/; picking
		// thumb_05 must set bg_05 as the background.
		player.Do("tap Cards/3/1_1");
		player.Do("tap Backgrounds/thumb_05");
		player.Do("tap bt_close");
		Assert.DoesNotContain("THEME", player.Do("show"));

		// Booting again must bring both choices back from the folder.
		Player.Boot(folder);
		Assert.Equal(3, Play.Field<int>("_theme_face"));
		Assert.Equal("Images/Backgrounds/bg_05", Play.Field<GameObject>("__bg").GetComponent<Image>().sprite.name);
		// _front is private to Card, so it is read by reflection.
		GameObject front = (GameObject)typeof(Card).GetField("_front", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Play.Field<List<Card>>("__cards")[0]);
		Assert.StartsWith("Images/Cards/3/", front.GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void Stats_ShowTheRecordAndResetAfterAConfirm()
	{
		Player player = Play.Won(Play.NewFolder());

		string screen = player.Do("tap STATS") + player.Do("show");
		Assert.Contains("Games Won\n1\nWin Rate\n100", screen);
		Assert.Contains("Games Played\n1\nCurrent Winning Streak\n1\nLongest Winning Streak\n1\nFastest Win\n0:0", screen);
		Assert.Contains("Fewest Moves\n1\nHigh Score\n300\n", screen);

		// RESET asks first: CANCEL keeps the record, REMOVE NOW clears it to zero.
		player.Do("tap RESET");
		player.Do("tap CANCEL");
		Assert.Contains("Games Won\n1\n", player.Do("show"));

		player.Do("tap RESET");
		player.Do("tap REMOVE NOW");
		Assert.Contains("Games Won\n0\nWin Rate\n0", player.Do("show"));
		Assert.Contains("Games Played\n0\n", player.Do("show"));
	}

	[Fact]
	public void Scores_ListTheTopScoresAndResetAfterAConfirm()
	{
		string folder = Play.NewFolder();
		Play.Won(folder);
		Player player = Player.Boot(folder);

		player.Do("tap btn_03");
		player.Do("tap SCORES");
		// Ranks 1 to 10 come first, then 300, and the next line must contain the current UTC year.
		Assert.Matches("\n1\n2\n3\n4\n5\n6\n7\n8\n9\n10\n300\n[^\n]*" + DateTime.UtcNow.Year, player.Do("show"));

		player.Do("tap RESET");
		player.Do("tap CANCEL");
		Assert.Contains("\n300\n", player.Do("show"));

		player.Do("tap RESET");
		player.Do("tap REMOVE NOW");
		Assert.DoesNotContain("\n300\n", player.Do("show"));
	}

	[Fact]
	public void Leaderboard_AsksTheSignInService()
	{
		Player player = Player.Boot(Play.NewFolder());
		player.Do("tap btn_03");

		// Social.ShowLeaderboardUI prints this line here, and Do returns what the tap printed.
		Assert.Contains("ShowLeaderboardUI: not signed in", player.Do("tap LEADERBOARD"));
	}

	[Fact]
	public void MoreGames_OpenTheirStorePages()
	{
		Player player = Player.Boot(Play.NewFolder());
		player.Do("tap btn_03");

		Assert.Contains("OpenURL market://details?id=com.mileto.solitaire", player.Do("tap solitaire"));
		Assert.Contains("OpenURL market://details?id=com.mileto.spider", player.Do("tap spider"));
		Assert.Contains("OpenURL market://details?id=com.mileto.pyramid", player.Do("tap pyramid"));
		// outside is the label Player gives a button with no text, art or name, the dimmed
		// overlay; tapping it closes the menu.
		player.Do("tap outside");
		Assert.DoesNotContain("[RANDOM GAME]", player.Do("show"));
	}

	[Fact]
	public void Banner_FromTheSecondStartShowsOpensAndCloses()
	{
		// The bytes answered for /banner.png, which the game must cache unchanged.
		byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4z8DwHwAFAAH/iZk9HQAAAABJRU5ErkJggg==");
		// Port 0 lets the system pick a free port; the probe is stopped so HttpListener can take
		// that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		List<string> asked = new List<string>();
		// Answers each request on a background task and records its path and query; any path other
		// than /banner.png gets one text line of two links split by |.
		Task.Run(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context = server.GetContext();
				asked.Add(context.Request.Url.PathAndQuery);
				byte[] answer = context.Request.Url.AbsolutePath == "/banner.png" ? png : System.Text.Encoding.UTF8.GetBytes("http://img.example/banner.png|http://link.example/freecell");
				// Only the second request fails with 503, so the start that makes it shows no
				// banner and caches nothing.
				if (asked.Count == 2)
					context.Response.StatusCode = 503;
				else
					context.Response.OutputStream.Write(answer);
				context.Response.Close();
			}
		});
		string folder = Play.NewFolder();
		// Points the game's downloads at this server; the finally puts Play.NO_SERVER back for the
		// other tests.
		Environment.SetEnvironmentVariable("FREECELL_WWW_SERVER", "http://127.0.0.1:" + port);
		try
		{
			Player.Boot(folder);
			// The first start on a folder asks for no banner at all.
			Assert.Empty(asked);

			Player player = Player.Boot(folder);
			// Loops in real time, up to 10 s, until two requests are in; frames sleep while a
			// download is on, so the request has time to finish.
			for (DateTime until = DateTime.Now.AddSeconds(10); DateTime.Now < until && asked.Count < 2;)
				player.Do("wait 0.1");
			player.Do("wait 1");
			Assert.DoesNotContain("[Banner]", player.Do("show"));
			Assert.False(File.Exists(Path.Combine(folder, "cache", "banner.png")));

			player = Player.Boot(folder);
			WaitFor(player, "[Banner]");
			// The first request asked for the banner's links with the game's title, platform and
			// language.
			Assert.StartsWith("/cross/?title=mileto.freecell&platform=android&lang=", asked[0]);
			Assert.Equal(png, File.ReadAllBytes(Path.Combine(folder, "cache", "banner.png")));
			Assert.Contains("OpenURL http://link.example/freecell", player.Do("tap Banner"));
			Assert.DoesNotContain("[Banner]", player.Do("show"));

			player = Player.Boot(folder);
			WaitFor(player, "[Banner]");
			// Five in all means this start made a single request, the image coming from the file
			// cached before.
			Assert.Equal(5, asked.Count);
			player.Do("tap bt_close");
			Assert.DoesNotContain("[Banner]", player.Do("show"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("FREECELL_WWW_SERVER", Play.NO_SERVER);
		}
	}

	// The request goes on in real time while the frames run faster.
	private static void WaitFor(Player player, string shown)
	{
		for (DateTime until = DateTime.Now.AddSeconds(10); DateTime.Now < until && !player.Do("show").Contains(shown);)
			player.Do("wait 0.1");
		Assert.Contains(shown, player.Do("show"));
	}

	[Fact]
	public void Ads_NothingIsReadyAndPlayGoesOn()
	{
		Player player = Play.Deal(1);
		// Five rounds of opening and closing settings; with no ad ever ready, no page opens and
		// the next click still plays.
		for (int i = 0; i < 5; i++)
		{
			player.Do("tap btn_01");
			player.Do("tap bt_close");
		}

		player.Do("click 6S");
		Assert.Equal("6S", player.Pile("c1"));
		Assert.DoesNotContain("OpenURL", player.Do("show"));
	}

	[Fact]
	public void MusicSoundsAndClock_Play()
	{
		Player player = Player.Boot(Play.NewFolder());
		AudioSource music = Play.Field<AudioSource>("musicSource");

		Assert.True(music.isPlaying);
		Assert.True(music.loop);
		Assert.Equal("Sounds/bgm", music.clip.name);
		Assert.True(Play.Field<AudioSource>("audioSource").isPlaying);
		// The screen opens with a clock line such as 07:30 PM.
		Assert.Matches("^[0-9]{2}:[0-9]{2} (AM|PM)\n", player.Do("show"));
	}

	[Fact]
	public void Animating_PopsMovesAndFades()
	{
		Player player = Player.Boot(Play.NewFolder());
		GameObject popup = new GameObject();
		// After 0.1 s this popup has grown past a scale of 1, and by the end of the wait it rests
		// at exactly 1.
		popup.AddComponent<Animating>().Popup(0f, 1f, 1.5f);
		GameObject moving = new GameObject();
		moving.AddComponent<Animating>().MoveTo(0.5f, new Vector3(100f, -50f, 0f)).RotateBy(0.5f, 90f);
		GameObject fading = new GameObject();
		fading.AddComponent<Image>();
		fading.AddComponent<Animating>().FadeOut(0.5f, "Image");
		GameObject looping = new GameObject();
		Animating loop = looping.AddComponent<Animating>().PopLoop(0.7f);
		GameObject delayed = new GameObject();
		// late is stopped at 0.1 s, so at 1.1 s its scale must still be one.
		Animating late = delayed.AddComponent<Animating>().ScaleTo(0.5f, 2f, 0.5f);

		player.Do("wait 0.1");
		Assert.True(popup.transform.localScale.x > 1f);
		// Stop returns the Animating, whose transform is read at once; the loop must then stay
		// frozen at that scale.
		float stopped = loop.Stop().transform.localScale.x;
		late.Stop();
		player.Do("wait 1");

		Assert.True(stopped > 1f);
		Assert.Equal(stopped, looping.transform.localScale.x);
		Assert.Equal(Vector3.one, delayed.transform.localScale);

		Assert.Equal(Vector3.one, popup.transform.localScale);
		Assert.Equal(new Vector3(100f, -50f, 0f), moving.transform.localPosition);
		Assert.Equal(90f, moving.transform.localRotation.eulerAngles.z, 3);
		Assert.Equal(0f, fading.GetComponent<Image>().color.a);

		// A loop started again keeps one period, and a rotation beside a shake keeps its own time.
		GameObject again = new GameObject();
		Animating twice = again.AddComponent<Animating>().PopLoop(1f);
		GameObject both = new GameObject();
		both.AddComponent<Animating>().RotateBy(1f, 90f).ShakeLoop(10f);
		// twice is started again at 0.5 s and checked 0.75 s later, at 1.25 s; by then the
		// rotation beside the shake must have reached 90 degrees.
		player.Do("wait 0.5");
		twice.PopLoop(1f);
		player.Do("wait 0.75");
		Assert.Equal(Vector3.one, again.transform.localScale);
		Assert.Equal(90f, both.transform.localRotation.eulerAngles.z, 3);
	}

	[Fact]
	public void SecurityPlayerPrefs_KeepValuesEncryptedBetweenStarts()
	{
		string folder = Play.NewFolder();
		Player.Boot(folder);
		// Written in one start and read back in the next.
		SecurityPlayerPrefs.SetString("FavouriteDeal", "Deal617");

		Player.Boot(folder);
		Assert.Equal("Deal617", SecurityPlayerPrefs.GetString("FavouriteDeal", ""));
		string prefs = File.ReadAllText(Path.Combine(folder, "playerprefs.txt"));
		// Neither the key nor its value, nor the name OpenCount, appears as plain text in the
		// file.
		Assert.DoesNotContain("FavouriteDeal", prefs);
		Assert.DoesNotContain("Deal617", prefs);
		Assert.DoesNotContain("OpenCount", prefs);

		// The regex replaces everything from the first = to the end of each line with AAAA; the
		// value can no longer be read, so the default comes back.
		File.WriteAllText(Path.Combine(folder, "playerprefs.txt"), Regex.Replace(prefs, "=.*", "=AAAA"));
		Player.Boot(folder);
		Assert.Equal("lost", SecurityPlayerPrefs.GetString("FavouriteDeal", "lost"));
	}
}
