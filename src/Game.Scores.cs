/*
 * Builds the scores screen at runtime out of code-created UI objects, and clears the saved
 * records. ShowRecords pauses the game and then stacks these pieces under one background root: a
 * dimmed clickable overlay, a green panel, a masked scroll view with ten numbered rows, one row
 * per entry of _records, an optional highlight, a reset button and a close button. Because
 * everything hangs from that root, destroying it removes the whole screen. The overlay and the
 * close button both destroy it and call ShowBetweenGames(false, false). Reset goes through
 * ShowConfirm to RemoveRecords and then rebuilds the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;


public partial class Game : MonoBehaviour {

  #region Scores
  /// <summary>
  /// Creates a fresh copy of the screen on each call, with nothing cached. Each piece is positioned
  /// in its parent's local space, so sizes set before parenting drive the later offset maths.
  /// </summary>
  private void ShowRecords() {
    Paused = true;

    // Root of the screen: each click handler destroys this single object to close or rebuild
    // everything below it.
    GameObject background = new GameObject();
    background.transform.SetParent(gameView.transform, false);
    background.transform.localPosition = new Vector3(0, 0, 0);

    // Dimmed overlay
    GameObject overlay = new GameObject();
    overlay.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
    // GetComponent<RectTransform> works here because adding an Image gives the object a
    // RectTransform. With the default centre anchors, these offsets make a W_WIDTH by W_HEIGHT
    // rectangle centred on the root.
    overlay.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
    overlay.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
    // Clicking anywhere on the overlay outside the panel closes the screen exactly as the close
    // button does.
    overlay.AddComponent<Button>().onClick.AddListener(() => {
      PlaySound(buttonSound, 1f);
      Destroy(background);
      ShowBetweenGames(false, false);
    });
    overlay.GetComponent<Button>().image = overlay.GetComponent<Image>();
    overlay.transform.SetParent(background.transform, false);
    overlay.transform.localPosition = new Vector3(0, 0, 0);

    GameObject panel = new GameObject();
    panel.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
    panel.GetComponent<Image>().type = Image.Type.Sliced;
    panel.GetComponent<Image>().color = new Color(0f, 0.5f, 0f);
    panel.AddComponent<Outline>();
    // The panel is 700 by 940, and later placements read this size back from rect.size.
    panel.GetComponent<RectTransform>().offsetMax = new Vector2(350, 470);
    panel.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -470);
    panel.transform.SetParent(background.transform, false);

    // Title
    GameObject tObject = new GameObject();
    tObject.AddComponent<Text>().font = Resources.Load<Font>(TITLE_FONT);
    tObject.GetComponent<Text>().text = "❖ SCORES ❖";
    tObject.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
    tObject.GetComponent<Text>().color = new Color(0, 0.1f, 0);
    tObject.GetComponent<Text>().fontSize = 60;
    tObject.AddComponent<Outline>().effectColor = new Color(0, 1, 0, 0.25f);
    tObject.GetComponent<RectTransform>().offsetMax = new Vector2(300, 50);
    tObject.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -50);
    tObject.transform.SetParent(panel.transform, false);
    // Puts the title 60 below the panel's top edge: 940 / 2 - 60 = 410.
    tObject.transform.localPosition = new Vector3(0, panel.GetComponent<RectTransform>().rect.size.y / 2 - 60);

    // Scroll View
    GameObject view = new GameObject("ScrollView");
    // The mask clips content to the 700 by 720 view, and showMaskGraphic hides the mask's own
    // Image.
    view.AddComponent<Mask>().showMaskGraphic = false;
    view.AddComponent<Image>();
    view.GetComponent<RectTransform>().offsetMax = new Vector2(350, 360);
    view.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -360);
    view.transform.SetParent(panel.transform, false);
    view.transform.localPosition = new Vector3(0, 0, 0);
    
    // Scroll bar
    GameObject sBar = new GameObject("ScrollBar");
    sBar.AddComponent<Image>().color = Color.clear;
    sBar.GetComponent<RectTransform>().offsetMax = new Vector2(5, 310);
    sBar.GetComponent<RectTransform>().offsetMin = new Vector2(-5, -310);
    sBar.AddComponent<Scrollbar>().direction = Scrollbar.Direction.BottomToTop;
    sBar.transform.SetParent(panel.transform, false);
    // The 10-wide, 620-tall track sits at x = 330, inside the panel's right edge at 350.
    sBar.transform.localPosition = new Vector3(330, 0, 0);

    // Scroll handle
    GameObject sHandle = new GameObject();
    sHandle.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line_1");
    sHandle.GetComponent<Image>().type = Image.Type.Sliced;
    sHandle.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
    sHandle.GetComponent<RectTransform>().offsetMax = new Vector2(5, 50);
    sHandle.GetComponent<RectTransform>().offsetMin = new Vector2(-5, -50);
    sHandle.transform.SetParent(sBar.transform, false);
    sBar.GetComponent<Scrollbar>().handleRect = sHandle.GetComponent<RectTransform>();

    // Content panel
    GameObject content = new GameObject();
    content.AddComponent<Image>().color = Color.clear;
    // Content is 1010 tall, 290 more than the 720 view, which is the vertical scroll range.
    // Centred at y = -155, it spans from -660 up to 350.
    content.GetComponent<RectTransform>().offsetMax = new Vector2(350, 505);
    content.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -505);
    content.transform.SetParent(view.transform, false);
    content.transform.localPosition = new Vector3(0, -155, 0);

    // Scroll rect
    view.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
    view.GetComponent<ScrollRect>().horizontal = false;
    view.GetComponent<ScrollRect>().verticalScrollbar = sBar.GetComponent<Scrollbar>();

    GameObject oObject = new GameObject();
    oObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
    oObject.GetComponent<Image>().type = Image.Type.Sliced;
    oObject.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
    oObject.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
    oObject.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
    oObject.transform.SetParent(content.transform, false);
    // Top divider at y = 500, just inside the content's top half-height of 505.
    oObject.transform.localPosition = new Vector3(0, 500);

    // Draws ten fixed rank labels with a divider under each. Row i is centred at (4.5 - i) * 100,
    // so i = 0 gives 450 and i = 9 gives -450. Its divider sits 50 lower, so the last one is at
    // -500.
    for (int i = 0; i < 10; i++) {
      GameObject pObject = new GameObject();
      pObject.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
      pObject.GetComponent<Text>().text = (i + 1).ToString();
      pObject.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
      pObject.GetComponent<Text>().color = new Color(1, 1, 0, 0.75f);
      pObject.GetComponent<Text>().fontSize = 37;
      pObject.AddComponent<Outline>();
      pObject.GetComponent<RectTransform>().offsetMax = new Vector2(40, 50);
      pObject.GetComponent<RectTransform>().offsetMin = new Vector2(-40, -50);
      pObject.transform.SetParent(content.transform, false);
      pObject.transform.localPosition = new Vector3(-250, (4.5f - i) * 100, 0);

      oObject = new GameObject();
      oObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
      oObject.GetComponent<Image>().type = Image.Type.Sliced;
      oObject.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
      oObject.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
      oObject.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
      oObject.transform.SetParent(content.transform, false);
      oObject.transform.localPosition = new Vector3(0, (4.5f - i) * 100 - 50);
    }

    // row counts the entries placed so far. latest holds the position, in _records order, of the
    // newest date seen.
    int row = 0, latest = 0;
    // Entries
    foreach (var record in _records) {
      GameObject eObject = new GameObject();
      eObject.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
      // The score shows with group separators under the current culture, such as 12345 as "12,345"
      // in English cultures.
      eObject.GetComponent<Text>().text = record.Value.ToString("N0");
      eObject.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
      eObject.GetComponent<Text>().color = Color.white;
      eObject.GetComponent<Text>().fontSize = 37;
      eObject.AddComponent<Outline>().effectColor = Color.black;
      eObject.GetComponent<RectTransform>().offsetMax = new Vector2(100, 40);
      eObject.GetComponent<RectTransform>().offsetMin = new Vector2(-100, -40);
      eObject.transform.SetParent(content.transform, false);
      eObject.transform.localPosition = new Vector3(-200, (4.5f - row) * 100, 0);

      eObject = new GameObject();
      eObject.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
      // The date uses DateTime's default, culture-dependent format.
      eObject.GetComponent<Text>().text = record.Key.ToString();
      eObject.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
      eObject.GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.5f);
      eObject.GetComponent<Text>().fontSize = 35;
      eObject.AddComponent<Outline>().effectColor = new Color(0, 0, 0, 0.5f);
      eObject.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
      eObject.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
      eObject.transform.SetParent(content.transform, false);
      eObject.transform.localPosition = new Vector3(0, (4.5f - row) * 100, 0);

      // Compares against the key at position latest through ElementAt, which walks the enumeration
      // again. For dates Jan 3, Jan 5, Jan 4 in that order, latest goes 0, then 1, then stays 1.
      if (record.Key > _records.ElementAt(latest).Key) {
        latest = row;
      }
      row++;
    }

    // Needed because ElementAt(0) on an empty dictionary throws.
    if (row > 0) {
      // DateTime.Today is midnight at the start of today, so only an entry dated later than that
      // gets highlighted.
      if (_records.ElementAt(latest).Key > DateTime.Today) {
        oObject = new GameObject();
        oObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight");
        oObject.GetComponent<Image>().type = Image.Type.Sliced;
        oObject.GetComponent<RectTransform>().offsetMax = new Vector2(310, 45);
        oObject.GetComponent<RectTransform>().offsetMin = new Vector2(-310, -45);
        oObject.transform.SetParent(content.transform, false);
        // The 620 by 90 highlight goes on the newest entry's row. Being added after the texts, it
        // draws over them in sibling order.
        oObject.transform.localPosition = new Vector3(0, (4.5f - latest) * 100, 0);
      }
    }

    // Reset Button
    GameObject bObject = new GameObject();
    bObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_green");
    bObject.GetComponent<Image>().type = Image.Type.Sliced;
    bObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
    bObject.AddComponent<Outline>();
    bObject.GetComponent<RectTransform>().offsetMax = new Vector2(100, 40);
    bObject.GetComponent<RectTransform>().offsetMin = new Vector2(-100, -40);
    bObject.AddComponent<Button>().image = bObject.GetComponent<Image>();
    bObject.GetComponent<Button>().onClick.AddListener(() => {
      PlaySound(buttonSound, 1f);
      // The removal runs only from the confirm callback. Cancel leaves the records and this screen
      // untouched.
      ShowConfirm("Remove All Stats?", "Are you sure to remove all records?", "REMOVE NOW", "CANCEL", () => {
        RemoveRecords();

        // The rows were built from the old _records, so the screen is torn down and rebuilt to
        // show the emptied list.
        Destroy(background);  // Need to update records!
        ShowRecords();
      });
    });
    // SetParent with false keeps this local position, giving (-200, -470 + 70 = -400), near the
    // panel's bottom-left.
    bObject.transform.localPosition = new Vector3(-200, -panel.GetComponent<RectTransform>().rect.size.y / 2 + 70);
    bObject.transform.SetParent(panel.transform, false);

    GameObject lObject = new GameObject();
    lObject.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
    lObject.GetComponent<Text>().text = "RESET";
    lObject.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
    lObject.GetComponent<Text>().fontSize = 40;
    lObject.GetComponent<Text>().color = new Color(1, 1, 1, 0.75f);
    lObject.AddComponent<Outline>();
    lObject.GetComponent<RectTransform>().offsetMax = new Vector2(100, 40);
    lObject.GetComponent<RectTransform>().offsetMin = new Vector2(-100, -40);
    lObject.transform.SetParent(bObject.transform, false);
    lObject.transform.localPosition = new Vector3(0, 0, 0);

    // Close button
    oObject = new GameObject();
    oObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_close");
    // Sizes the button to the sprite's own pixel size, since no offsets are set for it.
    oObject.GetComponent<Image>().SetNativeSize();
    oObject.AddComponent<Button>().onClick.AddListener(() => {
      PlaySound(buttonSound, 1f);
      Destroy(background);
      ShowBetweenGames(false, false);
    });
    oObject.GetComponent<Button>().image = oObject.GetComponent<Image>();
    oObject.transform.SetParent(panel.transform, false);
    // Places the close button 50 in from the panel's top-right corner: (350 - 50, 470 - 50) =
    // (300, 420).
    oObject.transform.localPosition = new Vector3(panel.GetComponent<RectTransform>().rect.size.x / 2 - 50, panel.GetComponent<RectTransform>().rect.size.y / 2 - 50, 0);
  }

  /// <summary>
  /// Clears records in memory and overwrites the stored "Records" value. It leaves any open scores
  /// screen alone, so callers must rebuild it.
  /// </summary>
  private void RemoveRecords() {
    _records = new Dictionary<DateTime, int>();
    SecurityPlayerPrefs.SetString("Records", string.Empty);
  }
  #endregion
}
