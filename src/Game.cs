/*
 * Sets up the card table scene for this partial class and routes its menu bar. Awake derives the
 * virtual scene size, camera size and banner height from the screen, and it creates the two audio
 * sources. Start then loads settings and the top-ten records from SecurityPlayerPrefs, builds
 * every view through InitViews, counts launches, initialises ads, and either restores a saved game
 * or starts a new one. InitViews creates all table objects in code and keeps references in the
 * double-underscore fields that the other parts of the class use. OnMenu maps the four menu-bar
 * buttons to their screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public partial class Game : MonoBehaviour	
{
	private const string PROJECT_NAME = "FreeCell";
	private const string PROJECT_ID = "freecell";
	private const string PROJECT_VERSION = "1.2";

	private const string COMMON_FONT = "Fonts/Asap-Bold";
	private const string TITLE_FONT = "Fonts/Alegreya-ExtraBold";
	private const string THIN_FONT = "Fonts/Asap-Regular";

	private const string VENDOR_ID = "mileto";
	private const string APPLE_ID = "YOUR_APPLE_APP_ID"; // APPLE ID
	private const string APP_ID = "com.mileto.freecell"; // APP ID

	private const string CROSS_URL = "https://cross.games.example/cross/?title=mileto.freecell";
	private const string SERVER_URL = "https://dev5.games.example/freecell/?";
	
	private const string REVIEW_URL_IOS = "itms-apps://itunes.apple.com/app/idYOUR_APPLE_APP_ID";
	private const string REVIEW_URL_ANDROID = "market://details?id=com.mileto.freecell";

	/// <summary>
	/// Maps a game key to its store link. ShowGameMenu reads the solitaire, spider and pyramid
	/// keys, and the PROJECT_ID entry reuses the Android review link.
	/// </summary>
	private Dictionary<string, string> MOREGAMES_URL = new Dictionary<string,string>() {
		{ "solitaire", "market://details?id=com.mileto.solitaire"},
		{ PROJECT_ID, REVIEW_URL_ANDROID},
		{ "spider", "market://details?id=com.mileto.spider"},
		{ "pyramid", "market://details?id=com.mileto.pyramid"}		
	};

	/// <summary>
	/// S_WIDTH and S_HEIGHT are raw screen pixels. W_WIDTH and W_HEIGHT are scene units, sized so
	/// that the camera's view is exactly W_WIDTH by W_HEIGHT.
	/// </summary>
	private float S_WIDTH, S_HEIGHT;
	private float W_WIDTH, W_HEIGHT;
	/// <summary>
	/// This is the banner height in scene units. Bottom-anchored UI is lifted by this value plus 3
	/// so that it clears the banner.
	/// </summary>
	private float BANNER_HEIGHT;

	/// <summary>
	/// These are the highest theme indices; Start caps the stored theme choices at these values.
	/// </summary>
	private const int THEME_FACES = 6;
	private const int THEME_BACKS = 6;
	private const int THEME_BGS = 10;
	private float TABLEAU_OFFSET_OPEN = 40f;
	public float OFFSET_OPEN {
		get {
			return TABLEAU_OFFSET_OPEN;
		}
	}
	/// <summary>
	/// Returns -1 for left-handed play and 1 otherwise. InitViews multiplies the free cell and
	/// foundation x positions by it, which mirrors them across the centre.
	/// </summary>
	public int Direction {
		get {
			return (_left_handed)? -1:1;
		}
	}
	/// <summary>
	/// Writing false calls Resume each time, even when the game was not paused; writing true only
	/// stores the flag.
	/// </summary>
	public bool Paused {
		get {
			return _paused; 
		}
		set {
			_paused = value;
			if(!_paused) Resume();
		}
	}
	public bool Moving {
		get {
			return isMoving;
		}
	}

	public AudioClip buttonSound, cardSound, flipSound, stackSound, popupSound, winSound, bgSound;
	AudioSource audioSource, musicSource;

	GameObject gameView;	// GameView	
	GameObject panelView;	// PanelView
	GameObject bannerView;	// BannerView

	/// <summary>
	/// InitViews fills these arrays: 8 tableau stacks, 4 foundation stacks and 4 free cell stacks.
	/// </summary>
	Stack[] __tableau, __foundation, __freecell;
	List<Card> __cards;

	GameObject __deck, __bg, __particle;
	Text __score, __time, __move, __clock, __number;
	GameObject __autocollect, __hint;

	// Game Parameters
	List<int> _game;
	/// <summary>
	/// Start creates four empty lists in _foundation; _freecell is not allocated in this file.
	/// </summary>
	List<int>[] _foundation, _freecell;
	int _ads;

	bool _setting_changed;

	int _number, _score, _move;
	long _tick;
	int _limit;
	int _movables;

	float _timer_idle;

	int _theme_face, _theme_back, _theme_bg;

	/// <summary>
	/// Maps a record's timestamp to its score. After Start it holds at most 10 entries, all with
	/// positive scores and times in the past.
	/// </summary>
	Dictionary<DateTime, int> _records;

	bool _paused, _started;

	bool _left_handed;
	bool _auto_hint, _auto_collect;

	bool isSound, isMusic, isNoAD, isReview, isPlaying, isMoving, isCollecting;
	bool isAuthenticationChecked;

	string bannerLink;
	bool isBanner;

	PlayInfo playInfo;

    /// <summary>
    /// These are set in the inspector. Start passes androidGameId and enableTestMode to
    /// Advertisement.Initialize.
    /// </summary>
    [SerializeField] private string iosGameId;
    [SerializeField] private string androidGameId;
    [SerializeField] private bool enableTestMode;

    private int[] EASY_DEALS = new int[] {
        2, 5, 7, 8, 11, 26, 30, 33, 37,38, 51, 54, 
        56, 58, 59, 77, 79, 85, 87, 91, 94, 97, 98, 99, 
        103, 104, 105, 109, 113, 116, 134, 144, 150, 151, 
        155, 163, 164, 166, 173, 179, 180, 186, 195, 198, 
        892, 1012, 1081, 1150, 1529, 2508, 2514, 3178, 
        3225,3250, 4929, 5055, 5152, 5213, 5300, 5814, 
        5877,5907, 6749, 6893, 7018, 7058, 7167, 7807, 
        8355, 8471, 8961, 9998, 10772, 11863, 11987, 
        12392, 12411, 12676, 13214, 13464, 13532, 14014, 
        14624, 14826, 15140, 15196, 17772, 17871, 18026, 
        18150, 18427, 19951, 20533, 21657, 21900, 22663, 
        23328, 24176, 24919, 25001, 25904, 26719, 27121, 
        27853, 28856, 30329, 30418, 30584, 30755, 30849, 
        31185, 31316
    };

    void Awake() {
		// With zero gravity, any physics bodies in the scene do not fall.
		Physics.gravity = new Vector3(0.0f, 0.0f, 0.0f);

        // Store Screen Size
		S_WIDTH = Screen.width;
		S_HEIGHT = Screen.height;
        // Logs the screen height in density-independent units, using the same height * 160 / dpi
        // formula as the banner calculation below.
        Debug.Log(Screen.height * 160 / Screen.dpi);
        // Calculate Scene Size
        if (S_WIDTH / S_HEIGHT > 800.0f / 1423.0f) {			
			W_WIDTH = 1423.0f * (S_WIDTH / S_HEIGHT);
			W_HEIGHT = 1423.0f;
		} else {			
			W_WIDTH = 800.0f;
			W_HEIGHT = 800.0f * (S_HEIGHT / S_WIDTH);
		}
		// An orthographic size is half the visible height, so the camera shows exactly W_HEIGHT
		// scene units from top to bottom.
		Camera.main.orthographicSize = W_HEIGHT / 2.0f;

        // Calculate Banner Height
        float dpValue = Screen.height * 160 / Screen.dpi;
        if (dpValue > 720) {
			BANNER_HEIGHT = 90 * (Screen.dpi / 160) * (W_HEIGHT / Screen.height);
		} else {
			BANNER_HEIGHT = 50 * (Screen.dpi / 160) * (W_HEIGHT / Screen.height);
		}
        Debug.Log("BannerHeight: " + BANNER_HEIGHT);

        // FPS as 60
        Application.targetFrameRate = 60;
		if(S_HEIGHT > 1000.0f) {
			Time.fixedDeltaTime = 1.0f / 200;
		} else {
			Time.fixedDeltaTime = 1.0f / 200;
		}

        // Initialize Audio
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;
		musicSource.loop = true;
		musicSource.volume = 0.25f;
		musicSource.clip = bgSound; 

        //Authenticate User into Google Play for Rankings & Achievements
        GooglePlayGames.PlayGamesPlatform.Activate();
		// Awake runs before Start increments OpenCount, so sign-in is attempted only from the
		// second launch on. The callback records only that the attempt finished, whatever its
		// result.
		if(SecurityPlayerPrefs.GetInt("OpenCount", 0) > 0) {
			Social.localUser.Authenticate((bool success) => {
				isAuthenticationChecked = true;
			});
		}
        
    }

	void Start() {
		// Load Settings from SecurityPlayerPrefs
		isSound = bool.Parse(SecurityPlayerPrefs.GetString("isSound", true.ToString()));
		isMusic = bool.Parse(SecurityPlayerPrefs.GetString("isMusic", true.ToString()));
		isReview = bool.Parse(SecurityPlayerPrefs.GetString("isReview" + PROJECT_VERSION, false.ToString()));
		isNoAD = false;
		_ads = 0;
		_left_handed = bool.Parse(SecurityPlayerPrefs.GetString("LeftHanded", false.ToString()));
		_auto_hint = false;
		_auto_collect = bool.Parse(SecurityPlayerPrefs.GetString("AutoCollect", true.ToString()));
		// Theme indices are only capped from above. For example, a stored face theme of 9 becomes
		// 6, and a missing one defaults to 1.
		_theme_face = Mathf.Min(SecurityPlayerPrefs.GetInt("ThemeFace", 1), THEME_FACES);
		_theme_back = Mathf.Min(SecurityPlayerPrefs.GetInt("ThemeBack", 1), THEME_BACKS);
		_theme_bg = Mathf.Min(SecurityPlayerPrefs.GetInt("ThemeBG", 1), THEME_BGS);

        _records = new Dictionary<DateTime, int>();
        // Records are stored as "score@time" entries joined by '|'. An empty string splits into
        // one entry without '@', so it is skipped. An entry with unparsable text makes int.Parse
        // or DateTime.Parse throw.
        string[] record_strs = SecurityPlayerPrefs.GetString("Records", string.Empty).Split('|');
        for (int i = 0; i < record_strs.Length; i++) {
			string[] s1 = record_strs[i].Split('@');
			if (s1.Length < 2) continue;
			
			DateTime t = DateTime.Parse(s1[1]);
			int r = int.Parse(s1[0]);
			// Drops entries with non-positive scores, entries whose time is not yet reached, and
			// any later entry that repeats a timestamp already added.
			if(r > 0 && t < DateTime.UtcNow && !_records.ContainsKey(t)) {
				_records.Add(t, r);
			}
		}
		// Keeps the 10 highest scores; when scores tie, OrderByDescending keeps the earlier
		// entries first.
		_records = _records.OrderByDescending(pair => pair.Value).Take(10).ToDictionary(pair => pair.Key, pair => pair.Value);

		// Initialize Game Data
		_game = new List<int>();
		_foundation = new List<int>[4];
		for (int i = 0; i < 4; i++) {
			_foundation[i] = new List<int>();
		}

		// Load Views
		gameView = GameObject.Find("GameView");
		panelView = GameObject.Find("PanelView");
		bannerView = GameObject.Find("BannerView");

		InitViews();
		// The launch counter is read before the increment, so the banner request is skipped on the
		// first launch, as sign-in is in Awake.
		int open_count = SecurityPlayerPrefs.GetInt("OpenCount", 0);
		if(open_count > 0) StartCoroutine(WWWBannerInfo());
		SecurityPlayerPrefs.SetInt("OpenCount", open_count + 1);

		// Start Play BGM;
		if(isMusic) musicSource.PlayDelayed(0.5f);


        // Ads Initialization
        string gameId = androidGameId;

		if (string.IsNullOrEmpty(gameId)) {
			Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
		} else if (!Advertisement.isSupported) {
			Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
		} else if (Advertisement.isInitialized) {
			Debug.Log("Unity Ads is already initialized.");			
		} else {
			Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, enableTestMode ? "enabled" : "disabled"));
			Advertisement.Initialize(gameId, enableTestMode);
		}


		// Falls back to a new deal, StartGame(true, 0), when there is no play info or LoadGame
		// reports failure.
		LoadPlayInfo();
		if(playInfo == null) {
			StartGame(true, 0);
		} else {
			if(!LoadGame()) StartGame(true, 0);
		}
	}

	/// <summary>
	/// Builds every table view. The first root, under panelView, holds the background, the star
	/// particles and the clock. The second, under gameView, holds the HUD text, the deck, all
	/// piles, the menu bar, the auto-collect button and the number label.
	/// </summary>
	void InitViews() {
		GameObject go, text, cardPile;
		
		GameObject panel = new GameObject();
		panel.transform.SetParent(panelView.transform, false);
		panel.transform.localPosition = new Vector3(0f, 0f, 0f);

		// Background
		GameObject bg = new GameObject();
		// The theme index is formatted with two digits, so theme 3 loads "bg_03".
		bg.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/Backgrounds/bg_" + (_theme_bg).ToString("D2"));
		bg.GetComponent<Image>().SetNativeSize();
		bg.transform.SetParent(panel.transform, false);
		// Scales the background to cover the scene by taking the larger of the two ratios. An 800
		// by 1423 image in a 1067.25 by 1423 scene scales by about 1.334, and its top and bottom
		// overflow.
		bg.transform.localScale = Vector3.one * Mathf.Max(W_WIDTH / bg.GetComponent<RectTransform>().rect.size.x, W_HEIGHT / bg.GetComponent<RectTransform>().rect.size.y);
		__bg = bg;

		// Star Particle System
		GameObject particle = new GameObject();
		// The emitter is stopped at creation and does not loop, so it only emits when something
		// plays it: a 0.5 s burst at 100 particles per second. Sorting order 1 draws it above the
		// background.
		particle.AddComponent<ParticleSystem>().Stop();
		particle.GetComponent<ParticleSystemRenderer>().material = Resources.Load<Material>("star");
		particle.GetComponent<ParticleSystemRenderer>().sortingOrder = 1;
		var main_particle = particle.GetComponent<ParticleSystem>().main;
		var emission_particle = particle.GetComponent<ParticleSystem>().emission;
		var shape_particle = particle.GetComponent<ParticleSystem>().shape;
		main_particle.playOnAwake = false;
		main_particle.startSize = 20.0f;
		main_particle.startSpeed = 200.0f;
		main_particle.startLifetime = 0.5f;
		main_particle.duration = 0.5f;
		main_particle.loop = false;
		emission_particle.rateOverTime = 100.0f;
		shape_particle.radius = 50.0f;
		shape_particle.shapeType = ParticleSystemShapeType.ConeVolumeShell;
		particle.transform.SetParent(panel.transform, false);
		particle.transform.localPosition = new Vector3(-298f, W_HEIGHT / 2f - 150f, 0f);
		__particle = particle;

		// Clock
		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = "";
		text.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text>().color = Color.white;
		text.GetComponent<Text>().fontSize = 30;
		text.GetComponent<RectTransform>().offsetMax = new Vector2(200.0f / 2, 60.0f / 2);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-200.0f / 2, -60.0f / 2 - 20);
		text.transform.SetParent(panel.transform, false);
		// Right-aligns the 200-unit-wide clock so that its right edge is 20 units from the scene's
		// right edge, 30 units below the top.
		text.transform.localPosition = new Vector3((W_WIDTH / 2f) - 200f / 2 - 20f, W_HEIGHT / 2f - 30f, 0f);
		__clock = text.GetComponent<Text>();

		panel = new GameObject();
		panel.transform.SetParent(gameView.transform, false);
		panel.transform.localPosition = new Vector3(0f, 0f, 0f);

		// Time
		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = "Time: ";
		text.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text>().color = Color.white;
		text.GetComponent<Text>().fontSize = 30;
		text.AddComponent<Outline>();
		text.GetComponent<RectTransform>().offsetMax = new Vector2(180.0f / 2, 100.0f / 2);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-180.0f / 2, -100.0f / 2);
		text.transform.SetParent(panel.transform, false);
		// Time, Score and Move share one row 70 units below the top, at x = -W_WIDTH/3, 30 and
		// +W_WIDTH/3.
		text.transform.localPosition = new Vector3((-W_WIDTH / 3f), W_HEIGHT / 2f - 70f, 0f);
		__time = text.GetComponent<Text>();
		
		// Score
		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = "Score: 0";
		text.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text>().color = Color.white;
		text.GetComponent<Text>().fontSize = 30;
		text.AddComponent<Outline>();
		text.GetComponent<RectTransform>().offsetMax = new Vector2(240.0f / 2, 100.0f / 2);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-240.0f / 2, -100.0f / 2);
		text.transform.SetParent(panel.transform, false);
		text.transform.localPosition = new Vector3(30f, W_HEIGHT / 2f - 70f, 0f);
		__score = text.GetComponent<Text>();
		
		// Move
		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = "Move: 0";
		text.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text>().color = Color.white;
		text.GetComponent<Text>().fontSize = 30;
		text.AddComponent<Outline>();
		text.GetComponent<RectTransform>().offsetMax = new Vector2(180.0f / 2, 100.0f / 2);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-180.0f / 2, -100.0f / 2);
		text.transform.SetParent(panel.transform, false);
		text.transform.localPosition = new Vector3((W_WIDTH / 3f), W_HEIGHT / 2f - 70f, 0f);
		__move = text.GetComponent<Text>();

		// Deck
		__deck = new GameObject();
		__deck.transform.SetParent(panel.transform, false);
		// The deck sits 200 units above the top edge, outside the camera's half-height of
		// W_HEIGHT/2, so it starts off screen.
		__deck.transform.localPosition = new Vector3(0.0f, W_HEIGHT / 2f + 200f, 0.0f);

        // Freecell
        __freecell = new Stack[4];
		for (int i = 0; i < 4; i++) {
			cardPile = new GameObject();
			cardPile.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/card_bg");
			cardPile.GetComponent<Image>().type = Image.Type.Sliced;
			cardPile.GetComponent<RectTransform>().offsetMax = new Vector2(100.0f / 2, 150.0f / 2);
			cardPile.GetComponent<RectTransform>().offsetMin = new Vector2(-100.0f / 2, -150.0f / 2);
			cardPile.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
			cardPile.transform.SetParent(panel.transform, false);
			// With Direction 1, free cells 0 to 3 sit at x = -340.5, -245.5, -150.5 and -55.5, all
			// left of centre. Left-handed play negates these values.
			cardPile.transform.localPosition = new Vector3(((i - 3.5f) * 95f - 8f) * Direction, W_HEIGHT / 2f - 180f, 0.0f);
			
			// Pile IDs are -1 to -4 for the free cells, 0 to 3 for the foundations and 4 to 11 for
			// the tableau.
			__freecell[i] = cardPile.AddComponent<Stack>().Init(-i - 1);
		}	
		
		// Foundation
		__foundation = new Stack[4];
		for (int i = 0; i < 4; ++i) {
			cardPile = new GameObject();
			cardPile.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/card_foundation");
			cardPile.GetComponent<Image>().type = Image.Type.Sliced;
			cardPile.GetComponent<RectTransform>().offsetMax = new Vector2(100.0f / 2, 150.0f / 2);
			cardPile.GetComponent<RectTransform>().offsetMin = new Vector2(-100.0f / 2, -150.0f / 2);
			cardPile.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
			cardPile.transform.SetParent(panel.transform, false);
			// Foundations mirror the free cells: with Direction 1, foundations 0 to 3 sit at x =
			// 340.5, 245.5, 150.5 and 55.5.
			cardPile.transform.localPosition = new Vector3((-(i - 3.5f) * 95f + 8f) * Direction, W_HEIGHT / 2f - 180f, 0.0f);

            __foundation[i] = cardPile.AddComponent<Stack>().Init(i);
		}

		// Card Piles
		__tableau = new Stack[8];
		for (int i = 0; i < 8; i++) {
            cardPile = new GameObject();
            cardPile.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/cardb_bot");
            cardPile.GetComponent<Image>().SetNativeSize();
            cardPile.transform.SetParent(panel.transform, false);
			// The eight tableau columns are 97.25 units apart and centred, from x = -340.375 to
			// 340.375. They ignore Direction.
			cardPile.transform.localPosition = new Vector3((i - 3.5f) * 97.25f, W_HEIGHT / 2f - 350f, 0.0f);
		
			__tableau[i] = cardPile.AddComponent<Stack>().Init(4 + i);
		}

		// Menu
		go = new GameObject();
		go.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/menubar");
		go.GetComponent<Image>().type = Image.Type.Sliced;
		go.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2f, 123f / 2);
		go.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2f, -123f / 2);
		go.transform.SetParent(panel.transform, false);
		// The 123-unit menu bar's bottom edge sits 3 units above the banner, matching the pause
		// menu's offset.
		go.transform.localPosition = new Vector3(0.0f, -W_HEIGHT / 2f + 123f / 2 + BANNER_HEIGHT + 3f, 0.0f);

		for(int i = 0, c = 4; i < c; i++) {
			// C# for-loops share one loop variable across iterations, so the value is copied into
			// a per-iteration local. Without the copy, every button's closure would see the final
			// value of i.
			int menu_id = i + 1;
			GameObject button = new GameObject();
			button.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/btn_0" + (i + 1));
			button.GetComponent<Image>().SetNativeSize();
			button.AddComponent<Button>().image = button.GetComponent<Image>();
			button.GetComponent<Button>().onClick.AddListener(() => {
				PlaySound(buttonSound, 1f, 0f);
				OnMenu(menu_id);				
			});
			button.transform.SetParent(go.transform, false);
			// Centres each button in one of four equal columns: with W_WIDTH 800, the x values are
			// -300, -100, 100 and 300.
			button.transform.localPosition = new Vector3((i - (c - 1)/2f) * W_WIDTH / c, 0.0f, 0.0f);
		}

		// Auto Collect
		go = new GameObject();
		go.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_orange");
		go.GetComponent<Image>().type = Image.Type.Sliced;
		go.AddComponent<Outline>();
		go.GetComponent<RectTransform>().offsetMax = new Vector2(360.0f / 2, 80.0f / 2);
		go.GetComponent<RectTransform>().offsetMin = new Vector2(-360.0f / 2, -80.0f / 2);
		go.AddComponent<Button>().image = go.GetComponent<Image>();
		go.GetComponent<Button>().onClick.AddListener(() => {
			StartCoroutine(AutoCollect(true));
		});
		go.transform.SetParent(panel.transform, false);
		go.transform.localPosition = new Vector3(0.0f, -300f, 0.0f);

		// Text
		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = "AUTO COLLECT";
		text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		text.GetComponent<Text>().color = Color.white;
		text.GetComponent<Text>().fontSize = 40;
		text.AddComponent<Outline>();
		text.GetComponent<RectTransform>().offsetMax = new Vector2(300.0f / 2, 100.0f / 2);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-300.0f / 2, -100.0f / 2);
		text.transform.SetParent(go.transform, false);

		__autocollect = go;
		// The auto-collect button is built hidden; clicking it starts the AutoCollect(true)
		// coroutine.
		go.SetActive(false);

		// Number
		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.5f);
		text.GetComponent<Text>().fontSize = 35;
		text.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2f - 10.0f, 50.0f / 2);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2f + 10.0f, -50.0f / 2);
		text.transform.SetParent(panel.transform, false);
		// Puts the 50-unit-tall number label directly on top of the menu bar: the bar's top edge
		// plus half the label's height.
		text.transform.localPosition = new Vector3(0.0f, -W_HEIGHT / 2f + 123f + BANNER_HEIGHT + 3f + 50f / 2, 0.0f);
		__number = text.GetComponent<Text>();	
	}
    
    /// <summary>
    /// Ignores menu clicks while cards are moving. Otherwise it hides any hint and resets the idle
    /// timer before opening screen 1 to 4; any other ID only does that reset.
    /// </summary>
    void OnMenu(int menu_id) {
		if(isMoving) return;
		HideHint ();
		_timer_idle = 0.0f;

		if(menu_id == 1) {
			ShowSettings();
		} else if(menu_id == 2) {
			ShowThemeMenu();
		} else if(menu_id == 3) {
			ShowGameMenu();
		} else if(menu_id == 4) {
			PopMoveInfo();
		}
	}
}
