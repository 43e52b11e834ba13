using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;

// The engine stand-in holds one scene: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the player, as a person at the keyboard would.
static class Play
{
	// Where the game's WWW requests go in the tests: a port on this machine where nothing listens.
	public const string NO_SERVER = "http://127.0.0.1:1";

	/// <summary>
	/// Temporary folders made by the tests, deleted when the process exits.
	/// </summary>
	private static readonly List<string> folders = new List<string>();

	static Play()
	{
		// Set before any boot, so no test reaches a real server unless it sets its own.
		Environment.SetEnvironmentVariable("FREECELL_WWW_SERVER", NO_SERVER);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => folders.ForEach(folder => Directory.Delete(folder, true));
	}

	public static string NewFolder()
	{
		string folder = Directory.CreateTempSubdirectory("freecell-").FullName;
		folders.Add(folder);
		return folder;
	}

	public static Player Deal(int number, string folder = null)
	{
		Player player = Player.Boot(folder ?? NewFolder());
		player.Do("tap btn_03");
		player.Do("tap NUMBERED GAME");
		player.Do("type " + number);
		player.Do("tap START");
		return player;
	}

	// What a pile holds, bottom card first ("-" when empty).
	public static string Pile(this Player player, string pile)
	{
		// Piles on one line are separated by three spaces. The lazy match stops at the next
		// separator or at the line end.
		return Regex.Match(player.Do("show"), "(?:^|\n|   )" + pile + ": ([^\n]*?)(?=   |\n)").Groups[1].Value;
	}

	public static int Number(this Player player, string label)
	{
		return int.Parse(Regex.Match(player.Do("show"), label + " : ([0-9,]+)").Groups[1].Value.Replace(",", ""));
	}

	// The game's time in seconds, as the Time text shows it.
	public static int Seconds(this Player player)
	{
		Match time = Regex.Match(player.Do("show"), "Time : ([0-9]+):([0-9]{2})");
		return int.Parse(time.Groups[1].Value) * 60 + int.Parse(time.Groups[2].Value);
	}

	public static Game Game
	{
		get { return GameObject.Find("Game").GetComponent<Game>(); }
	}

	public static T Field<T>(string name)
	{
		return (T)typeof(Game).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
	}

	// Writes the saved game the way the game does: PlayInfo through BinaryFormatter to playinfo.dat.
	// Cards are named as the player names them; each pile lists its cards bottom first; the rest go up
	// to the foundations of their suits.
	public static void Save(string folder, Dictionary<int, string> piles)
	{
		// Each card is coded as suit times 100 plus rank, with suits in the order C, D, S, H.
		// Index 14 gives 2 × 100 + 2 = 202, the 2 of diamonds.
		int[] deck = Enumerable.Range(0, 52).Select(i => (i / 13 + 1) * 100 + i % 13 + 1).ToArray();
		PlayInfo info = new PlayInfo();
		info.Init(deck, 0);
		HashSet<int> placed = new HashSet<int>();
		foreach (KeyValuePair<int, string> pile in piles)
		{
			string[] cards = pile.Value.Split(' ');
			for (int place = 0; place < cards.Length; place++)
			{
				// "JH" gives J at rank 11 and H as suit 4, so code 411.
				int index = Array.IndexOf(deck, ("CDSH".IndexOf(cards[place][1]) + 1) * 100 + "A23456789TJQK".IndexOf(cards[place][0]) + 1);
				info.status[index] = new CardInfo(pile.Key, place, index);
				placed.Add(index);
			}
		}
		for (int index = 0; index < 52; index++)
			if (!placed.Contains(index))
				info.status[index] = new CardInfo(index / 13, index % 13, index);
		using (FileStream file = File.Create(Path.Combine(folder, "playinfo.dat")))
			new BinaryFormatter().Serialize(file, info);
	}

	// One card short of a win: the king of hearts lies in the first column.
	public static Player NearWon(string folder)
	{
		Save(folder, new Dictionary<int, string> { { 4, "KH" } });
		return Player.Boot(folder);
	}

	public static Player Won(string folder)
	{
		Player player = NearWon(folder);
		player.Do("click KH");
		player.Do("wait 3");
		return player;
	}
}
