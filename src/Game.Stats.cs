/*
 * Builds a modal statistics panel at runtime from plain GameObjects with uGUI components, and
 * fills each row with a counter read through SecurityPlayerPrefs. ShowStats pauses the game and
 * hangs every element under one root object, so a single Destroy(view) removes the whole panel.
 * Rows are laid out from a running y position that starts near the top of the form and steps down
 * 90 units per statistic, with a thin divider under each row. Closing, either by clicking the
 * shade or by pressing the close button, destroys the panel and calls ShowBetweenGames(false,
 * false). Reset goes through ShowConfirm; on confirmation it calls RemoveStats, destroys the panel
 * and calls ShowStats again, so the rebuilt panel shows the cleared values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using System;

public partial class Game : MonoBehaviour
{
	// 統計情報を表示する
	void ShowStats()
	{
		// Paused is set before anything is built, and this method never clears it; both exit paths
		// hand off to ShowBetweenGames instead.
		Paused = true;

		// オモテ画面
		GameObject view = new GameObject ();
		// Passing false to SetParent keeps the local transform relative to gameView rather than
		// preserving world coordinates. Every later element descends from this root, which is what
		// lets each Destroy(view) below remove the whole panel at once.
		view.transform.SetParent (gameView.transform, false);
		view.transform.localPosition = new Vector3 (0, 0, 0);
		// 背景を暗くする
		GameObject shade = new GameObject ();
		// Adding an Image turns the Transform into a RectTransform with centred anchors, so the
		// offsets that follow size the shade directly.
		shade.AddComponent<Image> ().color = new Color (0, 0, 0, 0.5f);
		// With centred anchors, offsets of plus and minus half of W_WIDTH and W_HEIGHT give a
		// W_WIDTH by W_HEIGHT rectangle centred on the view, covering the game screen behind the
		// half-transparent black.
		shade.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH / 2, -W_HEIGHT / 2);
		shade.GetComponent<RectTransform> ().offsetMax = new Vector2 (W_WIDTH / 2, W_HEIGHT / 2);
		// Clicking the shade closes the panel the same way the close button does. The form is a
		// later sibling drawn above the shade, not its child, so clicks that land on the form's
		// Image are caught there and do not reach this listener.
		shade.AddComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound);
			Destroy (view);
			ShowBetweenGames (false, false);
		});
		// Linking the Button to the shade's Image lets the button's colour transitions tint that
		// Image.
		shade.GetComponent<Button> ().image = shade.GetComponent<Image> ();
		shade.transform.SetParent (view.transform, false);
		shade.transform.localPosition = new Vector3 (0, 0, 0);
		GameObject form = new GameObject ();
		form.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_white");
		form.GetComponent<Image> ().type = Image.Type.Sliced;
		form.GetComponent<Image> ().color = new Color (0, 0.5f, 0);
		form.AddComponent<Outline> ();
		// The offsets give a 700 by 960 panel. Later positions read rect.size, so the 960 height
		// drives the layout: half of it, 480, is the distance from the centre to the top edge.
		form.GetComponent<RectTransform> ().offsetMax = new Vector2 (350, 480);
		form.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -480);
		form.transform.SetParent (view.transform, false);

		// タイトル
		GameObject titleBar = new GameObject ();
		// The same titleBar variable is reassigned for every label below. Earlier objects are not
		// lost because each one is already parented into the form before the variable is reused.
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (TITLE_FONT);
		titleBar.GetComponent<Text> ().text = "❖  STATISTICS  ❖";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		titleBar.GetComponent<Text> ().color = new Color (0, 0.1f, 0);
		titleBar.GetComponent<Text> ().fontSize = 60;
		titleBar.AddComponent<Outline> ().effectColor = new Color (0, 1, 0, 0.25f);
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		titleBar.transform.SetParent (form.transform, false);
		// Places the title 60 units below the form's top edge: 960 / 2 - 60 = 420.
		titleBar.transform.localPosition = new Vector3 (0, form.GetComponent<RectTransform> ().rect.size.y / 2 - 60);

		// The first row sits 160 units below the top edge, so ypos starts at 480 - 160 = 320, and
		// each later row moves down 90 from there.
		float ypos = form.GetComponent<RectTransform> ().rect.size.y / 2 - 160;

		GameObject lineBar;
		lineBar = new GameObject ();
		// The sliced sprite is stretched into a 600 by 2 strip that serves as a row divider.
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		// Only the first row gets a divider above it, at ypos + 50 = 370. Every row then gets its
		// own divider at ypos - 50, so each row is bracketed top and bottom.
		lineBar.transform.localPosition = new Vector3 (0, ypos + 50);
		
		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "Games Won";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		// The label box is 600 wide and left-aligned, while the value box below is 560 wide and
		// right-aligned at the same y. The two share one line, with the value inset 20 units from
		// the right edge.
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		// A missing key reads as 0. "N0" adds the current culture's group separators, so 12345
		// shows as 12,345 under an English culture.
		int won = SecurityPlayerPrefs.GetInt ("TotalWinCount", 0);
		GameObject state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		state_val.GetComponent<Text> ().text = won.ToString ("N0");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);

		// Each step of 90 moves the next row down. Row text boxes are 80 tall, so a row at 320
		// spans 280 to 360 and the next row at 230 spans 190 to 270, with the divider at 270
		// between them.
		ypos -= 90;

		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "Win Rate";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		// A zero or negative play count yields 0 instead of dividing by zero. Otherwise wins are
		// divided by plays in floating point; for example, 37 wins out of 50 plays gives 0.74.
		float rate = (SecurityPlayerPrefs.GetInt ("TotalPlayCount", 0) <= 0) ? 
			0.0f:SecurityPlayerPrefs.GetInt ("TotalWinCount", 0)/(float)SecurityPlayerPrefs.GetInt ("TotalPlayCount", 0);
		state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// "P0" multiplies by 100 and rounds to a whole percentage with the culture's percent sign,
		// so 0.74 shows as 74 percent and 0.745 rounds to 75 percent.
		state_val.GetComponent<Text> ().text = rate.ToString ("P0");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);

		ypos -= 90;

		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "Games Played";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		// This is the same key used as the divisor for the win rate above, so the two rows always
		// come from the same stored count.
		int playcount = SecurityPlayerPrefs.GetInt ("TotalPlayCount", 0);
		state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		state_val.GetComponent<Text> ().text = playcount.ToString ("N0");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);

		ypos -= 90;

		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "Current Winning Streak";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		// The current streak and the longest streak below are read from separate keys; this method
		// only displays them and does not compare one against the other.
		int streak = SecurityPlayerPrefs.GetInt ("WinningStreak", 0);
		state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		state_val.GetComponent<Text> ().text = streak.ToString ("N0");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);

		ypos -= 90;

		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "Longest Winning Streak";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		int longestStreak = SecurityPlayerPrefs.GetInt ("LongestWinningStreak", 0);
		state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		state_val.GetComponent<Text> ().text = longestStreak.ToString ("N0");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);

		ypos -= 90;

		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "Fastest Win";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		// The stored value is treated as a count of seconds and shown as minutes:seconds. For
		// example, 125 gives 125 / 60 = 2 and 125 % 60 = 5, which displays as "2:05". A missing
		// key shows "0:00".
		long time = SecurityPlayerPrefs.GetLong ("BestTime", 0);
		state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// "D2" pads the seconds to two digits, while the minutes are left unpadded, so 3600
		// seconds shows as "60:00".
		state_val.GetComponent<Text> ().text = (time / 60).ToString ("D") + ":" + (time % 60).ToString ("D2");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);

		ypos -= 90;

		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "Fewest Moves";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		// A missing key shows 0 here, the same as any other count in this panel.
		int move = SecurityPlayerPrefs.GetInt ("BestMove", 0);
		state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		state_val.GetComponent<Text> ().text = move.ToString ("N0");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);
		
		ypos -= 90;
		
		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "High Score";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		titleBar.transform.SetParent (form.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, ypos);

		int score = SecurityPlayerPrefs.GetInt ("BestScore", 0);
		state_val = new GameObject ();
		state_val.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		state_val.GetComponent<Text> ().text = score.ToString ("N0");
		state_val.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		state_val.GetComponent<Text> ().color = Color.white;
		state_val.GetComponent<Text> ().fontSize = 40;
		state_val.AddComponent<Outline> ();
		state_val.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
		state_val.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		state_val.transform.SetParent (form.transform, false);
		state_val.transform.localPosition = new Vector3 (0, ypos);

		lineBar = new GameObject ();
		lineBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		lineBar.GetComponent<Image> ().type = Image.Type.Sliced;
		lineBar.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		lineBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 1);
		lineBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		lineBar.transform.SetParent (form.transform, false);
		lineBar.transform.localPosition = new Vector3 (0, ypos - 50);

		ypos -= 90;
		
		// The reset button is 200 by 80 with a half-transparent white tint over its green sprite.
		// The Button added below uses this Image for its transitions.
		GameObject buttonBar = new GameObject ();
		buttonBar.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_green");
		buttonBar.GetComponent<Image> ().type = Image.Type.Sliced;
		buttonBar.GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
		buttonBar.AddComponent<Outline> ();
		buttonBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (100, 40);
		buttonBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-100, -40);
		buttonBar.AddComponent<Button> ().image = buttonBar.GetComponent<Image> ();
		// Only the confirm action is passed to ShowConfirm. That action clears the stats, destroys
		// the current panel and calls ShowStats again, which rebuilds the panel from scratch with
		// the cleared values and sets Paused again.
		buttonBar.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound);
			ShowConfirm ("Remove All Stats?", "Are you sure to remove all statistics?",
				"REMOVE NOW", "CANCEL", () => {
					RemoveStats ();
					Destroy (view);
					ShowStats ();
				});
		});
		// The position is set before SetParent, unlike the other elements. Because false is passed
		// to SetParent, the local position is kept as is under the form: x = -200, y = -480 + 70 =
		// -410, near the lower left.
		buttonBar.transform.localPosition = new Vector3 (-200, -form.GetComponent<RectTransform> ().rect.size.y / 2 + 70);
		buttonBar.transform.SetParent (form.transform, false);
		// The RESET text is a child of the button, uses the same 200 by 80 box and sits at its
		// centre, so it fills the button.
		titleBar = new GameObject ();
		titleBar.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		titleBar.GetComponent<Text> ().text = "RESET";
		titleBar.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		titleBar.GetComponent<Text> ().fontSize = 40;
		titleBar.GetComponent<Text> ().color = new Color (1, 1, 1, 0.75f);
		titleBar.AddComponent<Outline> ();
		titleBar.GetComponent<RectTransform> ().offsetMax = new Vector2 (100, 40);
		titleBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (-100, -40);
		titleBar.transform.SetParent (buttonBar.transform, false);
		titleBar.transform.localPosition = new Vector3 (0, 0);

		GameObject buttonExit = new GameObject ();
		buttonExit.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_close");
		// SetNativeSize sizes the close button to the pixel dimensions of its sprite, unlike the
		// other elements, which are sized by explicit offsets.
		buttonExit.GetComponent<Image> ().SetNativeSize ();
		// This closes the panel exactly as the shade does: it plays the sound, destroys the root
		// and returns to ShowBetweenGames(false, false).
		buttonExit.AddComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound);
			Destroy (view);
			ShowBetweenGames (false, false);
		});
		buttonExit.GetComponent<Button> ().image = buttonExit.GetComponent<Image> ();
		buttonExit.transform.SetParent (form.transform, false);
		// Places the button 50 units in from the form's top-right corner: (700 / 2 - 50, 960 / 2 -
		// 50) = (300, 430).
		buttonExit.transform.localPosition = new Vector3 (
			form.GetComponent<RectTransform> ().rect.size.x / 2 - 50, 
			form.GetComponent<RectTransform> ().rect.size.y / 2 - 50);

	}
}
