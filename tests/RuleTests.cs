/*
 * Checks the game's rules by playing it through Player commands and reading the screen back with
 * Play's helpers. Each test either deals a numbered game or boots from a layout written by
 * Play.Save, where key 4 is the first column.
 */
using Xunit;

// The rules that the jobs rest on, related cases together.
public class RuleTests
{
	[Fact]
	public void Deal_RestartsTheSameDealAndRefusesBadNumbers()
	{
		Player player = Play.Deal(1);
		player.Do("click 6S");
		player.Do("tap btn_03");
		player.Do("tap RESTART GAME");
		Assert.Equal("JD KD 2S 4C 3S 6D 6S", player.Pile("t1"));
		Assert.Equal("-", player.Pile("c1"));
		Assert.Equal(0, player.Number("Move"));
		Assert.Equal(0, player.Number("Score"));
		Assert.Contains("#1\n", player.Do("show"));

		player.Do("tap btn_03");
		player.Do("tap NUMBERED GAME");
		// An empty entry, non-digits, zero and anything above 1000000 must each be refused, and
		// the dialog is reopened after each refusal.
		foreach (string typed in new[] { "", "abc", "0", "1000001" })
		{
			player.Do("type " + typed);
			Assert.Contains("Invalid number", player.Do("tap START") + player.Do("show"));
			player.Do("tap X");
			player.Do("tap btn_03");
			player.Do("tap NUMBERED GAME");
		}
		// Refused numbers must leave deal #1 as it was.
		Assert.Contains("#1\n", player.Do("show"));
		Assert.Equal("JD KD 2S 4C 3S 6D 6S", player.Pile("t1"));

		player.Do("tap X");
		player.Do("tap btn_03");
		player.Do("tap NUMBERED GAME");
		// 1000000 is the highest number accepted, and it is shown with thousands separators.
		player.Do("type 1000000");
		player.Do("tap START");
		Assert.Contains("#1,000,000\n", player.Do("show"));
	}

	[Fact]
	public void Moves_FollowSuitRankColourAndFreeCellRules()
	{
		Player player = Play.Deal(1);

		// An empty foundation takes only an ace, so 2H stays in t3.
		player.Do("drag 2H f1");
		Assert.Equal("-", player.Pile("f1"));
		Assert.Equal("9H 9S 9D TS 4S 8D 2H", player.Pile("t3"));

		player.Do("click 3D");
		player.Do("click 2C");
		player.Do("drag 6S c1");
		Assert.Equal("3D", player.Pile("c1"));
		Assert.Equal("JD KD 2S 4C 3S 6D 6S", player.Pile("t1"));
		// f2 holds AS, so a heart cannot follow it there.
		player.Do("drag 2H f2");
		Assert.Equal("AS", player.Pile("f2"));
		player.Do("drag 2C f1");
		Assert.Equal("AC 2C", player.Pile("f1"));

		// TC on t8 is black like 9C, and 6S on t1 has the same rank as 6H, so both drags are
		// refused.
		player.Do("drag 9C t8");
		player.Do("drag 6H t1");
		Assert.Equal("5H 3H 3C 7S 7D TC", player.Pile("t8"));
		Assert.Equal("JD KD 2S 4C 3S 6D 6S", player.Pile("t1"));
		Assert.Equal("9H 9S 9D TS 4S 8D 2H", player.Pile("t3"));
		Assert.Equal(5, player.Number("Move"));

		player.Do("click 6S");
		player.Do("click 9C");
		player.Do("click 6H");
		Assert.Equal("6H", player.Pile("c4"));
		player.Do("click 6C");
		Assert.Equal("5D AD JS 4H 8H 6C", player.Pile("t5"));
		Assert.Equal(8, player.Number("Move"));
	}

	[Fact]
	public void Moves_LandOnTheNearestLegalPile()
	{
		string folder = Play.NewFolder();
		// Negative keys put cards in free cells. KD and KH can both take QC, while KC cannot.
		Play.Save(folder, new Dictionary<int, string> { { -1, "QC" }, { 4, "QD KD" }, { 5, "QH KH" }, { 6, "JC KC" } });
		Player player = Player.Boot(folder);

		player.Do("drag QC t2");
		Assert.Equal("QH KH QC", player.Pile("t2"));
		Assert.Equal("QD KD", player.Pile("t1"));
	}

