/*
 * Supporting members of the game component for a layout of four free cells, four foundations and
 * eight tableaus, all addressed by one signed stack index: free cells are -1 to -4, foundations 0
 * to 3 and tableaus 4 to 11. GetDropablePosition uses that index to offer legal targets for a
 * dragged card, AddMoveInfo records moves in it, and PopMoveInfo decodes it to undo them. The
 * saved deal lives in playInfo, which UpdatePlayInfo snapshots, SavePlayInfo writes, LoadPlayInfo
 * reads back and ClearHistory discards. A promotional banner is described by a web request,
 * fetched from cache or network, and shown once at a time under the isBanner flag. Alerts and
 * confirms are built as UI objects at run time, and Update drives the idle hint, the per-second
 * score decay and the clocks.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public partial class Game : MonoBehaviour {

    /// <summary>
    /// Returns a two-element ArrayList: element 0 is a List&lt;Vector3&gt; of local drop positions
    /// and element 1 a List&lt;Stack&gt; of the matching stacks, kept in step by index. Candidates
    /// are added in this order: foundations, non-empty tableaus, empty tableaus, then free cells.
    /// The source stack is skipped by comparing its signed Index with each candidate's. siblings is
    /// the count of cards carried above the dragged one, so zero means a single card.
    /// </summary>
    public ArrayList GetDropablePosition (Stack stack, int suit, int rank, int siblings)
    {
        ArrayList dropables = new ArrayList ();
        List<Vector3> positions = new List<Vector3>();
        List<Stack> stacks = new List<Stack>();

        int freecell_count = 0;
        int tableau_count = 0;

        // empty free cell count
        for (int i=0; i<4; i++) {
            if (__freecell[i].Last == null)
                freecell_count ++;
        }

        // empty table count
        for (int i=0; i<8; i++) {
            if (__tableau[i].Last == null)
                tableau_count ++;
        }

        Debug.Log ("Siblings:" + siblings + ", freecell:" + freecell_count + ", tableaus:" + tableau_count);

        // Only a lone card may go to a foundation or a free cell, so both of those checks need
        // siblings to be zero or less.
        if (siblings <= 0) {
            for (int i=0; i<4; i++) {
                if (stack.Index == i)
                    continue;

                // Face packs suit and rank as suit*100 + rank. An empty foundation takes only rank
                // 1, and a filled one takes the next rank of the same suit. For example, Face 205
                // on top accepts suit 2, rank 6.
                if ((__foundation[i].Last == null && rank == 1) || 
                    (__foundation[i].Last != null && 
                    rank == __foundation[i].Last.Face % 100 + 1 && 
                     suit == __foundation[i].Last.Face / 100)) {
                    positions.Add(__foundation[i].transform.localPosition);
                    stacks.Add(__foundation[i]);
                }
            }
        }
        
        // A group of siblings+1 cards can move only if the empty free cells and empty tableaus can
        // hold the intermediate steps, giving (1+free)*(1+empty tableaus) cards. With 2 free cells
        // and 1 empty tableau the limit is 3*2 = 6 cards, so up to 5 siblings.
        if (siblings < (1 + freecell_count) * (1 + tableau_count)) {
            for (int i=0; i<8; i++) {
                if (stack.Index == i+4)
                    continue;
                
                // A tableau accepts a card one rank lower than its top card. Colour alternates
                // through suit parity: an odd suit may only cover an even suit, and the reverse.
                if (__tableau[i].Last != null &&
                    rank == __tableau[i].Last.Face % 100 - 1 &&
                     suit % 2 != __tableau[i].Last.Face / 100 % 2) {
                    // The drop point sits one open-card offset below the current top card,
                    // measured from the tableau's own position.
                    positions.Add(__tableau[i].transform.localPosition + __tableau[i].Last.transform.localPosition + Vector3.down * TABLEAU_OFFSET_OPEN);
                    stacks.Add(__tableau[i]);
                }
            }

            for (int i=0; i<8; i++) {
                if (stack.Index == i+4)
                    continue;
                
                // An empty tableau can't also serve as a holding space when it is the target, so
                // the limit drops to (1+free)*empty tableaus. With 2 free cells and 1 empty
                // tableau that is 3 cards, so up to 2 siblings.
                if (__tableau[i].Last == null && siblings < (1 + freecell_count) * tableau_count) {
                    positions.Add(__tableau[i].transform.localPosition);
                    stacks.Add(__tableau[i]);
                }
            }
        }

        if (siblings <= 0) {
            for (int i=0; i<4; i++) {
                if (stack.Index == -i-1)
                    continue;
                
                if (__freecell[i].Last == null) {
                    positions.Add(__freecell[i].transform.localPosition);
                    stacks.Add(__freecell[i]);
                }
            }
        }

        dropables.Add (positions);
        dropables.Add (stacks);

        return dropables;
    }

    /// <summary>
    /// Moves the shared particle object to the given local position and restarts its ParticleSystem
    /// there.
    /// </summary>
    public void PlayParticle (Vector3 position)
    {
        __particle.transform.localPosition = position;
        __particle.GetComponent<ParticleSystem> ().Play ();
    }

    /// <summary>
    /// Restores the saved deal from the file playinfo.dat in persistent storage. If the file is
    /// missing, or the deck or status array holds fewer than 52 entries, playInfo stays null, so
    /// callers start a fresh game.
    /// </summary>
    private void LoadPlayInfo() {
        string play_info_path = Application.persistentDataPath + Path.DirectorySeparatorChar + "playinfo.dat";
        if (File.Exists(play_info_path)) {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream f = File.Open(play_info_path, FileMode.Open);
            playInfo = (PlayInfo)bf.Deserialize(f);
            f.Close();
        } else {
            playInfo = null;
            return;
        }
        
        if (playInfo.deck == null || playInfo.status == null ||
            playInfo.deck.Length < 52 || playInfo.status.Length < 52) {
            playInfo = null;
        }
    }

    /// <summary>
    /// File.Create truncates any existing file, so every save replaces the previous snapshot
    /// completely.
    /// </summary>
    private void SavePlayInfo() {
        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "playinfo.dat";

        BinaryFormatter bf = new BinaryFormatter();
        FileStream f = File.Create(path);
        bf.Serialize(f, playInfo); 
        f.Close();
    }

    /// <summary>
    /// Creates the save record on first use from the current deal (_game) and its number. After
    /// that, each call only refreshes the stack contents, score, move count and elapsed ticks.
    /// </summary>
    private void UpdatePlayInfo()
    {
        if (playInfo == null) {
            playInfo = new PlayInfo();
            playInfo.Init(_game.ToArray(), _number);
        }
        playInfo.UpdateStatus(__freecell, __foundation, __tableau, _score, _move, _tick);
    }

    /// <summary>
    /// Appends one undo entry: how many cards moved, the signed source and target stack indexes,
    /// and the value later passed back as the open flag. Nothing is recorded while playInfo is
    /// null.
    /// </summary>
    private void AddMoveInfo(int count, int stack_from, int stack_to, int open_place)
    {
        if (playInfo != null) {
            if (playInfo.history == null) {
                playInfo.history = new List<MoveInfo>();
            }

            playInfo.history.Add(new MoveInfo(count, stack_from, stack_to, open_place));
        }
    }

    /// <summary>
    /// Undoes the newest history entry. It decodes both signed indexes back into stacks, moves the
    /// cards back, restores score and move count, drops the entry, then snapshots and saves so the
    /// file matches the board.
    /// </summary>
    private void PopMoveInfo()
    {
        if (playInfo == null || playInfo.history == null || playInfo.history.Count <= 0) {
            ShowAlert("Move First", "No history to be back.", "OK", null);
            return;
        }

        MoveInfo move = playInfo.history[playInfo.history.Count-1];

        Stack stackTo = null;
        Stack stackFrom = null;
        
        // Index decoding: -1 to -4 map to free cells 0 to 3, 0 to 3 to foundations, and 4 and up
        // to tableau index-4. For example, stack_to = -2 gives __freecell[1] and stack_to = 9
        // gives __tableau[5].
        if (move.stack_to < 0) {
            stackTo = __freecell[-move.stack_to-1];
        } else if (move.stack_to >= 0 && move.stack_to < 4) {
            stackTo = __foundation[move.stack_to];
        } else if (move.stack_to >= 4) {
            stackTo = __tableau[move.stack_to-4];
        }

        if (move.stack_from < 0) {
            stackFrom = __freecell[-move.stack_from-1];
        } else if (move.stack_from >= 0 && move.stack_from < 4) {
            stackFrom = __foundation[move.stack_from];
        } else if (move.stack_from >= 4) {
            stackFrom = __tableau[move.stack_from-4];
        }

        // The target must still hold at least as many cards as were moved, or the lowest moved
        // card can't be located.
        if (stackTo == null || stackFrom == null || stackTo.Cards.Length < move.count) {
            ShowAlert("Sorry", "Can't roll back the last move." + move.stack_to + "," + move.stack_from + "," + move.count, "OK", null);
            return;
        }

        // Cards.Length-count selects the lowest card of the moved group. For example, 3 cards
        // moved onto a tableau now holding 7 gives index 4, and that card is sent back to the
        // source stack.
        stackTo.Cards[stackTo.Cards.Length-move.count].MoveBack(stackFrom, move.open, true);
        // Moving a card onto a foundation is worth 300 points here. Undoing it takes them back,
        // floored at 0, and undoing a move off a foundation returns them.
        if (move.stack_to >= 0 && move.stack_to < 4) {
            _score = Mathf.Max(0, _score-300);
        }
        if (move.stack_from >= 0 && move.stack_from < 4) {
            _score += 300;
        }

        _move = Mathf.Max(0, _move-1);
        __move.text = "Move : " + _move;
        __score.text = "Score : " + _score.ToString("N0");

        playInfo.history.RemoveAt(playInfo.history.Count-1);

        UpdatePlayInfo ();
        SavePlayInfo ();
    }

    /// <summary>
    /// Deletes the save file and forgets the in-memory record, so the next UpdatePlayInfo builds a
    /// new one from the current deal. File.Delete does not throw when the file is already absent.
    /// </summary>
    private void ClearHistory()
    {
        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "playinfo.dat";
        File.Delete(path);
        playInfo = null;
    }

    /// <summary>
    /// Requests banner data for this platform and UI language. The reply is expected as
    /// "imageUrl|link". An empty reply splits into a single element and is ignored.
    /// </summary>
    private IEnumerator WWWBannerInfo()
    {
        string url =  "https://cross.playmileto.example/cross/?title=mileto.freecell&platform=" + (Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android") + "&lang=" + Language();
        WWW www = new WWW(url);
        yield return www;


        string bannerInfo = www.text;
        string[] bannerInfoArray = bannerInfo.Split('|');

        if (bannerInfoArray.Length >= 2 && bannerInfoArray[0].Length > 0) {
            string imageUrl = bannerInfoArray[0];
            bannerLink = bannerInfoArray[1];

            // The image is cached under its last path segment in the temporary cache folder.
            // WWWBannerImage writes to that same name, so a later run finds it and skips the
            // download.
            string[] urlArray = imageUrl.Split('/');
            string fileName = urlArray[urlArray.Length-1];
            string filePath = Application.temporaryCachePath + "/" + fileName;

            if (File.Exists(filePath)) {
                byte[] bytes = File.ReadAllBytes(filePath);
                // The 2x2 size is only a starting allocation, because LoadImage resizes the
                // texture to the decoded image.
                Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                texture.LoadImage(bytes);

                // isBanner prevents a second overlay while one is already showing.
                if (!isBanner)
                    ShowBanner(texture);
            } else {
                StartCoroutine(WWWBannerImage(imageUrl));
            }
        }
    }

    private string Language()
    {
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }

    /// <summary>
    /// Downloads the banner image over https even when the URL says http, and gives up silently on
    /// any request error.
    /// </summary>
    private IEnumerator WWWBannerImage(string imageUrl)
    {
        WWW www = new WWW(imageUrl.Replace("http:", "https:"));
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
            yield break;

        Texture2D texture = www.texture;
     

        string[] urlArray = imageUrl.Split('/');
        string fileName = urlArray[urlArray.Length-1];
        // The re-encoding format follows the last three letters of the file name. For example,
        // "a.PNG" gives "png" and is saved as PNG, while "a.jpeg" gives "peg" and is saved as JPG.
        string suffix = fileName.Substring(fileName.Length-3).ToLower();
        string filePath = Application.temporaryCachePath + "/" + fileName;

        byte[] bytes = suffix.Equals("png") ? texture.EncodeToPNG() : texture.EncodeToJPG();
        File.WriteAllBytes(filePath, bytes);

        if (!isBanner)
            ShowBanner(texture);
    }

    /// <summary>
    /// Builds the banner overlay under bannerView: a dimmed full-screen backdrop, the clickable
    /// image and a close button. Both buttons destroy the backdrop with its children and clear
    /// isBanner, so another banner may then be shown.
    /// </summary>
    private void ShowBanner(Texture2D texture)
    {
        isBanner = true;

        GameObject bg = new GameObject("Background");
        bg.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.3f);
        bg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH/2, -W_HEIGHT/2);
        bg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH/2, W_HEIGHT/2);
        bg.transform.localPosition = new Vector3(0, 0, 0);
        bg.transform.SetParent(bannerView.transform, false);
        
        GameObject banner = new GameObject("Banner");
        banner.AddComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector3(0.5f, 0.5f));
        banner.GetComponent<Image>().SetNativeSize();
        banner.AddComponent<Button>().image = banner.GetComponent<Image>();
        // The image is raised by half of BANNER_HEIGHT+10 so it is centred in the area above the
        // bottom banner strip.
        banner.transform.localPosition = new Vector3(0f, (BANNER_HEIGHT + 10f)/2, 0f);
        banner.transform.SetParent(bg.transform, false);
        banner.GetComponent<Button>().onClick.AddListener(delegate() {
            PlaySound(buttonSound);
            Application.OpenURL(bannerLink);
            Destroy(bg);
            isBanner = false;
        });

        float scale = 1f;
        // The image is shrunk to fit the width with a 10% margin and the height left above the
        // banner strip. The larger overflow ratio decides the scale. For example, if width*1.1 is
        // 1.5 times W_WIDTH and the height ratio is 1.2, the scale is 1/1.5.
        if (texture.width*1.1f > W_WIDTH || texture.height > W_HEIGHT-BANNER_HEIGHT-10f) {
            scale = 1f/Mathf.Max((texture.width*1.1f)/W_WIDTH, texture.height/(W_HEIGHT-BANNER_HEIGHT-10f));
            banner.transform.localScale = new Vector3(scale, scale, 1f);
        }

        GameObject close = new GameObject("Close");
        close.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_close");
        close.GetComponent<Image>().SetNativeSize();
        close.AddComponent<Button>().image = close.GetComponent<Image>();
        // Places the close button at the top-right corner of the scaled image, 10 units inside,
        // with the same vertical shift as the image.
        close.transform.localPosition = new Vector3(texture.width*scale/2 - 10, texture.height*scale/2 - 10 + (BANNER_HEIGHT + 10f)/2, 0f);
        close.transform.SetParent(bg.transform, false);
        close.GetComponent<Button>().onClick.AddListener(delegate() {
            PlaySound(buttonSound);
            Destroy(bg);
            isBanner = false;
        });


        // Stores the UTC time at which the banner was shown, under the "banner" key.
        SecurityPlayerPrefs.SetString("banner", System.DateTime.UtcNow.ToString());
    }

    /// <summary>
    /// Does nothing while sound is off. A delayed sound replaces the audio source's clip and
    /// ignores volume. An immediate sound uses PlayOneShot, which can overlap other sounds.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume = 1f, float delay = 0f)
    {
        if (isSound) {
            if (delay > 0f) {
                audioSource.clip = clip;
                audioSource.PlayDelayed(delay);
            } else {
                audioSource.PlayOneShot(clip, volume);
            }
        }
    }

    /// <summary>
    /// Builds a modal alert under gameView: a half-transparent full-screen backdrop, a 560x400
    /// sliced panel, a title, a body and one button. The button runs the optional callback and then
    /// destroys the backdrop with everything on it.
    /// </summary>
    private void ShowAlert (string title, string body, string ok, Action callback)
    {
        GameObject bg = new GameObject ();
        bg.AddComponent<Image> ().canvasRenderer.SetColor(new Color(0f, 0f, 0f, 0.5f));
        bg.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH/2, -W_HEIGHT/2);
        bg.GetComponent<RectTransform> ().offsetMax = new Vector2 (W_WIDTH/2, W_HEIGHT/2);
        
        bg.transform.SetParent (gameView.transform, false);
        bg.transform.localPosition = new Vector3 (0, 0, 0);
        
        GameObject pop = new GameObject ();
        pop.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_white");
        pop.GetComponent<Image> ().type = Image.Type.Sliced;
        pop.AddComponent<Outline> ();
        pop.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 200);
        pop.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -200);

        pop.transform.SetParent (bg.transform, false);
        pop.transform.localPosition = Vector3.zero;
        
        GameObject text = new GameObject ();
        text.AddComponent<Text> ().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text> ().text = title;
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().fontSize = 45;
        text.GetComponent<Text> ().color = Color.black;
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -50);
        
        text.transform.SetParent (pop.transform, false);
        // The panel's rect is 400 tall, so the title sits 200-60 = 140 units above its centre. The
        // button below sits at -200+70 = -130.
        text.transform.localPosition = new Vector3 (0, pop.GetComponent<RectTransform>().rect.size.y/2 - 60, 0);

        text = new GameObject ();
        text.AddComponent<Text> ().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text> ().text = body;
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().fontSize = 37;
        text.GetComponent<Text> ().color = new Color(0, 0, 0, 0.75f);
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (250, 100);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-250, -100);
        
        text.transform.SetParent (pop.transform, false);
        text.transform.localPosition = new Vector3 (0, 20, 0);

        GameObject btn = new GameObject ();
        btn.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_blue");
        btn.GetComponent<Image> ().type = Image.Type.Sliced;
        btn.GetComponent<RectTransform> ().offsetMax = new Vector2 (130, 50);
        btn.GetComponent<RectTransform> ().offsetMin = new Vector2 (-130, -50);
        btn.AddComponent<Button> ().image = btn.GetComponent<Image> ();
        btn.GetComponent<Button> ().onClick.AddListener (delegate() {
            PlaySound (buttonSound);

            if (callback != null)
                callback ();
            Destroy (bg);
        });
        btn.transform.localPosition = new Vector3 (0, -pop.GetComponent<RectTransform>().rect.size.y/2 + 70, 0);
        btn.transform.SetParent (pop.transform, false);

        text = new GameObject ();
        text.AddComponent<Text> ().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text> ().text = ok;
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 40;
        text.GetComponent<Text> ().lineSpacing = 0.8f;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (125, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-125, -50);
        
        text.transform.SetParent (btn.transform, false);
        text.transform.localPosition = new Vector3 (0, 0, 0);
        
        PlaySound(popupSound, 0.35f);
    }

    /// <summary>
    /// Same panel layout as ShowAlert but with two buttons. The blue one on the right (x = +135)
    /// runs the callback before closing. The green one on the left (x = -135) only closes, so
    /// cancelling never calls the callback.
    /// </summary>
    private void ShowConfirm (string title, string body, string ok, string cancel, Action callback)
    {
        GameObject bg = new GameObject ();
        bg.AddComponent<Image> ().canvasRenderer.SetColor(new Color(0f, 0f, 0f, 0.5f));
        bg.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH/2, -W_HEIGHT/2);
        bg.GetComponent<RectTransform> ().offsetMax = new Vector2 (W_WIDTH/2, W_HEIGHT/2);
        
        bg.transform.SetParent (gameView.transform, false);
        bg.transform.localPosition = new Vector3 (0, 0, 0);
        
        GameObject pop = new GameObject ();
        pop.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_white");
        pop.GetComponent<Image> ().type = Image.Type.Sliced;
        pop.AddComponent<Outline> ();
        pop.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 200);
        pop.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -200);

        pop.transform.SetParent (bg.transform, false);
        pop.transform.localPosition = Vector3.zero;
        
        GameObject text = new GameObject ();
        text.AddComponent<Text> ().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text> ().text = title;
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().fontSize = 45;
        text.GetComponent<Text> ().color = Color.black;
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -50);
        
        text.transform.SetParent (pop.transform, false);
        text.transform.localPosition = new Vector3 (0, pop.GetComponent<RectTransform>().rect.size.y/2 - 60, 0);

        text = new GameObject ();
        text.AddComponent<Text> ().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text> ().text = body;
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().fontSize = 37;
        text.GetComponent<Text> ().color = new Color(0, 0, 0, 0.75f);
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (250, 100);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-250, -100);
        
        text.transform.SetParent (pop.transform, false);
        text.transform.localPosition = new Vector3 (0, 20, 0);

        GameObject btn = new GameObject ();
        btn.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_blue");
        btn.GetComponent<Image> ().type = Image.Type.Sliced;
        btn.GetComponent<RectTransform> ().offsetMax = new Vector2 (130, 50);
        btn.GetComponent<RectTransform> ().offsetMin = new Vector2 (-130, -50);
        btn.AddComponent<Button> ().image = btn.GetComponent<Image> ();
        btn.GetComponent<Button> ().onClick.AddListener (delegate() {
            PlaySound (buttonSound);

            if (callback != null)
                callback ();
            Destroy (bg);
        });
        btn.transform.localPosition = new Vector3 (135, -pop.GetComponent<RectTransform>().rect.size.y/2 + 70, 0);
        btn.transform.SetParent (pop.transform, false);

        text = new GameObject ();
        text.AddComponent<Text> ().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text> ().text = ok;
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 40;
        text.GetComponent<Text> ().lineSpacing = 0.8f;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (125, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-125, -50);
        
        text.transform.SetParent (btn.transform, false);
        text.transform.localPosition = new Vector3 (0, 0, 0);

        btn = new GameObject ();
        btn.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_green");
        btn.GetComponent<Image> ().type = Image.Type.Sliced;
        btn.GetComponent<RectTransform> ().offsetMax = new Vector2 (130, 50);
        btn.GetComponent<RectTransform> ().offsetMin = new Vector2 (-130, -50);
        btn.AddComponent<Button> ().image = btn.GetComponent<Image> ();
        btn.GetComponent<Button> ().onClick.AddListener (delegate() {
            PlaySound (buttonSound);
            Destroy (bg);
        });
        btn.transform.localPosition = new Vector3 (-135, -pop.GetComponent<RectTransform>().rect.size.y/2 + 70, 0);
        btn.transform.SetParent (pop.transform, false);

        text = new GameObject ();
        text.AddComponent<Text> ().font = Resources.Load<Font>(COMMON_FONT);
        text.GetComponent<Text> ().text = cancel;
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 40;
        text.GetComponent<Text> ().lineSpacing = 0.8f;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (125, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-125, -50);
        
        text.transform.SetParent (btn.transform, false);
        text.transform.localPosition = new Vector3 (0, 0, 0);

        PlaySound(popupSound, 0.35f);
    }

    private void OnLeaderBoard ()
    {
        Debug.Log ("OnLeaderBoard");
        
        PlaySound (buttonSound);
        
        // If the user is not signed in, authentication runs first. The leaderboard screen is
        // opened once authentication completes, whatever its result.
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate ((bool success) => {
                Debug.Log ("HandleAuthenticated: " + success);
                Social.ShowLeaderboardUI ();
            });
        } else {
            Social.ShowLeaderboardUI ();
        }
    }

    private void OnAchievement ()
    {
        Debug.Log ("OnAchievement");
        
        PlaySound (buttonSound);
        
        // Same sign-in-then-show sequence as OnLeaderBoard, here for the achievements screen.
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate ((bool success) => {
                Debug.Log ("HandleAuthenticated: " + success);
                Social.ShowAchievementsUI ();
            });
        } else {
            Social.ShowAchievementsUI ();
        }
    }

    private void OnReview ()
    {
        PlaySound (buttonSound);

        Application.OpenURL (Application.platform == RuntimePlatform.IPhonePlayer ? REVIEW_URL_IOS : REVIEW_URL_ANDROID);

        // The flag key includes PROJECT_VERSION, so a review is recorded separately for each
        // version.
        SecurityPlayerPrefs.SetString ("isReview" + PROJECT_VERSION, true.ToString ());
    }

    private void Update ()
    {
        if (isPlaying) {
            // Show a hint after 12 idle seconds
            _timer_idle += Time.deltaTime;
            
            // _timer_idle is reset only when a hint fires here, and it keeps counting while the
            // game is paused.
            if (_timer_idle >= 12f) {
                _timer_idle = 0f;
                ShowHint ();
            }
            
            if (!_paused) {
                long prev_tick = _tick;
                                
                // _tick counts in units of 100 ns, 10,000,000 per second. For example, a frame of
                // 0.016 s adds 160,000.
                _tick += (int)(Time.deltaTime*10000000f);

                // True only when this frame crossed a whole-second boundary, so score and time
                // change once per second. The score loses 10 points per second with auto collect
                // on and 5 with it off, never dropping below 0.
                if (prev_tick/10000000 < _tick/10000000) {
                    _score = Mathf.Max(0, _score-(_auto_collect ? 10 : 5));
                    __score.text = "Score : " + _score.ToString ("N0");

                    // Shown as minutes and two-digit seconds. For example, a _tick of
                    // 1,234,000,000 is 123 whole seconds, shown as "2:03".
                    __time.text = "Time : " + _tick/10000000/60 + ":" + (_tick/10000000%60).ToString ("D2");
                }
            }
        }

        // The wall clock updates every frame, even when no game is being played, in 12-hour form
        // with an invariant AM/PM marker.
        if (__clock != null) {
            __clock.text = DateTime.Now.ToString("hh:mm tt", CultureInfo.InvariantCulture);
        }
    }
}
