/*
 * Builds two modal popups at runtime from bare GameObjects placed under gameView: a scrolling
 * rules panel and a picker for card faces and backgrounds. Both set Paused first. Each popup is
 * closed by tapping the dimmed overlay or its close button, which destroys the popup's root object
 * and calls ShowBetweenGames(false, false). In the picker, thumbnail buttons call ChangeTheme. It
 * restyles the cards in __cards or the __bg image, saves the 1-based choice through
 * SecurityPlayerPrefs, and slides the matching highlight. The current choices live in the shared
 * fields _theme_face and _theme_bg.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public partial class Game : MonoBehaviour {

	/// <summary>
	/// Shows the rules popup. Every element hangs under a single root, so destroying that root in
	/// either close handler removes the whole popup at once.
	/// </summary>
	private void ShowRules () {
		// The color tags are Unity rich-text markup, which Text renders by default. The string is
		// shown as-is inside a fixed-height scroll area, so longer text needs the content and text
		// heights below raised to match.
		string text = "<color=#eeee00ff>> Game Rules</color>\n\n"
				+ "The goal of FreeCell is to collect all 52 cards to the four foundation piles in the upper-right corner.\n\n"
				+ "Foundation: The four foundation piles must be "
				+ "built up by suit from Ace(low in FreeCell) to King.\n\n"
				+ "Tableau: \n"
				+ "1) You can move a card from one tableau to another "
				+ "only when it makes descending order with alternate colors. "
				+ "You can put a black 7 on a red 8, for example.\n\n"
				+ "2) If you have an empty tableau, you can place any card.\n\n"
				+ "3) Moving a sequential stack of cards is the same as moving cards individually using free cells and/or empty tableau. Therefore, you need enough freecells or empty tableaus to move a sequencial stack of cards.\n\n"
				+ "4) Try to uncover the aces early.\n"
				+ "Try to keep free cells as many as possuble.\n"
				+ "Try to create empty tableau as soon as possible.\n\n"
				+ "<color=#eeee00ff>> Scoring</color>\n\n"
				+ "You receive 300 points for moving a card to a foundation pile.\n"
				+ "You loose 10 points on Auto Collect Mode, 5 points Manual Collect Mode every second.";

		// Neither close handler here clears Paused, so resuming is not done by this method.
		Paused = true;

		GameObject view = new GameObject ();
		view.transform.SetParent (gameView.transform, false);
		view.transform.localPosition = new Vector3(0, 0, 0);

		GameObject overlay = new GameObject ();
		overlay.AddComponent<Image>().color = new Color(0,0,0,0.5f);
		// With the RectTransform's default centred anchors, these offsets stretch the overlay over
		// the full W_WIDTH by W_HEIGHT window. A tap anywhere outside the box therefore lands on
		// its Button and closes the popup.
		overlay.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
		overlay.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
		overlay.AddComponent<Button>().onClick.AddListener(() =>  {
				PlaySound(buttonSound, 1f, 0f);
				Destroy(view);
				ShowBetweenGames(false, false);
			}
		);
		// Pointing the Button at the overlay's Image lets its press transitions tint that Image.
		overlay.GetComponent<Button>().image = overlay.GetComponent<Image>();
		overlay.transform.SetParent(view.transform, false);
		overlay.transform.localPosition = new Vector3(0, 0, 0);

		// The box is parented after the overlay, so it draws on top of it. The box's Image also
		// catches taps, so clicks inside the box do not fall through to the overlay and close it.
		GameObject box = new GameObject ();
		box.AddComponent<Image>().sprite = Resources.Load("Images/bt_white", typeof(Sprite)) as Sprite;
		box.GetComponent<Image>().type = Image.Type.Sliced;
		box.GetComponent<Image>().color = new Color(0, 0.5f, 0);
		box.AddComponent<Outline>();
		// The offsets give a 700 by 940 box centred on the view.
		box.GetComponent<RectTransform>().offsetMax = new Vector2(350, 470);
		box.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -470);
		box.transform.SetParent(view.transform, false);

		GameObject title = new GameObject ();
		title.AddComponent<Text>().font = Resources.Load(TITLE_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "❖ How to Play ❖";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		title.GetComponent<Text>().color = new Color(0,0.1f,0);
		title.GetComponent<Text>().fontSize = 60;
		title.AddComponent<Outline>().effectColor = new Color(0,1,0,0.25f);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -50);
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 50);
		title.transform.SetParent(box.transform, false);
		// Places the title near the top edge, at 940 / 2 - 60 = 410.
		title.transform.localPosition = new Vector3 (0, box.GetComponent<RectTransform> ().rect.size.y / 2 - 60, 0);

		// The Mask clips the scrolling content to this viewport. The plain Image gives the Mask a
		// graphic to clip against, and showMaskGraphic hides that graphic.
		GameObject scrollView = new GameObject ("ScrollView");
		scrollView.AddComponent<Mask>().showMaskGraphic = false;
		scrollView.AddComponent<Image>();
		scrollView.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -410);
		scrollView.GetComponent<RectTransform>().offsetMax = new Vector2(350, 410);
		scrollView.transform.SetParent(box.transform, false);
		// The viewport is 700 by 820. Shifting it down by 45 puts it between -455 and 365 in the
		// box, below the title.
		scrollView.transform.localPosition = new Vector3 (0, -45, 0);

		GameObject content = new GameObject ();
		content.AddComponent<Image>().color = Color.clear;
		// The content is 1400 tall inside an 820 viewport, leaving 580 units of vertical scroll.
		content.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -700);
		content.GetComponent<RectTransform>().offsetMax = new Vector2(350, 700);
		content.transform.SetParent(scrollView.transform, false);
		// A y of -290 puts the content's top edge at -290 + 700 = 410, which is the viewport's top
		// edge, so the text opens scrolled to the beginning.
		content.transform.localPosition = new Vector3 (0, -290, 0);

		// The ScrollRect is added only once the content exists, and it is locked to vertical
		// scrolling.
		scrollView.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
		scrollView.GetComponent<ScrollRect>().horizontal = false;

		// Reuses the title variable for the body text.
		title = new GameObject ();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = text;
		title.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
		title.GetComponent<Text>().color = new Color(1,1,1);
		title.GetComponent<Text>().fontSize = 32;
		// At 670 wide inside the 700-wide content, the text keeps a 15-unit margin on each side.
		// Its 1400 height matches the content.
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-335, -700);
		title.GetComponent<RectTransform>().offsetMax = new Vector2(335, 700);
		title.transform.SetParent(content.transform, false);
		title.transform.localPosition = new Vector3 (0, 0, 0);

		GameObject buttonClose = new GameObject ();
		buttonClose.AddComponent<Image>().sprite = Resources.Load("Images/bt_close", typeof(Sprite)) as Sprite;
		buttonClose.GetComponent<Image>().SetNativeSize();
		buttonClose.AddComponent<Button>().onClick.AddListener(() =>  {
				PlaySound(buttonSound, 1f, 0f);
				Destroy(view);
				ShowBetweenGames(false, false);
			}
		);
		buttonClose.GetComponent<Button>().image = buttonClose.GetComponent<Image>();
		buttonClose.transform.SetParent(box.transform, false);
		// Puts the close button 50 units in from the box's top-right corner, at (350 - 50, 470 -
		// 50) = (300, 420).
		buttonClose.transform.localPosition = new Vector3(
			box.GetComponent<RectTransform>().rect.size.x / 2 - 50,
			box.GetComponent<RectTransform>().rect.size.y / 2 - 50,
			0);
	 }

	/// <summary>
	/// Shows the theme picker: a non-scrolling row of card-face previews and a horizontally
	/// scrolling row of background thumbnails, each with a highlight marking the current choice.
	/// Every tap goes through ChangeTheme, while closing works the same way as in ShowRules.
	/// </summary>
	void ShowThemeMenu () {

		Paused = true;

		GameObject view = new GameObject ("Theme");
		view.transform.SetParent(gameView.transform, false);
		view.transform.localPosition = new Vector3(0, 0, 0);

		GameObject overlay = new GameObject ();
		// This overlay is dimmer than the rules overlay (alpha 0.25), but it closes the popup on
		// tap in the same way.
		overlay.AddComponent<Image>().color = new Color(0,0,0,0.25f);
		overlay.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
		overlay.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
		overlay.AddComponent<Button>().onClick.AddListener(() =>  {
				PlaySound(buttonSound, 1f, 0f);
				Destroy(view);
				ShowBetweenGames(false, false);
			}
		);
		overlay.GetComponent<Button>().image = overlay.GetComponent<Image>();
		overlay.transform.SetParent(view.transform, false);
		overlay.transform.localPosition = new Vector3(0, 0, 0);

		GameObject box = new GameObject ();
		box.AddComponent<Image>().sprite = Resources.Load("Images/bt_white", typeof(Sprite)) as Sprite;
		box.GetComponent<Image>().type = Image.Type.Sliced;
		box.GetComponent<Image>().color = new Color(0, 0.5f, 0);
		box.AddComponent<Outline>();
		box.GetComponent<RectTransform>().offsetMax = new Vector2(350, 270);
		box.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -270);
		box.transform.SetParent(view.transform, false);
		// The box is 540 tall, so its bottom edge sits at -W_HEIGHT / 2 + 380 - 270 +
		// BANNER_HEIGHT + 3. That is 113 units plus BANNER_HEIGHT above the window's bottom.
		box.transform.localPosition = new Vector3 (0, - W_HEIGHT / 2 + 380 + BANNER_HEIGHT + 3, 0);

		GameObject title = new GameObject ();
		title.AddComponent<Text>().font = Resources.Load(TITLE_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "❖ THEME ❖";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		title.GetComponent<Text>().color = new Color(0,0.1f,0);
		title.GetComponent<Text>().fontSize = 60;
		title.AddComponent<Outline>().effectColor = new Color(0,1,0,0.25f);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -50);
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 50);
		title.transform.SetParent(box.transform, false);
		// Title at 270 - 50 = 220 within the box.
		title.transform.localPosition = new Vector3 (0, box.GetComponent<RectTransform> ().rect.size.y / 2 - 50, 0);

		title = new GameObject ();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "Card Faces";
		title.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-320, -30);
		title.GetComponent<RectTransform>().offsetMax = new Vector2(320, 30);
		title.transform.SetParent(box.transform, false);
		// The "Card Faces" label sits at 270 - 120 = 150.
		title.transform.localPosition = new Vector3 (0, box.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50, 0);

		GameObject scrollViewFace = new GameObject ("ScrollView");
		scrollViewFace.AddComponent<Mask>().showMaskGraphic = false;
		scrollViewFace.AddComponent<Image>();
		scrollViewFace.GetComponent<RectTransform>().offsetMin = new Vector2(-315, -100);
		scrollViewFace.GetComponent<RectTransform>().offsetMax = new Vector2(315, 100);
		scrollViewFace.transform.SetParent(box.transform, false);
		// The face row's centre is 270 - 225 = 45, and the row is 200 tall.
		scrollViewFace.transform.localPosition = new Vector3 (0, box.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 105, 0);

		GameObject facesContent = new GameObject ();
		facesContent.AddComponent<Image>().color = Color.clear;
		// The content is exactly the size of the 630-wide viewport and no ScrollRect is attached,
		// so this row never scrolls. Any faces beyond the visible width are clipped by the Mask.
		facesContent.GetComponent<RectTransform>().offsetMin = new Vector2(-315, -100);
		facesContent.GetComponent<RectTransform>().offsetMax = new Vector2(315, 100);
		facesContent.transform.SetParent(scrollViewFace.transform, false);
		facesContent.transform.localPosition = new Vector3 (0, 0, 0);

		GameObject faceHighlight = new GameObject ("Highlight");
		faceHighlight.AddComponent<Image>().sprite = Resources.Load("Images/highlight", typeof(Sprite)) as Sprite;
		faceHighlight.GetComponent<Image>().SetNativeSize();
		faceHighlight.transform.SetParent(facesContent.transform);
		// Slot x is (index - 2.5) * 105. With six faces that centres the row: face 1 sits at
		// -262.5 and face 6 at 262.5. The formula must stay identical to the one in ChangeTheme.
		faceHighlight.transform.localPosition = new Vector3 ((_theme_face - 1 - 2.5f) * 105, 0);

		for (int j = 0; j < THEME_FACES; j++) {
			// A for-loop variable is shared across iterations, so each click handler captures its
			// own copy. Without the copy, every button would see the final value of j.
			int facei = j + 1;

			GameObject face = new GameObject ();
			// Each face preview is the sprite at Images/Cards/<n>/1_1.
			face.AddComponent<Image>().sprite = Resources.Load("Images/Cards/" + (j + 1) + "/1_1", typeof(Sprite)) as Sprite;
			face.GetComponent<Image>().SetNativeSize();
			face.AddComponent<Button>().image = face.GetComponent<Image>();
			face.GetComponent<Button>().onClick.AddListener(() =>  {
					PlaySound(buttonSound, 1f, 0f);
					// Passes _theme_bg as it is at click time, so the background is left
					// unchanged. The null argument leaves the background highlight where it is.
					ChangeTheme (facei, faceHighlight, _theme_bg, null);
				}
			);
			face.transform.SetParent(facesContent.transform, false);
			face.transform.localPosition = new Vector3 ((j - 2.5f) * 105, 0);
		}
		// The highlight was created before the thumbnails. Moving it to the last sibling makes it
		// render on top of them.
		faceHighlight.transform.SetAsLastSibling ();

		title = new GameObject ();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "Backgrounds";
		title.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-320, -30);
		title.GetComponent<RectTransform>().offsetMax = new Vector2(320, 30);
		title.transform.SetParent(box.transform, false);
		// The "Backgrounds" label sits at 270 - 340 = -70.
		title.transform.localPosition = new Vector3 (0, box.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 220, 0);

		GameObject scrollView = new GameObject ("ScrollView");
		scrollView.AddComponent<Mask>().showMaskGraphic = false;
		scrollView.AddComponent<Image>();
		scrollView.GetComponent<RectTransform>().offsetMin = new Vector2(-315, -100);
		scrollView.GetComponent<RectTransform>().offsetMax = new Vector2(315, 100);
		scrollView.transform.SetParent(box.transform, false);
		// The background viewport is centred at 270 - 445 = -175.
		scrollView.transform.localPosition = new Vector3 (0, box.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 220 - 105, 0);

		GameObject content = new GameObject ();
		content.AddComponent<Image>().color = Color.clear;
		// The content is 1050 wide against a 630 viewport, giving 420 units of horizontal scroll.
		// That is room for ten 105-wide slots.
		content.GetComponent<RectTransform>().offsetMin = new Vector2(-525, -100);
		content.GetComponent<RectTransform>().offsetMax = new Vector2(525, 100);
		content.transform.SetParent(scrollView.transform, false);
		// An x of 210 puts the content's left edge at 210 - 525 = -315, the viewport's left edge,
		// so the row opens at its first thumbnail.
		content.transform.localPosition = new Vector3 (210, 0, 0);

		scrollView.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
		scrollView.GetComponent<ScrollRect>().vertical = false;

		GameObject highlight = new GameObject ("Highlight");
		highlight.AddComponent<Image>().sprite = Resources.Load("Images/highlight", typeof(Sprite)) as Sprite;
		highlight.GetComponent<Image>().SetNativeSize();
		highlight.transform.SetParent(content.transform);
		// Uses the same slot formula as the thumbnails, centred on 4.5. Background 1 sits at
		// -472.5 and background 10 at 472.5, inside the content's ±525.
		highlight.transform.localPosition = new Vector3 ((_theme_bg - 1 - 4.5f) * 105, 0);

		for (int j = 0; j < THEME_BGS; j++) {
			int bg = j + 1;

			GameObject thumb = new GameObject ();
			// D2 zero-pads the index, so the paths run thumb_01, thumb_02, and so on.
			thumb.AddComponent<Image>().sprite = Resources.Load("Images/Backgrounds/thumb_" + (j + 1).ToString ("D2"), typeof(Sprite)) as Sprite;
			thumb.GetComponent<Image>().SetNativeSize();
			thumb.AddComponent<Button>().image = thumb.GetComponent<Image>();
			thumb.GetComponent<Button>().onClick.AddListener(() =>  {
					PlaySound(buttonSound, 1f, 0f);
					// Keeps the current face and passes no face highlight, so only the background
					// changes.
					ChangeTheme (_theme_face, null, bg, highlight);
				}
			);
			thumb.transform.SetParent(content.transform, false);
			thumb.transform.localPosition = new Vector3 ((j - 4.5f) * 105, 0);
		}
		highlight.transform.SetAsLastSibling ();

		// The arrows are plain Text with no Button, so they only hint that the row scrolls. They
		// are stretched three times vertically and sit at x ±330, just outside the viewport's ±315
		// edges, at 270 - 435 = -165.
		GameObject arrowL = new GameObject ();
		arrowL.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		arrowL.GetComponent<Text>().text = "<";
		arrowL.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		arrowL.GetComponent<Text>().color = new Color (0,0.25f,0);
		arrowL.GetComponent<Text>().fontSize = 40;
		arrowL.GetComponent<RectTransform>().offsetMin = new Vector2(-30, -30);
		arrowL.GetComponent<RectTransform>().offsetMax = new Vector2(30, 30);
		arrowL.transform.SetParent(box.transform, false);
		arrowL.transform.localScale = new Vector3 (1, 3, 1);
		arrowL.transform.localPosition = new Vector3 (-330, box.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 60 - 220 - 85, 0);

		GameObject arrowR = new GameObject ();
		arrowR.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		arrowR.GetComponent<Text>().text = ">";
		arrowR.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		arrowR.GetComponent<Text>().color = new Color (0,0.25f,0);
		arrowR.GetComponent<Text>().fontSize = 40;
		arrowR.GetComponent<RectTransform>().offsetMin = new Vector2(-30, -30);
		arrowR.GetComponent<RectTransform>().offsetMax = new Vector2(30, 30);
		arrowR.transform.SetParent(box.transform, false);
		arrowR.transform.localScale = new Vector3 (1, 3, 1);
		arrowR.transform.localPosition = new Vector3 (330, box.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 60 - 220 - 85, 0);

		GameObject buttonClose = new GameObject ();
		buttonClose.AddComponent<Image>().sprite = Resources.Load("Images/bt_close", typeof(Sprite)) as Sprite;
		buttonClose.GetComponent<Image>().SetNativeSize();
		buttonClose.AddComponent<Button>().onClick.AddListener(() =>  {
				PlaySound(buttonSound, 1f, 0f);
				Destroy(view);
				ShowBetweenGames(false, false);
			}
		);
		buttonClose.GetComponent<Button>().image = buttonClose.GetComponent<Image>();
		buttonClose.transform.SetParent(box.transform, false);
		// Puts the close button at (350 - 50, 270 - 50) = (300, 220).
		buttonClose.transform.localPosition = new Vector3(
			box.GetComponent<RectTransform>().rect.size.x / 2 - 50,
			box.GetComponent<RectTransform>().rect.size.y / 2 - 50,
			0);
	}

	/// <summary>
	/// Applies and saves a face and background pair. Each half does work only when its value
	/// differs from the stored one, so tapping the current choice reloads nothing. The highlights
	/// still move whenever a non-null object is passed.
	/// </summary>
	void ChangeTheme (int face, GameObject faceHighlight, int bg, GameObject bgHighlight) {

		// Card face
		if (face != _theme_face) {
			// Every card restyles itself through its own ChangeTheme before the new face is
			// recorded.
			for (int i = 0; i < __cards.Count; i++)
				__cards [i].ChangeTheme (face);
			_theme_face = face;
			// Saving under "ThemeFace" and "ThemeBG" makes the choice persist beyond this popup.
			SecurityPlayerPrefs.SetInt ("ThemeFace", _theme_face);
		}

		// Background
		if (bg != _theme_bg) {
			// Background file names use the same two-digit index as the thumbnails, such as bg_03
			// for background 3.
			__bg.GetComponent<Image> ().sprite = Resources.Load ("Images/Backgrounds/bg_" + bg.ToString ("D2"), typeof(Sprite)) as Sprite;
			_theme_bg = bg;
			SecurityPlayerPrefs.SetInt ("ThemeBG", _theme_bg);
		}

		// These positions must match the slot formulas used in ShowThemeMenu, or the highlight
		// will sit between thumbnails.
		if (faceHighlight != null)
			faceHighlight.transform.localPosition = new Vector3 ((face - 1 - 2.5f) * 105, 0);

		if (bgHighlight != null)
			bgHighlight.transform.localPosition = new Vector3 ((bg - 1 - 4.5f) * 105, 0);
	}
}