	[Fact]
	public void Runs_AreLimitedByEmptyCellsAndColumns()
	{
		string folder = Play.NewFolder();
		Play.Save(folder, new Dictionary<int, string>
		{
			{ -1, "KS" }, { -2, "QH" }, { -3, "8D" },
			{ 4, "QC JD TC 9D" }, { 5, "KH" }, { 6, "6C 8C 7C" }, { 7, "6D KD" },
			{ 8, "KC QD" }, { 9, "7D JC" }, { 10, "TD" }, { 11, "9C" }
		});
		Player player = Player.Boot(folder);

		// 8C and 7C are both black, so they do not form a run that can move together.
		player.Do("drag 8C t1");
		Assert.Equal("6C 8C 7C", player.Pile("t3"));
		// All eight columns are full and only c4 is free, so the four-card run is too long.
		player.Do("drag QC t2");
		Assert.Equal("KH", player.Pile("t2"));

		player.Do("drag 9C c4");
		player.Do("drag QC t2");
		Assert.Equal("KH", player.Pile("t2"));

		// Moving 9C from c4 onto TD empties both c4 and t8.
		player.Do("drag 9C t7");
		// An empty target column does not count towards the limit: (1 free cell + 1) × 2^0 = 2
		// cards, fewer than 4.
		player.Do("drag QC t8");
		Assert.Equal("-", player.Pile("t8"));
		Assert.Equal("QC JD TC 9D", player.Pile("t1"));

		// Here the empty t8 counts: (1 + 1) × 2^1 = 4 cards, exactly the run's length.
		player.Do("drag QC t2");
		Assert.Equal("KH QC JD TC 9D", player.Pile("t2"));
		Assert.Equal("-", player.Pile("t1"));
	}

	[Fact]
	public void Score_Takes300OffAFoundationGivesItBackOnUndoAndLosesBySetting()
	{
		Player player = Play.Deal(1);
		player.Do("click 3D");
		player.Do("click 2C");
		int score = player.Number("Score"), seconds = player.Seconds();

		player.Do("drag AS c3");
		int score2 = player.Number("Score"), seconds2 = player.Seconds();
		// Each second that passes costs 10 points on top of the 300.
		Assert.Equal(score - 300 - 10 * (seconds2 - seconds), score2);

		player.Do("tap btn_04");
		Assert.Equal("AS", player.Pile("f2"));
		Assert.Equal(4, player.Number("Move"));
		int score3 = player.Number("Score"), seconds3 = player.Seconds();
		Assert.Equal(score2 + 300 - 10 * (seconds3 - seconds2), score3);

		player.Do("tap btn_01");
		player.Do("tap Auto Collect");
		player.Do("tap bt_close");
		player.Do("wait 2");
		// The clock stays stopped while no move is made.
		Assert.Equal(seconds3, player.Seconds());
		player.Do("click 6S");
		int score4 = player.Number("Score"), seconds4 = player.Seconds();
		player.Do("wait 3");
		// From here on, each second costs 5 points.
		Assert.Equal(score4 - 5 * (player.Seconds() - seconds4), player.Number("Score"));
		Assert.True(player.Seconds() >= seconds4 + 3);
	}

	[Fact]
	public void Review_MayBeAskedAfterAWinPastTenPlays()
	{
		string folder = Play.NewFolder(), screen = "";
		Player player = null;
		// The prompt is not shown after every win, so the win is repeated up to 60 times.
		for (int tries = 0; tries < 60 && !screen.Contains("Enjoying FreeCell?"); tries++)
		{
			player = Play.NearWon(folder);
			SecurityPlayerPrefs.SetInt("TotalPlayCount", 10);
			player.Do("click KH");
			player.Do("wait 3");
			screen = player.Do("tap NEW RANDOM GAME") + player.Do("show");
		}

		Assert.Contains("[Rate Now]", screen);
		Assert.Contains("OpenURL market://details?id=com.mileto.freecell", player.Do("tap Rate Now"));
		Assert.Equal("True", SecurityPlayerPrefs.GetString("isReview1.2", ""));
	}
}
