// Stand-in for the Unity player, and the program's start: it builds the scene that Unity would load, runs frames
// of 1/60 s, turns typed commands into touches on the game's own controls and cards, and prints the screen.
//   dotnet run --project . -- [data-folder]     then one command a line (see README.md)
// Tests use Player.Boot(folder) and Do(command), which returns what the command printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player
{
	private const float FRAME = 1f / 60f;
	private const string RANKS = "A23456789TJQK";
	private const string SUITS = "CDSH";

	private Game game;

	public static void Main(string[] args)
	{
		string folder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FreeCell");
		Player player = Boot(folder);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(player.Do(line));
	}

	// Loads the scene as Unity would: the camera, the three views, then the object carrying Game with its sounds set.
	public static Player Boot(string folder)
	{
		Scene.Reset();
		// The screen size and density are fixed here, whereas a Unity device reports its own.
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 480;
		Application.persistentDataPath = Path.GetFullPath(folder);
		Application.temporaryCachePath = Path.Combine(Application.persistentDataPath, "cache");
		Directory.CreateDirectory(Application.temporaryCachePath);
		PlayerPrefs.Load();

		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("PanelView");
		new GameObject("GameView");
		new GameObject("BannerView");
		GameObject holder = new GameObject("Game");
		holder.SetActive(false);
		Game game = holder.AddComponent<Game>();
		game.buttonSound = Resources.Load<AudioClip>("Sounds/button");
		game.cardSound = Resources.Load<AudioClip>("Sounds/card");
		game.flipSound = Resources.Load<AudioClip>("Sounds/flip");
		game.stackSound = Resources.Load<AudioClip>("Sounds/stack");
		game.popupSound = Resources.Load<AudioClip>("Sounds/popup");
		game.winSound = Resources.Load<AudioClip>("Sounds/win");
		game.bgSound = Resources.Load<AudioClip>("Sounds/bgm");
		holder.AddComponent<GoogleMobileAdsScript>();
		holder.SetActive(true);

		Player player = new Player { game = game };
		player.Settle();
		return player;
	}

	public string Do(string command)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Run(command.Trim());
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	private void Run(string command)
	{
		string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (verb)
		{
			case "":
				return;
			case "show":
				Console.Write(Show());
				return;
			case "wait":
				float seconds;
				if (float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					RunFor(seconds);
				else
					Console.WriteLine("usage: wait SECONDS");
				return;
			case "tap":
				Tap(rest);
				break;
			case "type":
				InputField field = Active<InputField>().LastOrDefault();
				if (field == null)
				{
					Console.WriteLine("no input field is open");
					return;
				}
				field.Type(rest);
				break;
			case "click":
				Card card = FindCard(rest);
				if (card == null)
					return;
				card.OnPointerClick(new PointerEventData { position = ScreenPoint(card.transform.position) });
				break;
			case "drag":
				Drag(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
				break;
			default:
				Console.WriteLine("unknown command: " + verb + " (commands: show, tap LABEL, type TEXT, click CARD, drag CARD PILE, wait SECONDS, quit)");
				return;
		}
		Settle();
	}

	private void Tap(string label)
	{
		Selectable control = Active<Selectable>().LastOrDefault(c => (c is Button || c is Toggle) && string.Equals(Label(c), label, StringComparison.OrdinalIgnoreCase));
		// Invoke fires the listeners even when the button is not interactable, unlike a Unity
		// touch, which skips non-interactable controls.
		if (control is Button button)
			button.onClick.Invoke();
		else if (control is Toggle toggle)
			toggle.isOn = !toggle.isOn;
		else
			Console.WriteLine("no control labelled " + label);
	}

	private void Drag(string[] args)
	{
		Card card = args.Length == 2 ? FindCard(args[0]) : null;
		Stack pile = args.Length == 2 ? FindPile(args[1]) : null;
		if (card == null || pile == null)
		{
			Console.WriteLine("usage: drag CARD PILE, PILE one of c1..c4, f1..f4, t1..t8");
			return;
		}
		Vector3 drop = pile.transform.position;
		if (pile.Type == Stack.StackType.Tableau && pile.Last != null)
			drop = pile.Last.transform.position + Vector3.down * game.OFFSET_OPEN;
		card.OnBeginDrag(new PointerEventData { position = ScreenPoint(card.transform.position) });
		// A single drag step jumps straight to the drop point, where Unity sends OnDrag for every
		// pointer move.
		card.OnDrag(new PointerEventData { position = ScreenPoint(drop) });
		card.OnEndDrag(new PointerEventData { position = ScreenPoint(drop) });
	}

	// Runs frames until no card moves and the game is not busy: 0.5 s at least, 30 s at most.
	private void Settle()
	{
		for (float time = 0f; time < 30f && (time < 0.5f || game.Moving || Active<Card>().Any(c => c.Moving())); time += FRAME)
			Frame();
	}

	private void RunFor(float seconds)
	{
		for (int frame = 0; frame < Math.Round(seconds / FRAME); frame++)
			Frame();
	}

	// Frames run at once, but keep pace with the clock while a download is on, as on a device.
	private static void Frame()
	{
		Scene.Frame(FRAME);
		if (Scene.Downloading)
			Thread.Sleep(TimeSpan.FromSeconds(FRAME));
	}

	private static Vector2 ScreenPoint(Vector3 world)
	{
		return Camera.main.WorldToScreenPoint(world);
	}

	private static IEnumerable<T> Active<T>() where T : Component
	{
		return Scene.Objects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
	}

	private static Card FindCard(string name)
	{
		int rank = name.Length == 2 ? RANKS.IndexOf(char.ToUpper(name[0])) + 1 : 0;
		int suit = name.Length == 2 ? SUITS.IndexOf(char.ToUpper(name[1])) + 1 : 0;
		Card card = Active<Card>().FirstOrDefault(c => rank > 0 && suit > 0 && c.Face == suit * 100 + rank);
		if (card == null)
			Console.WriteLine("no card " + name + " (rank A23456789TJQK, suit CDSH)");
		return card;
	}

	private static Stack FindPile(string name)
	{
		int number;
		if (name.Length != 2 || !int.TryParse(name.Substring(1), out number))
			return null;
		int index = name[0] == 'c' ? -number : name[0] == 'f' ? number - 1 : name[0] == 't' ? number + 3 : int.MinValue;
		return Active<Stack>().FirstOrDefault(s => s.Index == index);
	}

	private static string PileName(Stack pile)
	{
		return pile.Type == Stack.StackType.FreeCell ? "c" + -pile.Index : pile.Type == Stack.StackType.Foundation ? "f" + (pile.Index + 1) : "t" + (pile.Index - 3);
	}

	// A control's label: the text inside it, else a text beside it on the same row, else its art's path after Images/,
	// else its name; a button with none of these, the dimmed overlay behind a view, is "outside".
	// A button with art of its own goes by its art, not by a title that happens to share its row.
	private static string Label(Component control)
	{
		Text inside = control.gameObject.transform.children.SelectMany(Descendants).Select(t => t.GetComponent<Text>()).FirstOrDefault(t => t != null && t.text.Length > 0);
		if (inside != null)
			return inside.text;
		Image image = control.GetComponent<Image>();
		string art = image != null && image.sprite != null && image.sprite.name != null && image.sprite.name.StartsWith("Images/") ? image.sprite.name.Substring("Images/".Length) : null;
		Transform self = control.transform;
		Text beside = self.Siblings().Where(t => t != self && t.localPosition.y == self.localPosition.y).Select(t => t.GetComponent<Text>()).FirstOrDefault(t => t != null && t.text.Length > 0);
		if (beside != null && (art == null || control is Toggle))
			return beside.text;
		return art ?? (control.gameObject.name != "New Game Object" ? control.gameObject.name : control is Button ? "outside" : null);
	}

	private static IEnumerable<Transform> Descendants(Transform node)
	{
		return new[] { node }.Concat(node.children.SelectMany(Descendants));
	}

	// The screen: every text shown, the controls' labels, then the piles bottom card first, a lit card marked *.
	private string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (Text text in Active<Text>().Where(t => t.enabled && t.text.Length > 0))
			screen.AppendLine(text.text);
		List<string> labels = new List<string>();
		foreach (Selectable control in Active<Selectable>().Where(c => c is Button || c is Toggle))
		{
			string label = Label(control);
			if (label != null)
				labels.Add("[" + label + (control is Toggle toggle ? (toggle.isOn ? ": on" : ": off") : "") + "]");
		}
		screen.AppendLine(string.Join(" ", labels));
		foreach (Stack pile in Active<Stack>().OrderBy(s => s.Type).ThenBy(s => Math.Abs(s.Index)))
		{
			IEnumerable<string> cards = pile.Cards.Select(c => "" + RANKS[c.Face % 100 - 1] + SUITS[c.Face / 100 - 1] + (c.Highlight.GetComponent<Image>().enabled ? "*" : ""));
			screen.Append(PileName(pile) + ": " + (pile.Cards.Length > 0 ? string.Join(" ", cards) : "-"));
			screen.Append(pile.Type == Stack.StackType.Tableau || pile.Index == -4 || pile.Index == 3 ? "\n" : "   ");
		}
		return screen.ToString();
	}
}
