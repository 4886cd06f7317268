/*
 * Drives the main menu: player name, avatar tile choice, a sound toggle, and a timed matchmaking
 * display that picks three random tiles before loading scene 1. State lives in public fields.
 * SavaGame persists it as JSON, and LoadGame restores it; Start and open_xztx call LoadGame before
 * using that state. Most user actions end in SavaGame, so the save file follows each change. A
 * static Instance gives other scripts access to the menu.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so it refers to the most recently awakened menu.
    /// </summary>
    public static GameMenu Instance;
    public Sprite[] TileSprites;
    public GameObject TilePanel;
    public GameObject[] TileButtons;
    public Image SelectionFrame;
    public Image PlayerAvatar;
    public GameObject MatchPanel;

    public Image[] MatchImages;
    public GameObject NamePrompt;
    public InputField NameInput;
    public Text PlayerNameText;
    public GameObject WarningPanel;
    public GameObject RulePanel;
    public int TileIndex;
    public int PlayCount;
    public string playerName;
    public bool SoundOn = true;
    public Image syImage;
    public Sprite[] SoundSprites;
    /// <summary>
    /// Tile indices picked for the three opponents in pipei; they are stored in the save file with
    /// the rest of the state.
    /// </summary>
    public int[] AiTileIndices = new int[3];
    void Awake ()
    {
        Instance = this;
    }
    void Start ()
    {
        LoadGame ();
        if (PlayerNameText != null)
        {
            PlayerNameText.text = playerName;
        }
        if (NameInput != null)
        {
            NameInput.text = playerName;
        }

        if (PlayerAvatar != null)
        {
            // TileIndex must be a valid index into TileSprites, including a value read from the
            // save file.
            PlayerAvatar.sprite = TileSprites[TileIndex];
        }
        if (SoundOn)
        {
            if (GameObject.Find ("Main Camera").GetComponent<AudioSource> () != null)
            {
                GameObject.Find ("Main Camera").GetComponent<AudioSource> ().Play ();
            }
            if (syImage != null)
            {
                syImage.GetComponent<Image> ().sprite = SoundSprites[0];
            }
        }
        else
        {
            if (GameObject.Find ("Main Camera").GetComponent<AudioSource> () != null)
            {
                GameObject.Find ("Main Camera").GetComponent<AudioSource> ().Stop ();
            }
            if (syImage != null)
            {
                syImage.GetComponent<Image> ().sprite = SoundSprites[1];
            }
        }
    }
    // Update is called once per frame
    void Update ()
    {
        // Reapplied every frame so that any change to TileIndex shows on the avatar at once.
        if (PlayerAvatar != null)
        {
            PlayerAvatar.sprite = TileSprites[TileIndex];
        }
        if (WarningPanel != null)
        {
            // Any left mouse press closes the warning and rule panels, so each stays open only
            // until the next click.
            if (Input.GetMouseButtonDown (0))
            {
                WarningPanel.SetActive (false);
            }
        }
        if (RulePanel != null)
        {
            if (Input.GetMouseButtonDown (0))
            {
                RulePanel.SetActive (false);
            }
        }
    }
    public void open_xztx ()
    {
        TilePanel.SetActive (true);
        LoadGame ();
        for (int i = 0; i < TileButtons.Length; i++)
        {
            TileButtons[i].GetComponent<Image> ().sprite = TileSprites[i];
        }
        // TileButtons[i] gets TileSprites[i], so TileSprites needs at least as many entries as
        // there are buttons. The frame is then placed over the saved tile's button.
        SelectionFrame.transform.position = TileButtons[TileIndex].transform.position;
    }
    public void close_xztx ()
    {
        SavaGame ();
        TilePanel.SetActive (false);
    }
    public void StartGame ()
    {
        // Resets the time scale, which the match timer sets to 0 when a match ends.
        Time.timeScale = 1;
        // A null or empty name blocks starting; the prompt is shown and the input is focused
        // instead.
        if (playerName == null || playerName == "")
        {
            NamePrompt.SetActive (true);
            StartCoroutine (wmtsxs ());
        }
        else
        {
            PlayCount++;

            SavaGame ();
            MatchPanel.SetActive (true);
            StartCoroutine (pipei ());


        }

    }
    /// <summary>
    /// Focuses the name field after 0.5 s, then hides the prompt 1.5 s later, 2 s after it
    /// appeared.
    /// </summary>
    IEnumerator wmtsxs ()
    {
        yield return new WaitForSeconds (0.5f);
        NameInput.ActivateInputField ();
        yield return new WaitForSeconds (1.5f);
        NamePrompt.SetActive (false);
    }
    IEnumerator pipei ()
    {
        MatchImages[0].sprite = TileSprites[TileIndex];
        yield return new WaitForSeconds (Random.Range (0f, 1f));
        // Integer Random.Range excludes the maximum, so each pick is 0 to 8 and TileSprites needs
        // at least nine sprites.
        AiTileIndices[0] = Random.Range (0, 9);
        MatchImages[1].sprite = TileSprites[AiTileIndices[0]];
        yield return new WaitForSeconds (Random.Range (0f, 1f));
        AiTileIndices[1] = Random.Range (0, 9);
        MatchImages[2].sprite = TileSprites[AiTileIndices[1]];
        yield return new WaitForSeconds (Random.Range (0f, 1f));
        AiTileIndices[2] = Random.Range (0, 9);
        MatchImages[3].sprite = TileSprites[AiTileIndices[2]];
        // Each of the four waits lasts 0 to 1 s, so the display runs for up to about 4 s before
        // the save and the scene load.
        yield return new WaitForSeconds (Random.Range (0f, 1f));

        // Saves again so that the opponent tiles just picked are stored before scene 1 loads.
        SavaGame ();
        SceneManager.LoadScene (1);
    }
    public void ConfirmName ()
    {
        PlayerNameText.text = NameInput.text;
        // Empty input still stores an empty name, which StartGame treats as having no name.
        playerName = NameInput.text;
        SavaGame ();
    }
    public void OpenQqGroup ()
    {
        // Opens a fixed external link through the platform's URL handler.
        Application.OpenURL ("https://qq-group.example/join");
    }
    public void ToggleSound ()
    {
        // SoundSprites[0] is shown while sound is on and SoundSprites[1] while it is off, matching
        // Start.
        if (SoundOn)
        {
            syImage.GetComponent<Image> ().sprite = SoundSprites[1];
            SoundOn = false;
            GameObject.Find ("Main Camera").GetComponent<AudioSource> ().Stop ();
        }
        else
        {
            syImage.GetComponent<Image> ().sprite = SoundSprites[0];
            SoundOn = true;
            GameObject.Find ("Main Camera").GetComponent<AudioSource> ().Play ();
        }
        SavaGame ();
    }
    private Save CreateSaveGameObject ()
    {
        Save save = new Save ();
        save.TileIndex = TileIndex;
        save.PlayCount = PlayCount;
        save.playerName = playerName;
        // Arrays are references, so the save object shares this array; SavaGame serializes it
        // straight away.
        save.AiTileIndices = AiTileIndices;
        save.SoundOn = SoundOn;
        return save;
    }
    public void SavaGame ()
    {
        Save save = CreateSaveGameObject ();
        // Each call overwrites the whole file with the JsonUtility output of the Save fields.
        File.WriteAllText (Application.persistentDataPath + "/gamesave1.save", JsonUtility.ToJson (save));
    }
    public void LoadGame ()
    {
        // With no file, the fields keep their current values, such as the inspector defaults.
        if (File.Exists (Application.persistentDataPath + "/gamesave1.save"))
        {
            Save save;
            try
            {
                save = JsonUtility.FromJson<Save> (File.ReadAllText (Application.persistentDataPath + "/gamesave1.save"));
            }
            catch (System.ArgumentException)
            {
                // JsonUtility throws ArgumentException on malformed JSON; the load is then skipped
                // and every field stays unchanged.
                return;
            }
            if (save == null)
            {
                return;
            }
            TileIndex = save.TileIndex;
            PlayCount = save.PlayCount;
            playerName = save.playerName;
            // Replaces the array with the deserialized one, whose length comes from the file
            // rather than the declared 3.
            AiTileIndices = save.AiTileIndices;
            SoundOn = save.SoundOn;
        }
    }
    public void ShowWarning ()
    {
        WarningPanel.SetActive (true);
    }
    public void fltym ()
    {
        RulePanel.SetActive (true);
    }
}
/// <summary>
/// Serializable mirror of the menu fields that JsonUtility writes to and reads back from the save
/// file.
/// </summary>
[System.Serializable]
public class Save
{
    public int TileIndex;
    public int PlayCount;
    public string playerName;
    public int[] AiTileIndices = new int[3];
    public bool SoundOn;
}
