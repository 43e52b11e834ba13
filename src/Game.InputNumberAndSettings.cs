/*
 * Builds two modal popups at runtime out of plain GameObjects and UI components, plus a helper
 * that mirrors part of the table layout. ShowInputNumber lays a dimmed overlay over gameView with
 * a panel, an integer input field and Start and close buttons. Start accepts only 1 to 1,000,000,
 * passes the number to the caller's callback and tears the overlay down. ShowSettings pauses the
 * game and builds an options board with four toggles and a How to Play row. Each toggle writes its
 * game field and stores it through SecurityPlayerPrefs, and the Left Handed toggle also calls
 * SwitchHand, which mirrors the foundation and free cell positions left to right.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Tapjoy;
using System;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Builds the popup and returns at once; the chosen number arrives later through callback, and
    /// only from a valid Start press. The X button closes the popup without calling callback, so
    /// the caller must cope with never hearing back.
    /// </summary>
    void ShowInputNumber(Action<int> callback)
    {
        // Full-screen backdrop, black at half alpha, spanning half of W_WIDTH and W_HEIGHT each
        // way from the center. Every later element hangs below it, so Destroy(bg) removes the
        // whole popup at once.
        GameObject bg = new GameObject();
        bg.AddComponent<Image>().canvasRenderer.SetColor(new Color(0, 0, 0, 0.5f));
        bg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
        bg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
        bg.transform.SetParent(gameView.transform, false);
        bg.transform.localPosition = new Vector3(0, 0, 0);

        // White panel of 560 by 480 units. Because offsets are set before SetParent(..., false),
        // the local size and layout carry over unchanged into the parent.
        GameObject pop = new GameObject();
        pop.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
        pop.GetComponent<Image>().type = Image.Type.Sliced;
        pop.AddComponent<Outline>();
        pop.GetComponent<RectTransform>().offsetMax = new Vector2(280, 240);
        pop.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -240);
        pop.transform.SetParent(bg.transform, false);
        pop.transform.localPosition = Vector3.zero;


        GameObject text = new GameObject();
        text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text>().text = "NUMBERED GAME";
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text>().fontSize = 40;
        text.GetComponent<Text>().color = Color.black;
        text.GetComponent<RectTransform>().offsetMax = new Vector2(280, 50);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -50);
        text.transform.SetParent(pop.transform, false);
        // The panel's rect height is 480, so the title sits 480 / 2 - 60 = 180 units above the
        // panel center.
        text.transform.localPosition = new Vector3(0, pop.GetComponent<RectTransform>().rect.size.y / 2 - 60, 0);

        text = new GameObject();
        text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text>().text = "Please input the number of game to play:";
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text>().fontSize = 35;
        text.GetComponent<Text>().color = new Color(0, 0, 0, 0.75f);
        text.GetComponent<RectTransform>().offsetMax = new Vector2(250, 100);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-250, -100);
        text.transform.SetParent(pop.transform, false);
        text.transform.localPosition = new Vector3(0, 60, 0);

        // Warning line starts empty and sits below the input. Both the input's change listener and
        // the Start handler capture it through the local warning variable.
        text = new GameObject();
        text.AddComponent<Text>().font = Resources.Load<Font>(THIN_FONT);
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text>().fontSize = 30;
        text.GetComponent<Text>().color = new Color(0.5f, 0, 0);
        text.GetComponent<RectTransform>().offsetMax = new Vector2(150, 25);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-150, -25);
        text.transform.SetParent(pop.transform, false);
        text.transform.localPosition = new Vector3(0, -90, 0);
        Text warning = text.GetComponent<Text>();


        // Rounded frame drawn behind the input field, with the same size and position as the
        // field, so it acts as a border.
        GameObject item = new GameObject();
        item.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/rounded_rect");
        item.GetComponent<Image>().type = Image.Type.Sliced;
        item.GetComponent<RectTransform>().offsetMax = new Vector2(160, 35);
        item.GetComponent<RectTransform>().offsetMin = new Vector2(-160, -35);
        item.transform.SetParent(pop.transform, false);
        item.transform.localPosition = new Vector3(0, -30, 0);


        // The input field itself, a tinted highlight sprite that doubles as the InputField's
        // image.
        item = new GameObject();
        item.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight_2");
        item.GetComponent<Image>().color = new Color(24/255f, 155/255f, 183/255f);
        item.GetComponent<Image>().type = Image.Type.Sliced;
        item.GetComponent<RectTransform>().offsetMax = new Vector2(160, 35);
        item.GetComponent<RectTransform>().offsetMin = new Vector2(-160, -35);

        item.AddComponent<InputField>().image = item.GetComponent<Image>();
        // IntegerNumber limits typing to digits with an optional leading minus sign.
        item.GetComponent<InputField>().contentType = InputField.ContentType.IntegerNumber;
        // Any edit clears the warning, so "Invalid number" only stays until the user changes the
        // text.
        item.GetComponent<InputField>().onValueChanged.AddListener((string number) => 
        {
            warning.text = string.Empty;
        });
        // Nine characters at most is 999,999,999, which fits in an int. TryParse therefore fails
        // only on empty or sign-only text, and the range check rejects everything above 1,000,000.
        item.GetComponent<InputField>().characterLimit = 9;
        item.transform.SetParent(pop.transform, false);
        item.transform.localPosition = new Vector3(0, -30, 0);

        text = new GameObject();
        text.AddComponent<Text>().font = Resources.Load<Font>(THIN_FONT);
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text>().fontSize = 35;
        text.GetComponent<Text>().supportRichText = false;
        text.GetComponent<Text>().color = Color.black;
        text.GetComponent<RectTransform>().offsetMax = new Vector2(150, 25);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-150, -25);
        text.transform.SetParent(item.transform, false);
        // textcontent is the field's display text. The Start handler parses this rather than
        // InputField.text.
        Text textcontent = text.GetComponent<Text>();
        item.GetComponent<InputField>().textComponent = textcontent;


        // Placeholder shown while the field is empty. It advertises the same 1 to 1,000,000 range
        // that the Start handler enforces.
        text = new GameObject();
        text.AddComponent<Text>().font = Resources.Load<Font>(THIN_FONT);
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text>().fontSize = 30;
        text.GetComponent<Text>().text = "Number 1 ~ 1,000,000";
        text.GetComponent<Text>().color = new Color(0, 0, 0, 0.5f);
        text.GetComponent<RectTransform>().offsetMax = new Vector2(150, 25);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-150, -25);
        text.transform.SetParent(item.transform, false);
        Text placeholder = text.GetComponent<Text>();
        item.GetComponent<InputField>().placeholder = placeholder;


        // Start button, 260 by 90 units, using the blue sprite.
        GameObject btn = new GameObject();
        btn.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
        btn.GetComponent<Image>().type = Image.Type.Sliced;
        btn.GetComponent<RectTransform>().offsetMax = new Vector2(130, 45);
        btn.GetComponent<RectTransform>().offsetMin = new Vector2(-130, -45);
        btn.AddComponent<Button>().image = btn.GetComponent<Image>();
        btn.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlaySound(buttonSound, 1.0f, 0.0f);
            int number;
            // Examples: "" fails the parse, "0" fails number < 1, "1000001" fails the upper bound,
            // and each of these sets the warning. "250" passes, calls callback(250) and closes the
            // popup.
            if (!int.TryParse(textcontent.text, out number) || number < 1 || number > 1000000)
            {
                warning.text = "Invalid number";
            }
            else
            {
                // A null callback is allowed; a valid press then just closes the popup.
                if (callback != null)
                {
                    callback(number);
                }
                // Destroy is deferred to the end of the frame, so this handler finishes even
                // though its own button is part of bg.
                Destroy(bg);
            }
        });
        // localPosition is set before SetParent, but worldPositionStays false keeps local values,
        // so the button ends up at -480 / 2 + 70 = -170 inside the panel.
        btn.transform.localPosition = new Vector3(0, -pop.GetComponent<RectTransform>().rect.size.y / 2 + 70, 0);
        btn.transform.SetParent(pop.transform, false);

        text = new GameObject();
        text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text>().text = "START";
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text>().color = Color.white;
        text.GetComponent<Text>().fontSize = 40;
        text.GetComponent<Text>().lineSpacing = 0.8f;
        text.AddComponent<Outline>();
        text.GetComponent<RectTransform>().offsetMax = new Vector2(125, 50);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-125, -50);
        text.transform.SetParent(btn.transform, false);
        text.transform.localPosition = new Vector3(0, 0, 0);


        // Close button, 66 by 66, in the panel's top-right corner at (280 - 50, 240 - 50) = (230,
        // 190). It plays the button sound and destroys the overlay without calling callback.
        item = new GameObject();
        item.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
        item.GetComponent<Image>().type = Image.Type.Sliced;
        item.GetComponent<RectTransform>().offsetMax = new Vector2(33, 33);
        item.GetComponent<RectTransform>().offsetMin = new Vector2(-33, -33);
        item.AddComponent<Button>().onClick.AddListener(() =>
        {
            PlaySound(buttonSound, 1.0f, 0.0f);
            Destroy(bg);
        });
        item.GetComponent<Button>().image = item.GetComponent<Image>();
        item.transform.SetParent(pop.transform, false);
        item.transform.localPosition = new Vector3(pop.GetComponent<RectTransform>().rect.size.x / 2 - 50, pop.GetComponent<RectTransform>().rect.size.y / 2 - 50, 0);

        text = new GameObject();
        text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text>().text = "X";
        text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text>().color = new Color(0, 0, 0, 0.66f);
        text.GetComponent<Text>().fontSize = 50;
        text.GetComponent<RectTransform>().offsetMax = new Vector2(33, 33);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-33, -33);
        text.transform.SetParent(item.transform, false);
        text.transform.localPosition = new Vector3(0, 0, 0);
        // Squashes the "X" glyph to 90% height inside its square.
        text.transform.localScale = new Vector3(1, 0.9f, 1);

        //sounds
        PlaySound(popupSound, 0.35f);
    }

    /// <summary>
    /// Opens the options screen under a root named "Settings". A backdrop click and the close
    /// button both destroy that root and call ShowBetweenGames(false, false). The How to Play row
    /// destroys it and calls ShowRules instead. Paused is set here, and nothing in this method
    /// clears it.
    /// </summary>
    void ShowSettings()
    {
        Paused = true;

        GameObject view = new GameObject("Settings");
        view.transform.SetParent(gameView.transform, false);
        view.transform.localPosition = new Vector3(0, 0, 0);      

        // The backdrop is a Button, so a click anywhere outside the board dismisses the screen.
        // The board is added to view after it and draws on top, so clicks on the board hit the
        // board's own controls first.
        GameObject background = new GameObject();

        background.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        background.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
        background.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);

        background.AddComponent<Button>().onClick.AddListener(() => 
        {
            PlaySound(buttonSound, 1.0f, 0.0f);

            Destroy(view);
            ShowBetweenGames(false, false);
        });
        background.GetComponent<Button>().image = background.GetComponent<Image>();
        background.transform.SetParent(view.transform, false);
        background.transform.localPosition = new Vector3(0, 0, 0);

        // Green-tinted board of 700 by 700 units; the title goes 350 - 60 = 290 above its center.
        GameObject settings_board = new GameObject();
        settings_board.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
        settings_board.GetComponent<Image>().type = Image.Type.Sliced;
        settings_board.GetComponent<Image>().color = new Color(0, 0.5f, 0);
        settings_board.GetComponent<RectTransform>().offsetMax = new Vector2(350, 350);
        settings_board.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -350);
        settings_board.transform.SetParent(view.transform, false);

        GameObject title = new GameObject();
        title.AddComponent<Text>().font = Resources.Load<Font>(TITLE_FONT);
        title.GetComponent<Text>().text = "❖ OPTIONS ❖";
        title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        title.GetComponent<Text>().color = new Color(0, 0.1f, 0);
        title.GetComponent<Text>().fontSize = 60;
        title.AddComponent<Outline>().effectColor = new Color(0, 1, 0, 0.25f);
        title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 50);
        title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -50);
        title.transform.SetParent(settings_board.transform, false);
        title.transform.localPosition = new Vector3(0, settings_board.GetComponent<RectTransform>().rect.size.y / 2 - 60, 0);

        // Snapshot of the current flags, used only to set each toggle's starting state. The
        // handlers write the real fields directly. The two arrays are paired by index, and the
        // titles double as dictionary keys and as the selector in the change handler, so their
        // order and spelling must stay in step.
        bool[] settings = new bool[4] { isSound, isMusic, _left_handed, _auto_collect};
        string[] settings_title = new string[4] { "Sound", "Music", "Left Handed", "Auto Collect"};

        Dictionary<string, GameObject> settings_objs = new Dictionary<string, GameObject>();

        // One row per toggle plus the How to Play row: 5 rows.
        int lines = settings.Length + 1;

        GameObject list_ = new GameObject();
        list_.AddComponent<Image>().color = Color.clear;
        // Integer math: 100 * 5 / 2 + 5 = 255, so the list is 510 units tall. It is placed at y =
        // 290 - 255 - 75 = -40 on the board.
        list_.GetComponent<RectTransform>().offsetMax = new Vector2(350, 100 * lines / 2 + 5);
        list_.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -100 * lines / 2 - 5);
        list_.transform.SetParent(settings_board.transform, false);
        list_.transform.localPosition = new Vector3(0, 290 - (100 * lines / 2 + 5) - 75, 0);

        GameObject section;
        section = new GameObject();
        section.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
        section.GetComponent<Image>().type = Image.Type.Sliced;
        section.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
        section.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
        section.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
        section.transform.SetParent(list_.transform, false);
        // Top separator at (5 - 1) / 2 * 100 + 50 = 250. Rows are centered at 200 - i * 100 (200,
        // 100, 0, -100, -200), and each row's separator sits 50 below its center.
        section.transform.localPosition = new Vector3(0, (lines - 1) / 2f * 100 + 50, 0);

        for (int i = 0; i < settings.Length + 1; i++)
        {
            section = new GameObject();
            section.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
            section.GetComponent<Image>().type = Image.Type.Sliced;
            section.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
            section.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
            section.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
            section.transform.SetParent(list_.transform, false);
            section.transform.localPosition = new Vector3(0, (lines - 1) / 2f * 100 - i * 100 - 50, 0);

            GameObject stit = new GameObject();
            stit.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
            // The extra final iteration, i == 4, becomes the How to Play row.
            stit.GetComponent<Text>().text = i >= settings.Length ? "How to Play" : settings_title[i];
            stit.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            stit.GetComponent<Text>().color = Color.white;
            stit.GetComponent<Text>().fontSize = 40;
            stit.AddComponent<Outline>();
            stit.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
            stit.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
            stit.transform.SetParent(list_.transform, false);
            stit.transform.localPosition = new Vector3(0, (lines - 1) / 2f * 100 - i * 100, 0);

            // How to Play gets an arrow at x = 240 and a transparent full-width button instead of
            // a toggle. The continue keeps it out of settings_objs, so only the four settings get
            // change handlers.
            if (i >= settings.Length)
            {
                stit = new GameObject();
                stit.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
                stit.GetComponent<Text>().text = ">>>>";
                stit.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
                stit.GetComponent<Text>().color = new Color(1, 1, 0, 0.75f);
                stit.GetComponent<Text>().fontSize = 40;
                stit.AddComponent<Outline>();
                stit.GetComponent<RectTransform>().offsetMax = new Vector2(100, 40);
                stit.GetComponent<RectTransform>().offsetMin = new Vector2(-100, -40);
                stit.transform.SetParent(list_.transform, false);
                stit.transform.localPosition = new Vector3(240, (lines - 1) / 2f * 100 - i * 100, 0);

                section = new GameObject();
                section.AddComponent<Image>().color = Color.clear;
                section.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
                section.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
                section.AddComponent<Button>().image = section.GetComponent<Image>();
                section.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PlaySound(buttonSound, 1.0f, 0.0f);

                    Destroy(view);
                    ShowRules();
                });
                section.transform.SetParent(list_.transform, false);
                section.transform.localPosition = new Vector3(0, (lines - 1) / 2f * 100 - i * 100, 0);
                continue;
            }

            // Sound and Music move their label 60 units right to make room for an icon at x =
            // -280. The other rows keep a centered, left-aligned label without an icon.
            if (settings_title[i] == "Sound")
            {
                stit.transform.localPosition = new Vector3(60, (lines - 1) / 2f * 100 - i * 100, 0);
                section = new GameObject();
                section.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_icon_sound");
                section.GetComponent<Image>().SetNativeSize();
                section.transform.SetParent(list_.transform, false);
                section.transform.localPosition = new Vector3(-280, (lines - 1) / 2f * 100 - i * 100, 0);
            }
            else if (settings_title[i] == "Music")
            {
                stit.transform.localPosition = new Vector3(60, (lines - 1) / 2f * 100 - i * 100, 0);
                section = new GameObject();
                section.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_icon_bgm");
                section.GetComponent<Image>().SetNativeSize();
                section.transform.SetParent(list_.transform, false);
                section.transform.localPosition = new Vector3(-280, (lines - 1) / 2f * 100 - i * 100, 0);
            }

            // Toggle built from bt_off as its background, with a bt_on child as the graphic that
            // the Toggle shows only while isOn is true.
            GameObject mark = new GameObject();
            mark.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_off");
            mark.GetComponent<Image>().SetNativeSize();
            mark.AddComponent<Toggle>().image = mark.GetComponent<Image>();
            mark.transform.SetParent(list_.transform, false);
            mark.transform.localPosition = new Vector3(240, (lines - 1) / 2f * 100 - i * 100, 0);

            GameObject checkmark = new GameObject();
            checkmark.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_on");
            checkmark.GetComponent<Image>().SetNativeSize();
            checkmark.transform.SetParent(mark.transform, false);
            mark.GetComponent<Toggle>().graphic = checkmark.GetComponent<Image>();

            // The starting state is set here, before any listener is attached in the next loop.
            // This keeps initialization from firing the handlers, which would save prefs, play
            // sounds and call SwitchHand.
            mark.GetComponent<Toggle>().isOn = settings[i];

            // Dictionary.Add throws on a duplicate key, so the titles must stay distinct.
            settings_objs.Add(settings_title[i], mark);
        }

        // Runs over the four toggle entries. index copies i so each closure keeps its own row,
        // because a for loop's variable is shared by all iterations. The lookup by
        // settings_title[index] relies on the dictionary keys matching the array.
        for (int i = 0; i < settings_objs.Count; i++)
        {
            int index = i;
            settings_objs[settings_title[index]].GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
            {
                
                // Each branch stores the new value in its field and saves it through
                // SecurityPlayerPrefs as the bool's string form, "True" or "False", under its own
                // key.
                if (settings_title[index] == "Sound")
                {
                    isSound = ison;
                    SecurityPlayerPrefs.SetString("isSound", isSound.ToString());
                    PlaySound(buttonSound); 
                }
                else if (settings_title[index] == "Music")
                {
                    isMusic = ison;
                    SecurityPlayerPrefs.SetString("isMusic", isMusic.ToString());
                    PlaySound(buttonSound);

                    // The music change takes effect at once by starting or stopping musicSource.
                    if(isMusic)
                    {
                        musicSource.Play();
                    }
                    else
                    {
                        musicSource.Stop();
                    }
                }
                else if (settings_title[index] == "Left Handed")
                {
                    PlaySound(buttonSound, 1.0f, 0.0f);
                    _left_handed = ison;
                    // SwitchHand mirrors positions no matter which way the value changed. Each
                    // toggle flip therefore swaps the layout once, which keeps it matching
                    // _left_handed only if the layout already matched the old value.
                    SwitchHand();
                    SecurityPlayerPrefs.SetString("LeftHanded", _left_handed.ToString());
                }
                else if (settings_title[index] == "Auto Collect")
                {
                    PlaySound(buttonSound, 1.0f, 0.0f);
                    _auto_collect = ison;
                    SecurityPlayerPrefs.SetString("AutoCollect", _auto_collect.ToString());
                }
                else if (settings_title[index] == "Auto Hint")
                {
                    PlaySound(buttonSound, 1.0f, 0.0f);
                    _auto_hint = ison;
                    SecurityPlayerPrefs.SetString("AutoHint", _auto_hint.ToString());
                }
            });
        }
        
        // Close button at the board's top-right corner, (350 - 50, 350 - 50) = (300, 300). It does
        // the same as a backdrop click.
        GameObject close = new GameObject();
        close.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_close");
        close.GetComponent<Image>().SetNativeSize();
        close.AddComponent<Button>().onClick.AddListener(()=> 
        {
            PlaySound(buttonSound, 1.0f, 0.0f);

            Destroy(view);
            ShowBetweenGames(false, false);
        });
        close.GetComponent<Button>().image = close.GetComponent<Image>();
        close.transform.SetParent(settings_board.transform, false);
        close.transform.localPosition = new Vector3(settings_board.GetComponent<RectTransform>().rect.size.x / 2 - 50, 
            settings_board.GetComponent<RectTransform>().rect.size.y / 2 - 50, 0);
    }

    /// <summary>
    /// Mirrors the first four foundation and free cell objects across the vertical center line by
    /// negating each local x and leaving y and z as they are. For example, x = -300 becomes 300.
    /// Calling it twice restores the original layout. Both arrays need at least four entries.
    /// </summary>
    private void SwitchHand()
    {
        for (int i = 0; i < 4; i++)
        {
            __foundation[i].transform.localPosition = new Vector3(-__foundation[i].transform.localPosition.x,
                __foundation[i].transform.localPosition.y, __foundation[i].transform.localPosition.z);
        }

        for (int i = 0; i < 4; i++)
        {
            __freecell[i].transform.localPosition = new Vector3(-__freecell[i].transform.localPosition.x,
                __freecell[i].transform.localPosition.y, __freecell[i].transform.localPosition.z);
        }
    }
}
