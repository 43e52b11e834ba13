/*
 * Builds the end-of-game results screen as a tree of UI objects under gameView. The tree holds a
 * dimmed full-window backdrop and a green panel with a title, four label/value rows (time, moves,
 * winning streak, score) and four buttons. Values come from the _tick, _move and _score fields,
 * from _records, and from the WinningStreak and LongestWinningStreak entries in
 * SecurityPlayerPrefs. Rows are placed top to bottom by a running yPos offset inside the panel.
 * The two new-game buttons start a game and destroy the whole screen, while the scores and stats
 * buttons open other screens and leave it in place.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour {
	/// <summary>
	/// Everything created here hangs off one root object, view, so destroying view in a button
	/// callback removes the backdrop, the panel and every row and button in one call. Nothing is
	/// kept in fields, so the button lambdas capture the local view to reach it later.
	/// </summary>
	private void ShowResult() {
		GameObject view = new GameObject();
		view.transform.SetParent(gameView.transform, false);
		view.transform.localPosition = new Vector3(0, 0, 0);

		// These three locals are reused handles only: each assignment creates a new object that
		// stays alive through its parent, so reassigning a local does not discard the object it
		// held before.
		GameObject buttonTemplate, textTemplate, option;
		
		// Sized W_WIDTH by W_HEIGHT around the centre, the translucent black backdrop dims the
		// game behind the panel; it is added before the panel, so it draws underneath it.
		GameObject scoreBg = new GameObject();
		scoreBg.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.25f);
		scoreBg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
		scoreBg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
		scoreBg.transform.SetParent(view.transform, false);
		scoreBg.transform.localPosition = new Vector3(0, 0, 0);

		// The panel spans -350..350 by -445..445, 700 by 890 units; the layout below reads its
		// height back from the RectTransform, so changing these offsets shifts the title and every
		// row.
		GameObject scorePanel = new GameObject();
		scorePanel.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
		scorePanel.GetComponent<Image>().type = Image.Type.Sliced;
		scorePanel.GetComponent<Image>().color = new Color(0f, 0.5f, 0f);
		scorePanel.AddComponent<Outline>();
		scorePanel.GetComponent<RectTransform>().offsetMax = new Vector2(350, 445);
		scorePanel.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -445);
		scorePanel.transform.SetParent(view.transform, false);
		
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(TITLE_FONT);
		textTemplate.GetComponent<Text>().text = "❖❖ ALL CLEARED ❖❖";
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		textTemplate.GetComponent<Text>().color = new Color(0.85f, 0.5f, 0);
		textTemplate.GetComponent<Text>().fontSize = 60;
		textTemplate.AddComponent<Outline>().effectColor = new Color(0, 0, 0, 0.5f);
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(350, 50);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -50);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		// Half the panel height is 445, so the title sits at 445 - 60 = 385, near the top edge.
		textTemplate.transform.localPosition = new Vector3(0, scorePanel.GetComponent<RectTransform>().rect.size.y / 2 - 60, 0);

		// yPos is the centre of the current row. It starts at 445 - 160 = 285 and drops by 100 per
		// row, giving rows at 285, 185, 85 and -15; each separator line is drawn 50 above or below
		// a row centre, halfway between neighbouring rows.
		float yPos = scorePanel.GetComponent<RectTransform>().rect.size.y / 2 - 160;
		
		// A 600 by 2 separator above the first row, at 285 + 50 = 335.
		option = new GameObject();
		option.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
		option.GetComponent<Image>().type = Image.Type.Sliced;
		option.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
		option.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		option.transform.SetParent(scorePanel.transform, false);
		option.transform.localPosition = new Vector3(0, yPos + 50, 0);
		
		// Each row pairs a left-aligned yellow label 600 wide with a right-aligned white value 560
		// wide at the same position, so the value's right edge sits 20 units inside the label's
		// span.
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		textTemplate.GetComponent<Text>().text = "Time";
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		textTemplate.GetComponent<Text>().color = new Color(1f, 1f, 0f, 0.75f);
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);
		
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		// Treats _tick as units where 10,000,000 make a second: dividing by 600,000,000 gives
		// whole minutes, and dividing by 10,000,000 then taking the remainder of 60 gives seconds
		// padded to two digits. For example 754,000,000 gives 1 minute and 75 % 60 = 15 seconds,
		// shown as 1:15; minutes are not capped at 59.
		textTemplate.GetComponent<Text>().text = (_tick / 600000000)
		                                         .ToString("D") + ":" + (_tick / 10000000 % 60).ToString("D2");
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
		textTemplate.GetComponent<Text>().color = Color.white;
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);

		option = new GameObject();
		option.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
		option.GetComponent<Image>().type = Image.Type.Sliced;
		option.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
		option.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		option.transform.SetParent(scorePanel.transform, false);
		option.transform.localPosition = new Vector3(0, yPos - 50, 0);
		
		yPos -= 100;
		
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		textTemplate.GetComponent<Text>().text = "Moves";
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		textTemplate.GetComponent<Text>().color = new Color(1f, 1f, 0f, 0.75f);
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);
		
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		// N0 prints no decimals and adds group separators for the current culture, so 12345 shows
		// as 12,345 in an English culture.
		textTemplate.GetComponent<Text>().text = _move.ToString("N0");
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
		textTemplate.GetComponent<Text>().color = Color.white;
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);

		option = new GameObject();
		option.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
		option.GetComponent<Image>().type = Image.Type.Sliced;
		option.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
		option.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		option.transform.SetParent(scorePanel.transform, false);
		option.transform.localPosition = new Vector3(0, yPos - 50, 0);
		
		yPos -= 100;
		
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		textTemplate.GetComponent<Text>().text = "Winning Streak";
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		textTemplate.GetComponent<Text>().color = new Color(1f, 1f, 0f, 0.75f);
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);
		
		// True only when the stored streak is at least 2 and exceeds the stored longest streak:
		// with streak 3 and longest 2 it is true, while a streak of 1 never counts as a new best
		// even when no longest value is stored. In this method the longest value is written only
		// in the numbered-game callback, so until then the current streak can exceed it.
		bool winningStreakBest = (SecurityPlayerPrefs.GetInt("WinningStreak", 0) > 1 && SecurityPlayerPrefs.GetInt("LongestWinningStreak", 0) < SecurityPlayerPrefs.GetInt("WinningStreak", 0));
		if (winningStreakBest) {
			// The 640 by 80 highlight is created before the streak value text, so the value, added
			// later under the same panel, draws on top of it; the NEW BEST caption sits 50 above
			// the row centre, at the height of the separator above the row.
			option = new GameObject();
			option.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight");
			option.GetComponent<Image>().type = Image.Type.Sliced;
			option.GetComponent<Image>().color = new Color(0.85f, 0.5f, 0);
			option.GetComponent<RectTransform>().offsetMax = new Vector2(320, 40);
			option.GetComponent<RectTransform>().offsetMin = new Vector2(-320, -40);
			option.transform.SetParent(scorePanel.transform, false);
			option.transform.localPosition = new Vector3(0, yPos, 0);

			textTemplate = new GameObject();
			textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
			textTemplate.GetComponent<Text>().text = "NEW BEST";
			textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			textTemplate.GetComponent<Text>().color = new Color(0.85f, 0.5f, 0);
			textTemplate.GetComponent<Text>().fontSize = 35;
			textTemplate.AddComponent<Outline>().effectColor = new Color(0, 0, 0, 0.5f);
			textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
			textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
			textTemplate.transform.SetParent(scorePanel.transform, false);
			textTemplate.transform.localPosition = new Vector3(0, yPos + 50, 0);
		}
		
		// Reads the streak from SecurityPlayerPrefs again rather than reusing the value checked
		// above.
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		textTemplate.GetComponent<Text>().text = SecurityPlayerPrefs.GetInt("WinningStreak", 0).ToString("N0");
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
		textTemplate.GetComponent<Text>().color = Color.white;
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);

		option = new GameObject();
		option.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
		option.GetComponent<Image>().type = Image.Type.Sliced;
		option.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
		option.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		option.transform.SetParent(scorePanel.transform, false);
		option.transform.localPosition = new Vector3(0, yPos - 50, 0);
		
		yPos -= 100;
		
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		textTemplate.GetComponent<Text>().text = "Score";
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		textTemplate.GetComponent<Text>().color = new Color(1f, 1f, 0f, 0.75f);
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);
		
		// Skipped whenever a new best streak is shown, so at most one of the two highlights
		// appears. Otherwise the score qualifies when fewer than three records have a strictly
		// greater Value, so it would rank in the top three: with records 500, 400, 300 and 200, a
		// score of 300 counts two greater and qualifies, while 299 counts three and does not. Ties
		// do not push the score out.
		bool newHighScore = !winningStreakBest && _records.Count(p => p.Value > _score) < 3;
		if (newHighScore) {
			// Like the streak highlight, it is drawn before the value text so the score appears
			// over it; this one is 70 tall rather than 80.
			option = new GameObject();
			option.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight_2");
			option.GetComponent<Image>().type = Image.Type.Sliced;
			option.GetComponent<Image>().color = new Color(0.85f, 0.5f, 0);
			option.GetComponent<RectTransform>().offsetMax = new Vector2(320, 35);
			option.GetComponent<RectTransform>().offsetMin = new Vector2(-320, -35);
			option.transform.SetParent(scorePanel.transform, false);
			option.transform.localPosition = new Vector3(0, yPos, 0);

			textTemplate = new GameObject();
			textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
			textTemplate.GetComponent<Text>().text = "NEW HIGH SCORE";
			textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			textTemplate.GetComponent<Text>().color = new Color(0.85f, 0.5f, 0);
			textTemplate.GetComponent<Text>().fontSize = 35;
			textTemplate.AddComponent<Outline>().effectColor = new Color(0, 0, 0, 0.5f);
			textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
			textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
			textTemplate.transform.SetParent(scorePanel.transform, false);
			textTemplate.transform.localPosition = new Vector3(0, yPos + 50, 0);
		}
		
		textTemplate = new GameObject();
		textTemplate.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		textTemplate.GetComponent<Text>().text = _score.ToString("N0");
		textTemplate.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
		textTemplate.GetComponent<Text>().color = Color.white;
		textTemplate.GetComponent<Text>().fontSize = 40;
		textTemplate.AddComponent<Outline>();
		textTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
		textTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
		textTemplate.transform.SetParent(scorePanel.transform, false);
		textTemplate.transform.localPosition = new Vector3(0, yPos, 0);

		option = new GameObject();
		option.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
		option.GetComponent<Image>().type = Image.Type.Sliced;
		option.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
		option.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		option.transform.SetParent(scorePanel.transform, false);
		option.transform.localPosition = new Vector3(0, yPos - 50, 0);
		
		// Buttons are 100 tall and spaced 120 apart, leaving 20 between them: centres at -15 - 120
		// = -135, then -255 and -375, so the last row's bottom edge is at -425, just inside the
		// panel's -445 edge.
		yPos -= 120;
		
		buttonTemplate = new GameObject();
		buttonTemplate.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
		buttonTemplate.GetComponent<Image>().type = Image.Type.Sliced;
		buttonTemplate.AddComponent<Outline>();
		buttonTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(310, 50);
		buttonTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-310, -50);
		// The Button takes the same Image as its target graphic for its press transitions.
		buttonTemplate.AddComponent<Button>().image = buttonTemplate.GetComponent<Image>();
		buttonTemplate.GetComponent<Button>().onClick.AddListener(() => {
			PlaySound(buttonSound, 1, 0);
			// Asks for a number first; nothing below runs unless ShowInputNumber invokes this
			// callback with the chosen value.
			ShowInputNumber((int number) => {
				ShowBetweenGames(false, true);
				StartGame(true, number);
				// Folds the current streak into the longest streak before resetting it; Mathf.Max
				// keeps the longest from ever decreasing, and resetting first would lose the
				// streak. Only this numbered path resets the streak, while the random-game button
				// leaves it as it is.
				SecurityPlayerPrefs.SetInt("LongestWinningStreak", Mathf.Max(SecurityPlayerPrefs.GetInt("LongestWinningStreak", 0), SecurityPlayerPrefs.GetInt("WinningStreak", 0)));
				SecurityPlayerPrefs.SetInt("WinningStreak", 0);
				// Destroying view removes the whole results tree, including this button.
				Destroy(view);
			});
		});
		// The local position is set before parenting; SetParent with false keeps local values, so
		// the position holds relative to the panel.
		buttonTemplate.transform.localPosition = new Vector3(0, yPos, 0);
		buttonTemplate.transform.SetParent(scorePanel.transform, false);

		option = new GameObject();
		option.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		option.GetComponent<Text>().text = "NUMBERED GAME";
		option.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		option.GetComponent<Text>().color = Color.white;
		option.GetComponent<Text>().fontSize = 45;
		option.AddComponent<Outline>().effectColor = Color.black;
		option.GetComponent<RectTransform>().offsetMax = new Vector2(310, 50);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-310, -50);
		// The caption is a child of the button with the same 620 by 100 size, centred on it.
		option.transform.SetParent(buttonTemplate.transform, false);
		option.transform.localPosition = new Vector3(0, 0, 0);
		
		yPos -= 120;
		
		buttonTemplate = new GameObject();
		buttonTemplate.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
		buttonTemplate.GetComponent<Image>().type = Image.Type.Sliced;
		buttonTemplate.AddComponent<Outline>();
		buttonTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(310, 50);
		buttonTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-310, -50);
		buttonTemplate.AddComponent<Button>().image = buttonTemplate.GetComponent<Image>();
		buttonTemplate.GetComponent<Button>().onClick.AddListener(() => { 
			PlaySound(buttonSound, 1, 0);
			// Passes 0 as the number, unlike the numbered path, which passes the user's choice,
			// and passes true as the first argument to ShowBetweenGames where the numbered path
			// passes false.
			ShowBetweenGames(true, true);
			StartGame(true, 0);
			Destroy(view);
		});
		buttonTemplate.transform.localPosition = new Vector3(0, yPos, 0);
		buttonTemplate.transform.SetParent(scorePanel.transform, false);

		option = new GameObject();
		option.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		option.GetComponent<Text>().text = "NEW RANDOM GAME";
		option.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		option.GetComponent<Text>().color = new Color(1f, 1f, 0f);
		option.GetComponent<Text>().fontSize = 45;
		option.AddComponent<Outline>().effectColor = Color.black;
		option.GetComponent<RectTransform>().offsetMax = new Vector2(310, 50);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-310, -50);
		option.transform.SetParent(buttonTemplate.transform, false);
		option.transform.localPosition = new Vector3(0, 0, 0);
		
		yPos -= 120;
		
		buttonTemplate = new GameObject();
		buttonTemplate.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_orange");
		buttonTemplate.GetComponent<Image>().type = Image.Type.Sliced;
		buttonTemplate.AddComponent<Outline>();
		buttonTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(150, 50);
		buttonTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-150, -50);
		buttonTemplate.AddComponent<Button>().image = buttonTemplate.GetComponent<Image>();
		buttonTemplate.GetComponent<Button>().onClick.AddListener(() => {
			PlaySound(buttonSound, 1, 0);
			// Opens the records screen without destroying view, so the results screen stays in
			// place.
			ShowRecords();
		});
		// The two 300-wide buttons sit at x = -160 and 160, leaving 20 between them and together
		// spanning -310..310 like the full-width buttons above.
		buttonTemplate.transform.localPosition = new Vector3(-160, yPos, 0);
		buttonTemplate.transform.SetParent(scorePanel.transform, false);

		option = new GameObject();
		option.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		option.GetComponent<Text>().text = "SCORES";
		option.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		option.GetComponent<Text>().color = Color.white;
		option.GetComponent<Text>().fontSize = 45;
		option.AddComponent<Outline>().effectColor = Color.black;
		option.GetComponent<RectTransform>().offsetMax = new Vector2(150, 50);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-150, -50);
		option.transform.SetParent(buttonTemplate.transform, false);
		option.transform.localPosition = new Vector3(0, 0, 0);
		
		buttonTemplate = new GameObject();
		buttonTemplate.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_orange");
		buttonTemplate.GetComponent<Image>().type = Image.Type.Sliced;
		buttonTemplate.AddComponent<Outline>();
		buttonTemplate.GetComponent<RectTransform>().offsetMax = new Vector2(150, 50);
		buttonTemplate.GetComponent<RectTransform>().offsetMin = new Vector2(-150, -50);
		buttonTemplate.AddComponent<Button>().image = buttonTemplate.GetComponent<Image>();
		buttonTemplate.GetComponent<Button>().onClick.AddListener(() => {
			PlaySound(buttonSound, 1, 0);
			// Like SCORES, keeps the results screen in place.
			ShowStats();
		});
		buttonTemplate.transform.localPosition = new Vector3(160, yPos, 0);
		buttonTemplate.transform.SetParent(scorePanel.transform, false);

		option = new GameObject();
		option.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		option.GetComponent<Text>().text = "STATS";
		option.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		option.GetComponent<Text>().color = Color.white;
		option.GetComponent<Text>().fontSize = 45;
		option.AddComponent<Outline>().effectColor = Color.black;
		option.GetComponent<RectTransform>().offsetMax = new Vector2(150, 50);
		option.GetComponent<RectTransform>().offsetMin = new Vector2(-150, -50);
		option.transform.SetParent(buttonTemplate.transform, false);
		option.transform.localPosition = new Vector3(0, 0, 0);
	}
}
