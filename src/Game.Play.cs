/*
 * Runs one FreeCell game inside the Game component: dealing a numbered or random deck, restoring a
 * saved game, hinting, scoring moves, auto-collecting to the foundations, detecting the win and
 * playing the win effect. Cards are encoded as suit * 100 + rank, so Face % 100 is the rank from 1
 * to 13 and Face / 100 is the suit, and suits with the same parity share a colour. StartGame or
 * LoadGame builds the Card objects. SetCards animates the deal, after which each move reports back
 * through OnCardMoved. OnCardMoved updates score and history, may start AutoCollect, and calls
 * CheckGameOver, which launches GameOver once every card is on the foundations. The isMoving,
 * isCollecting and isPlaying flags keep these coroutines from overlapping.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Clears every stored statistic. The best move count and best time are deleted rather than set
	/// to 0, so they read as absent instead of as a zero record.
	/// </summary>
	private void RemoveStats() {
		SecurityPlayerPrefs.SetInt("TotalWinCount", 0);
		SecurityPlayerPrefs.SetInt("TotalPlayCount", 0);
		SecurityPlayerPrefs.DeleteKey("BestMove");
		SecurityPlayerPrefs.DeleteKey("BestTime");
		SecurityPlayerPrefs.SetInt("BestScore", 0);
		SecurityPlayerPrefs.SetInt("WinningStreak", 0);
		SecurityPlayerPrefs.SetInt("LongestWinningStreak", 0);
	}
	
	/// <summary>
	/// Lights the first useful move found, in this priority: a tableau top to a foundation, a free
	/// cell to a foundation, a free cell to a tableau column (an empty column always qualifies),
	/// then a run of tableau cards to another column. In the first three passes offset stays 0, so
	/// the highlight covers a single card. The stack is raised to the last sibling so its highlight
	/// draws above the other stacks.
	/// </summary>
	private void ShowHint() {
		for (int column = 0; column < __tableau.Length; column++) {
			if (__tableau[column].Cards.Length <= 0) {
				continue;
			}
			int offset = 0;
			for (int foundation = 0; foundation < __foundation.Length; foundation++) {
				// A foundation accepts an ace when empty, otherwise only the next rank of the same
				// suit. For example, 305 (suit 3, rank 5) goes onto 304.
				if ((__foundation[foundation].Last == null && __tableau[column].Last.Face % 100 == 1) || (__foundation[foundation].Last != null && __tableau[column].Last.Face % 100 == __foundation[foundation].Last.Face % 100 + 1 && __tableau[column].Last.Face / 100 == __foundation[foundation].Last.Face / 100)) {
					__tableau[column].transform.SetAsLastSibling();
					__hint = __tableau[column].Last.Highlight;
					__hint.GetComponent<RectTransform>().offsetMax = new Vector2(53f, 77f + offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.GetComponent<RectTransform>().offsetMin = new Vector2(-53f, -77f - offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.transform.localPosition = new Vector2(0f, -offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.GetComponent<Image>().enabled = true;
					Debug.Log("Foundation:" + foundation);
					return;
				}
			}
		}
		for (int cell = 0; cell < __freecell.Length; cell++) {
			if (__freecell[cell].Cards.Length <= 0) {
				continue;
			}
			int offset = 0;
			for (int foundation = 0; foundation < __foundation.Length; foundation++) {
				if ((__foundation[foundation].Last == null && __freecell[cell].Last.Face % 100 == 1) || (__foundation[foundation].Last != null && __freecell[cell].Last.Face % 100 == __foundation[foundation].Last.Face % 100 + 1 && __freecell[cell].Last.Face / 100 == __foundation[foundation].Last.Face / 100)) {
					__freecell[cell].transform.SetAsLastSibling();
					__hint = __freecell[cell].Last.Highlight;
					__hint.GetComponent<RectTransform>().offsetMax = new Vector2(53f, 77f + offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.GetComponent<RectTransform>().offsetMin = new Vector2(-53f, -77f - offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.transform.localPosition = new Vector2(0f, -offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.GetComponent<Image>().enabled = true;
					Debug.Log("Foundation:" + foundation);
					return;
				}
			}
		}
		for (int cell = 0; cell < __freecell.Length; cell++) {
			if (__freecell[cell].Cards.Length <= 0) {
				continue;
			}
			int offset = 0;
			for (int target = 0; target < __tableau.Length; target++) {
				// Tableau building needs the next lower rank of the other colour: 207 can go on
				// 308 because 2 and 3 differ in parity, but not on 408.
				if ((__tableau[target].Last == null) || (__tableau[target].Last != null && __tableau[target].Last.Face % 100 == __freecell[cell].Last.Face % 100 + 1 && __tableau[target].Last.Face / 100 % 2 != __freecell[cell].Last.Face / 100 % 2)) {
					__freecell[cell].transform.SetAsLastSibling();
					__hint = __freecell[cell].Last.Highlight;
					__hint.GetComponent<RectTransform>().offsetMax = new Vector2(53f, 77f + offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.GetComponent<RectTransform>().offsetMin = new Vector2(-53f, -77f - offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.transform.localPosition = new Vector2(0f, -offset * TABLEAU_OFFSET_OPEN / 2f);
					__hint.GetComponent<Image>().enabled = true;
					Debug.Log("Freecell>Tableau:" + target);
					return;
				}
			}
		}
		// These counts set how many cards can move as one unit. The loops assume exactly 4 free
		// cells and 8 columns.
		int emptyCells = 0;
		int emptyColumns = 0;
		for (int cell = 0; cell < 4; cell++) {
			if (__freecell[cell].Last == null) {
				emptyCells++;
			}
		}
		for (int column = 0; column < 8; column++) {
			if (__tableau[column].Last == null) {
				emptyColumns++;
			}
		}
		for (int from = 0; from < __tableau.Length; from++) {
			if (__tableau[from].Cards.Length <= 0) {
				continue;
			}
			for (int index = 0; index < __tableau[from].Cards.Length; index++) {
				if (!__tableau[from].Cards[index].Movable) {
					continue;
				}
				// above is the number of cards stacked on the chosen card. With 2 empty cells and
				// 1 empty column the limit is (1+2)*(1+1) = 6 cards, so above must stay below 6.
				int above = __tableau[from].Cards.Length - index - 1;
				if (above >= (1 + emptyCells) * (1 + emptyColumns)) {
					continue;
				}
				for (int to = 0; to < __tableau.Length; to++) {
					// An empty destination column cannot also serve as temporary space, so the
					// limit drops to (1+emptyCells)*emptyColumns. With 2 empty cells and 1 empty
					// column, above must be under 3 for such a move.
					if (to != from && (__tableau[to].Cards.Length > 0 || above < (1 + emptyCells) * emptyColumns) && ((__tableau[to].Last == null) || (__tableau[to].Last != null && __tableau[to].Last.Face % 100 == __tableau[from].Cards[index].Face % 100 + 1 && __tableau[to].Last.Face / 100 % 2 != __tableau[from].Cards[index].Face / 100 % 2))) {
						// Skips the move when the card beneath the run already has the same rank
						// and colour as the target's top card. Moving there would only shift the
						// run onto an equivalent card.
						if (index <= 0 || __tableau[to].Last == null || __tableau[to].Last.Face % 100 != __tableau[from].Cards[index - 1].Face % 100 || __tableau[to].Last.Face / 100 % 2 != __tableau[from].Cards[index - 1].Face / 100 % 2) {
							__tableau[from].transform.SetAsLastSibling();
							__hint = __tableau[from].Cards[index].Highlight;
							// The highlight grows by above * TABLEAU_OFFSET_OPEN / 2 at top and
							// bottom and its centre shifts down by the same amount. It then spans
							// from the chosen card to the last card on top of it; with above = 2
							// it grows by one full offset in each direction.
							__hint.GetComponent<RectTransform>().offsetMax = new Vector2(53f, 77f + above * TABLEAU_OFFSET_OPEN / 2f);
							__hint.GetComponent<RectTransform>().offsetMin = new Vector2(-53f, -77f - above * TABLEAU_OFFSET_OPEN / 2f);
							__hint.transform.localPosition = new Vector2(0f, -above * TABLEAU_OFFSET_OPEN / 2f);
							__hint.GetComponent<Image>().enabled = true;
							Debug.Log("Tableau:" + to);
							return;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the current highlight off and restores its base 106 by 154 size. This undoes the
	/// stretching ShowHint applies for multi-card runs.
	/// </summary>
	public void HideHint() {
		if (__hint != null && __hint.GetComponent<Image>() != null) {
			__hint.GetComponent<Image>().enabled = false;
			__hint.GetComponent<RectTransform>().offsetMax = new Vector2(53f, 77f);
			__hint.GetComponent<RectTransform>().offsetMin = new Vector2(-53f, -77f);
		}
	}

	/// <summary>
	/// With always set, an ad is shown on every call. Otherwise _ads is incremented, and
	/// short-circuiting means only on these calls, and an ad appears on every fifth one. A loaded
	/// interstitial is preferred, with the "video" placement as fallback.
	/// </summary>
	private void ShowBetweenGames(bool win, bool always = true) {
		if (!isNoAD && (always || ++_ads % 5 == 0)) {
			GoogleMobileAdsScript component = gameObject.GetComponent<GoogleMobileAdsScript>();
			if (component.isActiveAndEnabled && component.IsInterstitialLoaded) {
				component.ShowInterstitial();
			} else if (Advertisement.IsReady("video")) {
				Debug.Log("Advertisement.IsReady");
				Advertisement.Show("video");
			}
		}
		// Range(0, 99) returns 0 to 98, so the rating prompt appears on about 20 of 99 wins, and
		// only after more than 10 counted plays.
		if (win && !isReview && UnityEngine.Random.Range(0, 99) < 20 && SecurityPlayerPrefs.GetInt("TotalPlayCount", 0) > 10) {
			ShowConfirm("Enjoying FreeCell?", "Please rate us or \nleave us a review!!\n<size=60><color=#ff9900>★★★★★</color></size>", "Rate Now", "Later", delegate {
				OnReview();
			});
		}
	}
	
	/// <summary>
	/// Rebuilds a saved game from playInfo. It returns false if the data is not a full 52-card deck
	/// and status list, or if the saved game was already won. Status entries map stack -1 to -4
	/// onto the free cells, 0 to 3 onto the foundations and 4 to 11 onto the tableau columns, and
	/// place orders the cards within each stack.
	/// </summary>
	private bool LoadGame() {
		if (playInfo == null || playInfo.status == null || playInfo.deck == null || playInfo.deck.Length != 52 || playInfo.status.Length != 52) {
			return false;
		}
		_score = playInfo.score;
		_tick = playInfo.tick;
		_move = playInfo.move;
		_number = playInfo.number;
		// The timer stays paused, and a game counts as started only if moves were already made, so
		// Resume does not count a play twice for a game already in progress.
		_paused = true;
		_started = playInfo.move > 0;
		__score.text = "Score : " + _score.ToString("N0");
		__move.text = "Move : " + _move;
		// _tick is divided by 10,000,000 to get seconds; for example 1,250,000,000 gives 125
		// seconds, shown as "2:05".
		__time.text = "Time : " + _tick / 10000000 / 60 + ":" + (_tick / 10000000 % 60).ToString("D2");
		if (_number > 0) {
			__number.text = "#" + _number.ToString("N0");
		}
		_game = playInfo.deck.ToList();
		for (int i = 0; i < 4; i++) {
			__freecell[i].Clear();
		}
		for (int i = 0; i < 4; i++) {
			__foundation[i].Clear();
		}
		for (int i = 0; i < 8; i++) {
			__tableau[i].Clear();
		}
		List<CardInfo> cellCards = new List<CardInfo>();
		for (int i = 0; i < playInfo.status.Length; i++) {
			if (playInfo.status[i].stack == -1) {
				cellCards.Add(playInfo.status[i]);
			}
		}
		cellCards = cellCards.OrderBy((CardInfo x) => x.place).ToList();
		List<CardInfo>[] foundationInfos = new List<CardInfo>[4];
		for (int foundation = 0; foundation < 4; foundation++) {
			foundationInfos[foundation] = new List<CardInfo>();
			for (int n = 0; n < playInfo.status.Length; n++) {
				if (playInfo.status[n].stack == foundation) {
					foundationInfos[foundation].Add(playInfo.status[n]);
				}
			}
			foundationInfos[foundation] = foundationInfos[foundation].OrderBy((CardInfo x) => x.place).ToList();
		}
		// A save whose four foundations all hold 13 cards is a finished game. Its history is
		// cleared and false is returned instead of restoring it.
		if (foundationInfos[0].Count == 13 && foundationInfos[1].Count == 13 && foundationInfos[2].Count == 13 && foundationInfos[3].Count == 13) {
			ClearHistory();
			return false;
		}
		List<CardInfo>[] freecellInfos = new List<CardInfo>[4];
		for (int cell = 0; cell < 4; cell++) {
			freecellInfos[cell] = new List<CardInfo>();
			for (int n = 0; n < playInfo.status.Length; n++) {
				if (playInfo.status[n].stack == -cell - 1) {
					freecellInfos[cell].Add(playInfo.status[n]);
				}
			}
			freecellInfos[cell] = freecellInfos[cell].OrderBy((CardInfo x) => x.place).ToList();
		}
		List<CardInfo>[] tableauInfos = new List<CardInfo>[8];
		for (int column = 0; column < 8; column++) {
			tableauInfos[column] = new List<CardInfo>();
			for (int n = 0; n < playInfo.status.Length; n++) {
				if (playInfo.status[n].stack == column + 4) {
					tableauInfos[column].Add(playInfo.status[n]);
				}
			}
			tableauInfos[column] = tableauInfos[column].OrderBy((CardInfo x) => x.place).ToList();
		}
		__cards = new List<Card>();
		for (int cell = 0; cell < 4; cell++) {
			for (int place = 0; place < freecellInfos[cell].Count; place++) {
				GameObject cardObject = new GameObject();
				// Each card keeps its index into _game, which the deck lookup here uses to recover
				// its face value.
				cardObject.AddComponent<Card>().Init(freecellInfos[cell][place].index, _game[freecellInfos[cell][place].index], this, _theme_face);
				cardObject.transform.SetParent(__freecell[cell].transform, false);
				__freecell[cell].Add(cardObject.GetComponent<Card>(), false, true);
				__cards.Add(cardObject.GetComponent<Card>());
			}
		}
		for (int foundation = 0; foundation < 4; foundation++) {
			for (int place = 0; place < foundationInfos[foundation].Count; place++) {
				GameObject cardObject = new GameObject();
				cardObject.AddComponent<Card>().Init(foundationInfos[foundation][place].index, _game[foundationInfos[foundation][place].index], this, _theme_face);
				cardObject.transform.SetParent(__foundation[foundation].transform, false);
				__foundation[foundation].Add(cardObject.GetComponent<Card>(), false, true);
				__cards.Add(cardObject.GetComponent<Card>());
			}
		}
		for (int column = 0; column < 8; column++) {
			for (int place = 0; place < tableauInfos[column].Count; place++) {
				GameObject cardObject = new GameObject();
				cardObject.AddComponent<Card>().Init(tableauInfos[column][place].index, _game[tableauInfos[column][place].index], this, _theme_face);
				cardObject.transform.SetParent(__tableau[column].transform, false);
				// Cards after the first are placed one TABLEAU_OFFSET_OPEN below the previous
				// card. Free cell and foundation cards stay at their stack's origin, stacked on
				// top of each other.
				if (place > 0) {
					cardObject.transform.localPosition = __tableau[column].Last.transform.localPosition + Vector3.down * TABLEAU_OFFSET_OPEN;
					cardObject.GetComponent<Card>().SetPosition(cardObject.transform.localPosition);
				}
				__tableau[column].Add(cardObject.GetComponent<Card>(), false, true);
				__cards.Add(cardObject.GetComponent<Card>());
			}
		}
		isPlaying = true;
		return true;
	}
	
	/// <summary>
	/// A nonzero mode replays a specific deal number; otherwise a number is picked from the
	/// player's record. The current deck is reused when new_game is false and _game already holds
	/// 52 cards, which restarts the same deal.
	/// </summary>
	private void StartGame(bool new_game, int mode = 0) {
		isMoving = true;
		ClearHistory();
		_score = 0;
		_tick = 0L;
		_move = 0;
		_paused = true;
		_started = false;
		__score.text = "Score : " + _score.ToString("N0");
		__move.text = "Move : " + _move;
		__time.text = "Time : 0:00";
		if (_game.Count != 52 || new_game) {
			_game.Clear();
			List<int> source = new List<int>();
			if (mode <= 0) {
				// Easy deals are used for the first 3 plays, or half the time when the win rate is
				// under 5%. The count check comes first, so the division never runs with a play
				// count of 0.
				if (SecurityPlayerPrefs.GetInt("TotalPlayCount", 0) < 3 || ((float)SecurityPlayerPrefs.GetInt("TotalWinCount", 0) / SecurityPlayerPrefs.GetInt("TotalPlayCount", 0) < 0.05f && UnityEngine.Random.Range(0, 100) < 50)) {
					_number = EASY_DEALS[UnityEngine.Random.Range(0, EASY_DEALS.Length)];
				} else if (SecurityPlayerPrefs.GetInt("TotalWinCount", 0) < 100) {
					_number = UnityEngine.Random.Range(0, 32000) + 1;
				} else {
					_number = UnityEngine.Random.Range(0, 1000000) + 1;
				}
			} else {
				// Folds any requested number into 1 to 1,000,000; for example mode 1,000,001
				// becomes deal 1.
				_number = (mode - 1) % 1000000 + 1;
			}
			__number.text = "#" + _number.ToString("N0");
			if (_number > 0) {
				RNG rng = new RNG(_number);
				// The source deck is ordered by rank, then by suit in the order 1, 2, 4, 3, so
				// source[4 * (rank - 1) + j] holds suit suits[j].
				int[] suits = new int[4] { 1, 2, 4, 3 };
				for (int i = 0; i < 13; i++) {
					for (int j = 0; j < 4; j++) {
						source.Add(suits[j] * 100 + i + 1);
					}
				}
				// Draws without replacement: the card at the picked index is taken and the last
				// unused card fills its slot. The same deal number therefore always yields the
				// same deck, provided RNG is deterministic for a seed.
				for (int remaining = 51; remaining >= 0; remaining--) {
					int index = rng.Next() % (remaining + 1);
					_game.Add(source[index]);
					source[index] = source[remaining];
				}
			} else {
				for (int i = 0; i < 4; i++) {
					for (int j = 0; j < 13; j++) {
						source.Add((i + 1) * 100 + j + 1);
					}
				}
				while (source.Count > 0) {
					int pick = UnityEngine.Random.Range(0, source.Count - 1);
					// While the first 26 cards are drawn, a picked ace is redrawn with about even
					// odds. Early cards end up deepest in the columns, so aces are buried less
					// often.
					if (_game.Count < 26 && source[pick] % 100 == 1 && UnityEngine.Random.Range(0, 99) < 50) {
						pick = UnityEngine.Random.Range(0, source.Count - 1);
					}
					_game.Add(source[pick]);
					source.RemoveAt(pick);
				}
			}
		}
		// New Card objects start on the deck; SetCards then moves them into the columns.
		__cards = new List<Card>();
		for (int i = 0; i < _game.Count; i++) {
			GameObject cardObject = new GameObject();
			cardObject.AddComponent<Card>().Init(i, _game[i], this, _theme_face);
			cardObject.transform.SetParent(__deck.transform, false);
			__cards.Add(cardObject.GetComponent<Card>());
		}
		HideHint();
		StartCoroutine(SetCards());
	}
	
	/// <summary>
	/// Deals with animation: card i goes to column i % 8, so columns 0 to 3 get 7 cards and 4 to 7
	/// get 6. It waits one frame after clearing the stacks before dealing. The game is saved only
	/// after the last card lands and isMoving is released.
	/// </summary>
	private IEnumerator SetCards() {
		isMoving = true;
		for (int i = 0; i < 4; i++) {
			__freecell[i].Clear();
		}
		for (int i = 0; i < 4; i++) {
			__foundation[i].Clear();
		}
		for (int i = 0; i < 8; i++) {
			__tableau[i].Clear();
		}
		yield return null;
		for (int i = 0; i < __cards.Count; i++) {
			__tableau[i % 8].transform.SetAsLastSibling();
			__tableau[i % 8].Add(__cards[i], false, false);
			// The world position is kept, so the card animates from the deck to its column.
			// childCount includes the new card, so the first card in a column moves to offset 0.
			__cards[i].transform.SetParent(__tableau[i % 8].transform, true);
			__cards[i].SimpleMove(0.1f, Vector3.down * (__tableau[i % 8].transform.childCount - 1) * TABLEAU_OFFSET_OPEN, true);
			PlaySound(flipSound, 1f, 0f);
			yield return new WaitForSeconds(0.07f);
		}
		yield return new WaitForSeconds(0.25f);
		isMoving = false;
		isPlaying = true;
		UpdatePlayInfo();
		SavePlayInfo();
	}
	
	/// <summary>
	/// Unpauses the timer. On the first resume of a game it also increments TotalPlayCount, which
	/// makes a game count as played only once it is actually resumed.
	/// </summary>
	private void Resume() {
		if (!isPlaying) {
			return;
		}
		_paused = false;
		_timer_idle = 0f;
		if (!_started) {
			_started = true;
			SecurityPlayerPrefs.SetInt("TotalPlayCount", SecurityPlayerPrefs.GetInt("TotalPlayCount", 0) + 1);
		}
	}
	
	/// <summary>
	/// Stacks 0 to 3 are the foundations. A card going onto one scores +300 and a card taken off
	/// one costs 300, floored at 0; for example a score of 200 drops to 0. Moves within the same
	/// stack are ignored and not counted.
	/// </summary>
	public void OnCardMoved(int count, int stack_from, int stack_to, int open_place) {
		if (stack_from == stack_to) {
			return;
		}
		if (stack_to >= 0 && stack_to < 4) {
			_score += 300;
		}
		if (stack_from >= 0 && stack_from < 4) {
			_score = Mathf.Max(0, _score - 300);
		}
		_move++;
		UpdatePlayInfo();
		AddMoveInfo(count, stack_from, stack_to, open_place);
		SavePlayInfo();
		__score.text = "Score : " + _score.ToString("N0");
		__move.text = "Move : " + _move;
		// Once every column is a single movable run, the rest can be collected: either
		// automatically, including the free cells, or through the auto-collect button. Otherwise
		// auto-collect only takes tableau tops, and not after a card was taken from a foundation,
		// so that card is not sent straight back.
		if (CheckAutoCollect()) {
			if (_auto_collect) {
				StartCoroutine(AutoCollect(true));
			} else {
				ShowAutoCollect();
			}
		} else if (_auto_collect && (stack_from < 0 || stack_from >= 4)) {
			StartCoroutine(AutoCollect());
		}
		_timer_idle = 0f;
		CheckGameOver();
	}
	
	/// <summary>
	/// Cards[0] is the bottom card of a column. If it is movable, the whole column is treated as
	/// one ordered run.
	/// </summary>
	private bool CheckAutoCollect() {
		for (int i = 0; i < 8; i++) {
			if (__tableau[i].Cards.Length != 0 && !__tableau[i].Cards[0].Movable) {
				return false;
			}
		}
		return true;
	}
	
	private void ShowAutoCollect() {
		if (!isCollecting) {
			__autocollect.SetActive(true);
		}
	}
	
	/// <summary>
	/// Repeats passes until all four foundations hold 13 cards or a pass moves nothing. Each card's
	/// animation finishes before the next card is looked at. Free cells are only drained when final
	/// is true.
	/// </summary>
	private IEnumerator AutoCollect(bool final = false) {
		__autocollect.SetActive(false);
		isCollecting = true;
		isMoving = true;
		while (__foundation[0].Last == null || __foundation[0].Cards.Length < 13 || __foundation[1].Last == null || __foundation[1].Cards.Length < 13 || __foundation[2].Last == null || __foundation[2].Cards.Length < 13 || __foundation[3].Last == null || __foundation[3].Cards.Length < 13) {
			bool moved = false;
			for (int i = 0; i < 8; i++) {
				for (int j = 0; j < 4; j++) {
					Card last = __tableau[i].Last;
					if (last != null && ((__foundation[j].Last == null && last.Face % 100 == 1) || (__foundation[j].Last != null && __foundation[j].Last.Face % 100 + 1 == last.Face % 100 && __foundation[j].Last.Face / 100 == last.Face / 100))) {
						last.MoveTo(__foundation[j], __foundation[j].transform.localPosition);
						moved = true;
						yield return new WaitWhile(last.Moving);
						yield return new WaitForSeconds(0.1f);
						__score.text = "Score : " + _score.ToString("N0");
						// After each move the scan restarts from column 0, because the move may
						// have exposed a playable card in an earlier column.
						i = -1;
						break;
					}
				}
			}
			if (final) {
				for (int i = 0; i < 4; i++) {
					for (int j = 0; j < 4; j++) {
						Card last = __freecell[i].Last;
						if (last != null && ((__foundation[j].Last == null && last.Face % 100 == 1) || (__foundation[j].Last != null && __foundation[j].Last.Face % 100 + 1 == last.Face % 100 && __foundation[j].Last.Face / 100 == last.Face / 100))) {
							last.MoveTo(__foundation[j], __foundation[j].transform.localPosition);
							moved = true;
							yield return new WaitWhile(last.Moving);
							yield return new WaitForSeconds(0.1f);
							__score.text = "Score : " + _score.ToString("N0");
							break;
						}
					}
				}
			}
			if (!moved) {
				break;
			}
		}
		isCollecting = false;
		isMoving = false;
		CheckGameOver();
	}
	
	/// <summary>
	/// Declares a win only when nothing is animating, the game is live, the free cells and tableau
	/// are empty and every foundation holds 13 cards. isPlaying is cleared before the coroutine
	/// starts, so GameOver runs once per win.
	/// </summary>
	private void CheckGameOver() {
		if (isMoving || isCollecting || !isPlaying) {
			return;
		}
		for (int i = 0; i < 4; i++) {
			if (__freecell[i].Cards.Length > 0) {
				return;
			}
		}
		for (int i = 0; i < 4; i++) {
			if (__foundation[i].Cards.Length < 13) {
				return;
			}
		}
		for (int i = 0; i < 8; i++) {
			if (__tableau[i].Cards.Length > 0) {
				return;
			}
		}
		isPlaying = false;
		StartCoroutine(GameOver());
	}
	
	/// <summary>
	/// Plays the win effect on a temporary overlay: falling pollen, a ring of all 52 cards and a
	/// congratulations ribbon. After 2.7 seconds the overlay is destroyed and results are shown.
	/// </summary>
	private IEnumerator GameOver() {
		PlaySound(winSound, 1f, 0.1f);
		GameObject view = new GameObject();
		view.transform.SetParent(gameView.transform, false);
		view.transform.localPosition = new Vector3(0f, 0f, 0f);
		GameObject bg = new GameObject();
		bg.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
		bg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2f, -W_HEIGHT / 2f);
		bg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2f, W_HEIGHT / 2f);
		bg.transform.SetParent(view.transform, false);
		bg.transform.localPosition = new Vector3(0f, 0f, 0f);
		Sprite[] pollens = Resources.LoadAll<Sprite>("Images/effect_pollen");
		for (var i = 0; i < 50; i++) {
			var img = new GameObject();
			img.AddComponent<Image>().sprite = pollens[UnityEngine.Random.Range(0, pollens.Length)];
			img.GetComponent<Image>().SetNativeSize();
			img.GetComponent<Image>().color = Color.yellow;
			img.transform.localScale = Vector3.one * 2f;
			img.transform.SetParent(bg.transform, false);
			// Pollen starts between 300 units below the top edge and above the screen, then falls
			// 1.5 screen heights while spinning.
			img.transform.localPosition = new Vector3(UnityEngine.Random.Range(-W_WIDTH / 2f, W_WIDTH / 2f), W_HEIGHT / 2f + UnityEngine.Random.Range(-300, W_HEIGHT - 300), 0);
			img.AddComponent<Animating>().MoveTo(UnityEngine.Random.Range(3f, 4.5f), new Vector3(img.transform.localPosition.x, img.transform.localPosition.y - W_HEIGHT * 1.5f, 0f), 0f).RotateBy(3f, UnityEngine.Random.Range(360, 720), 0f);
		}
		for (var i = 0; i < 52; i++) {
			var img = new GameObject();
			// Sprites are named rank_suit, so card i uses rank i % 13 + 1 and suit i / 13 + 1.
			img.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/" + _theme_face + "/" + (i % 13 + 1) + "_" + (i / 13 + 1));
			img.GetComponent<Image>().SetNativeSize();
			img.transform.SetParent(bg.transform, false);
			// Card i sits on a 220-unit circle at angle i * 360 / 52 degrees, clockwise from the
			// top; card 13 lands at (220, 0). The rotation turns each card to match its angle.
			img.transform.localPosition = new Vector3(-220 * Mathf.Sin(-i * 2f * Mathf.PI / 52f), 220 * Mathf.Cos(-i * 2f * Mathf.PI / 52f));
			img.transform.localRotation = Quaternion.Euler(0f, 0f, -i * 360f / 52f);
			img.transform.localScale = Vector3.zero;
			// Each card pops in 0.03 s after the previous one, so the last one starts at 1.53 s,
			// before the 2.7 s wait ends.
			img.AddComponent<Animating>().Popup(0.03f * i, 1f, 1.2f);
		}
		var popup = new GameObject();
		popup.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/ribbon");
		popup.GetComponent<Image>().type = Image.Type.Sliced;
		popup.GetComponent<RectTransform>().offsetMin = new Vector2(-366f, -78f);
		popup.GetComponent<RectTransform>().offsetMax = new Vector2(366f, 78f);
		popup.transform.SetParent(view.transform, false);
		popup.AddComponent<Animating>().Popup(0f, 1f, 1.5f);
		var label = new GameObject();
		label.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/congratulations");
		label.GetComponent<Image>().SetNativeSize();
		label.transform.SetParent(popup.transform, false);
		label.transform.localScale = Vector3.one * 1.1f;
		yield return new WaitForSeconds(2.7f);
		Destroy(view);
		UpdateResult();
	}
}
