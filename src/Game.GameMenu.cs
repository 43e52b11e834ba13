/*
 * Builds and shows the in-game pause menu as a tree of UI objects created in code under one root,
 * which every close path destroys. The menu holds a row of other-game tiles, new-deal buttons,
 * score and stats buttons, a leaderboard button and a restart button, over a dimmed full-scene
 * backdrop. Each button plays buttonSound and then either opens a store link, starts a deal
 * through ShowBetweenGames and StartGame, or hands off to another screen. Both new-deal paths and
 * restart fold WinningStreak into LongestWinningStreak in SecurityPlayerPrefs and then reset
 * WinningStreak.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;


public partial class Game : MonoBehaviour {
	#region MENUS

	/// <summary>
	/// Builds the menu and returns at once; closing happens later in the click handlers, which
	/// Destroy the root object built here.
	/// </summary>
	private void ShowGameMenu () {
		// The Paused setter calls Resume only when it is given false, so setting true here just
		// raises the flag.
		Paused = true;
		// Every element below is a child of this root, so one Destroy(view) removes the backdrop,
		// the panel and all buttons together.
		GameObject view = new GameObject ("Theme");
		view.transform.SetParent (gameView.transform, false);
		view.transform.localPosition = new Vector3 (0f, 0f, 0f);

		// The backdrop is half-transparent black and spans the whole scene, W_WIDTH by W_HEIGHT,
		// around the root's origin.
		GameObject background = new GameObject ();
		background.AddComponent<Image> ().color = new Color (0f, 0, 0, 0.5f);
		background.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH / 2, -W_HEIGHT / 2);
		background.GetComponent<RectTransform> ().offsetMax = new Vector2 (W_WIDTH / 2, W_HEIGHT / 2);
		// Clicking the backdrop closes the menu. The panel is a later sibling, so it draws above
		// the backdrop, and clicks on the panel hit it rather than the backdrop.
		background.AddComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			Destroy (view);
		});
		// Assigning the Image makes it the button's target graphic, so press and hover tints apply
		// to the backdrop itself.
		background.GetComponent<Button> ().image = background.GetComponent<Image> ();
		background.transform.SetParent (view.transform, false);

		// The panel is a sliced green sprite of 700 by 860 units; rect.height, read later to place
		// the buttons, is therefore 860, and half of it is 430.
		GameObject menu = new GameObject ();
		menu.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_white");
		menu.GetComponent<Image> ().type = Image.Type.Sliced;
		menu.GetComponent<Image> ().color = new Color (0f, 0.5f, 0f);
		menu.AddComponent<Outline> ();
		menu.GetComponent<RectTransform> ().offsetMax = new Vector2 (350, 430);
		menu.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -430);
		menu.transform.SetParent (view.transform, false);
		// Sits the panel's bottom edge 3 units above the ad banner: the centre is at -W_HEIGHT/2 +
		// 430 + BANNER_HEIGHT + 3, and the half-height is 430.
		menu.transform.localPosition = new Vector3 (0f, -W_HEIGHT / 2 + 430f + BANNER_HEIGHT + 3, 0f);

		//moregame

		GameObject item;

		// The four game tiles share one row at y = 430 - 100 = 330 and x = -240, -80, 80 and 240,
		// so they are 160 units apart. SetNativeSize sizes each tile to its sprite.
		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/solitaire");
		item.GetComponent<Image> ().SetNativeSize ();
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			// The key must exist in MOREGAMES_URL, or the dictionary lookup throws when the tile
			// is clicked.
			Application.OpenURL (MOREGAMES_URL ["solitaire"]);
		});
		item.transform.SetParent (menu.transform, false);
		item.transform.localPosition = new Vector3(-240f, menu.GetComponent<RectTransform>().rect.height / 2 - 100.0f, 0f);

		// This tile gets an Image but no Button, so it shows without responding to clicks.
		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/freecell");
		item.GetComponent<Image> ().SetNativeSize ();
		item.transform.SetParent (menu.transform, false);
		item.transform.localPosition = new Vector3(-80f, menu.GetComponent<RectTransform>().rect.height / 2 - 100f, 0f);

		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/spider");
		item.GetComponent<Image> ().SetNativeSize ();
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			Application.OpenURL (MOREGAMES_URL ["spider"]);
		});
		item.transform.SetParent (menu.transform, false);
		item.transform.localPosition = new Vector3(80f, menu.GetComponent<RectTransform>().rect.height / 2 - 100.0f, 0f);

		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/pyramid");
		item.GetComponent<Image> ().SetNativeSize ();
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			Application.OpenURL (MOREGAMES_URL ["pyramid"]);
		});
		item.transform.SetParent (menu.transform, false);
		item.transform.localPosition = new Vector3(240f, menu.GetComponent<RectTransform>().rect.height / 2 - 100.0f, 0f);

		//NEW GAME
		item = new GameObject ();
		// The full-width buttons are 600 by 100. Their y values are offsets from the panel bottom
		// (-430): +620 gives 190, +490 gives 60, +360 gives -70, +230 gives -200 and +100 gives
		// -330.
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_blue");
		item.GetComponent<Image> ().type = Image.Type.Sliced;
		item.AddComponent<Outline> ();
		item.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		item.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			// The new deal starts before the streak bookkeeping and before the menu is destroyed.
			ShowBetweenGames (false, true);
			StartGame (true);
			// Keeps the best streak and then clears the current one. For example, a longest streak
			// of 3 with a current streak of 5 becomes longest 5, current 0.
			SecurityPlayerPrefs.SetInt ("LongestWinningStreak", Mathf.Max (SecurityPlayerPrefs.GetInt ("LongestWinningStreak", 0), SecurityPlayerPrefs.GetInt ("WinningStreak", 0)));
			SecurityPlayerPrefs.SetInt ("WinningStreak", 0);
			Destroy (view);
		});
		// Position is set before parenting. SetParent with worldPositionStays false keeps the
		// local values, so the 190 stays relative to the panel's centre.
		item.transform.localPosition = new Vector3(0f, -menu.GetComponent<RectTransform>().rect.height / 2 + 620, 0f);
		item.transform.SetParent (menu.transform, false);

		// The label has the same 600 by 100 rect as its button and sits at local origin, so the
		// centred text fills the button.
		GameObject textObject = new GameObject ();
		textObject.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObject.GetComponent<Text> ().text = "RANDOM GAME";
		textObject.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		textObject.GetComponent<Text> ().color = Color.white;
		textObject.GetComponent<Text> ().fontSize = 50;
		textObject.AddComponent<Outline> ().effectColor = Color.black;
		textObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		textObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		textObject.transform.SetParent (item.transform, false);
		textObject.transform.localPosition = new Vector3(0f, 0f, 0f);

		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_blue");
		item.GetComponent<Image> ().type = Image.Type.Sliced;
		item.AddComponent<Outline> ();
		item.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		item.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			// Only the callback starts the game and destroys the menu, so the menu stays open
			// until ShowInputNumber supplies a number; that number is passed on to StartGame.
			ShowInputNumber((number) => {
				ShowBetweenGames(false, true);
				StartGame(true, number);
				SecurityPlayerPrefs.SetInt ("LongestWinningStreak", Mathf.Max (SecurityPlayerPrefs.GetInt ("LongestWinningStreak", 0), SecurityPlayerPrefs.GetInt ("WinningStreak", 0)));
				SecurityPlayerPrefs.SetInt ("WinningStreak", 0);
				Destroy (view);
			});
		});
		// Same streak handling as RANDOM GAME, but the chosen number is passed to StartGame.
		item.transform.localPosition = new Vector3(0f, -menu.GetComponent<RectTransform>().rect.height / 2 + 490, 0f);
		item.transform.SetParent (menu.transform, false);

		textObject = new GameObject ();
		textObject.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObject.GetComponent<Text> ().text = "NUMBERED GAME";
		textObject.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		textObject.GetComponent<Text> ().color = Color.white;
		textObject.GetComponent<Text> ().fontSize = 50;
		textObject.AddComponent<Outline> ().effectColor = Color.black;
		textObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		textObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		textObject.transform.SetParent (item.transform, false);
		textObject.transform.localPosition = new Vector3(0f, 0f, 0f);

		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_orange");
		item.GetComponent<Image> ().type = Image.Type.Sliced;
		item.AddComponent<Outline> ();
		// The two half-width buttons are 290 wide at x = -155 and +155, so their inner edges sit
		// at -10 and +10 and leave a 20-unit gap.
		item.GetComponent<RectTransform> ().offsetMax = new Vector2 (145, 50);
		item.GetComponent<RectTransform> ().offsetMin = new Vector2 (-145, -50);
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			// The menu is destroyed before ShowRecords opens, so the records screen replaces this
			// menu rather than layering over it; the STATS button does the same.
			Destroy(view);
			ShowRecords();
		});
		item.transform.localPosition = new Vector3(-155f, -menu.GetComponent<RectTransform>().rect.height / 2 + 360, 0f);
		item.transform.SetParent (menu.transform, false);

		textObject = new GameObject ();
		textObject.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObject.GetComponent<Text> ().text = "SCORES";
		textObject.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		textObject.GetComponent<Text> ().color = Color.white;
		textObject.GetComponent<Text> ().fontSize = 48;
		// This Outline keeps its default effect colour; the other labels set black explicitly.
		textObject.AddComponent<Outline> ();
		textObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (145, 50);
		textObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (-145, -50);
		textObject.transform.SetParent (item.transform, false);
		textObject.transform.localPosition = new Vector3(0f, 0f, 0f);

		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_orange");
		item.GetComponent<Image> ().type = Image.Type.Sliced;
		item.AddComponent<Outline> ();
		item.GetComponent<RectTransform> ().offsetMax = new Vector2 (145, 50);
		item.GetComponent<RectTransform> ().offsetMin = new Vector2 (-145, -50);
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			Destroy(view);
			ShowStats();
		});
		item.transform.localPosition = new Vector3(155f, -menu.GetComponent<RectTransform>().rect.height / 2 + 360, 0f);
		item.transform.SetParent (menu.transform, false);

		textObject = new GameObject ();
		textObject.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObject.GetComponent<Text> ().text = "STATS";
		textObject.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		textObject.GetComponent<Text> ().color = Color.white;
		textObject.GetComponent<Text> ().fontSize = 48;
		textObject.AddComponent<Outline> ();
		textObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (145, 50);
		textObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (-145, -50);
		textObject.transform.SetParent (item.transform, false);
		textObject.transform.localPosition = new Vector3(0f, 0f, 0f);

		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_orange");
		item.GetComponent<Image> ().type = Image.Type.Sliced;
		item.AddComponent<Outline> ();
		item.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		item.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			// This is the one action button that does not destroy the view, so the menu is still
			// open when OnLeaderBoard returns.
			OnLeaderBoard();
		});
		item.transform.localPosition = new Vector3(0f, -menu.GetComponent<RectTransform>().rect.height / 2 + 230, 0f);
		item.transform.SetParent (menu.transform, false);

		textObject = new GameObject ();
		textObject.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObject.GetComponent<Text> ().text = "LEADERBOARD";
		textObject.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		textObject.GetComponent<Text> ().color = Color.white;
		textObject.GetComponent<Text> ().fontSize = 50;
		textObject.AddComponent<Outline> ().effectColor = Color.black;
		textObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		textObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		textObject.transform.SetParent (item.transform, false);
		textObject.transform.localPosition = new Vector3(0f, 0f, 0f);

		//RESTART GAME
		item = new GameObject ();
		item.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_blue");
		item.GetComponent<Image> ().type = Image.Type.Sliced;
		item.AddComponent<Outline> ();
		item.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		item.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		item.AddComponent<Button> ().image = item.GetComponent<Image> ();
		// Restart does the same as RANDOM GAME except that it passes false to StartGame, including
		// the streak reset.
		item.GetComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f);
			ShowBetweenGames (false, true);
			StartGame (false);
			SecurityPlayerPrefs.SetInt ("LongestWinningStreak", Mathf.Max (SecurityPlayerPrefs.GetInt ("LongestWinningStreak", 0), SecurityPlayerPrefs.GetInt ("WinningStreak", 0)));
			SecurityPlayerPrefs.SetInt ("WinningStreak", 0);
			Destroy (view);
		});
		item.transform.localPosition = new Vector3(0f, -menu.GetComponent<RectTransform>().rect.height / 2 + 100, 0f);
		item.transform.SetParent (menu.transform, false);

		textObject = new GameObject ();
		textObject.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObject.GetComponent<Text> ().text = "RESTART GAME";
		textObject.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		textObject.GetComponent<Text> ().color = Color.white;
		textObject.GetComponent<Text> ().fontSize = 50;
		textObject.AddComponent<Outline> ().effectColor = Color.black;
		textObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		textObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		textObject.transform.SetParent (item.transform, false);
		textObject.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
	#endregion
}
