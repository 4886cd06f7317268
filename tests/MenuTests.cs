/*
 * Exercises the game menu against the test engine: each test builds a menu whose panels start
 * inactive, advances a frame so its start-up logic runs, then calls menu actions and checks the
 * widgets and the JSON save file. Every test shares one save path. Saved rereads and parses that
 * file on each access, so assertions always see what was last written to disk.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// This is the file the menu is expected to write. Tests also write it directly to control what
    /// start-up loads.
    /// </summary>
    static string SaveFile => Application.persistentDataPath + "/gamesave1.save";

    /// <summary>
    /// File.ReadAllText throws if the file is missing, so use this only after an action that saves.
    /// </summary>
    static Save Saved => JsonUtility.FromJson<Save>(File.ReadAllText(SaveFile));

    /// <summary>
    /// Builds a menu with all the references it needs: five inactive panels under the menu, nine
    /// tile sprites and buttons, four match images and two sound sprites. The AudioSource on Main
    /// Camera is what the sound test later finds by that name.
    /// </summary>
    GameMenu Menu()
    {
        Add<AudioSource>("Main Camera");
        GameMenu m = Add<GameMenu>("menu");
        GameObject Panel(string name)
        {
            GameObject g = Make(name, m.gameObject);
            g.SetActive(false);
            return g;
        }
        m.TilePanel = Panel("TilePanel");
        m.MatchPanel = Panel("MatchPanel");
        m.NamePrompt = Panel("NamePrompt");
        m.WarningPanel = Panel("WarningPanel");
        m.RulePanel = Panel("RulePanel");
        m.TileSprites = new Sprite[9];
        m.TileButtons = new GameObject[9];
        m.MatchImages = new Image[4];
        for (int i = 0; i < 9; i++)
        {
            m.TileSprites[i] = new Sprite();
            m.TileButtons[i] = Add<Image>("tile" + i, m.TilePanel).gameObject;
            // Each button sits at an x equal to its index, so the selection frame's position shows
            // which tile is selected. For example, tile 3 puts the frame at (3,1,0).
            m.TileButtons[i].transform.position = new Vector3(i, 1, 0);
            // The selector carries the tile index of its button. Calling SelectSkin on it is how
            // the tests pick an avatar.
            m.TileButtons[i].AddComponent<SkinSelector>().skinIndex = i;
        }
        for (int i = 0; i < 4; i++)
        {
            m.MatchImages[i] = Add<Image>("match" + i, m.MatchPanel);
        }
        m.SelectionFrame = Add<Image>("frame", m.TilePanel);
        m.PlayerAvatar = Add<Image>("avatar");
        m.NameInput = Add<InputField>("input", m.NamePrompt);
        m.PlayerNameText = Add<Text>("name");
        m.syImage = Add<Image>("sound");
        // The tests expect sprite 0 while sound is on and sprite 1 while it is off.
        m.SoundSprites = new[] { new Sprite(), new Sprite() };
        return m;
    }

    [Fact]
    public void StartLoadsTheSaveAndKeepsValuesOnACorruptOne()
    {
        // The save sets tile 4 and sound off, so after one frame the avatar must be TileSprites[4]
        // and the sound icon SoundSprites[1].
        File.WriteAllText(SaveFile, """{"TileIndex":4,"playerName":"Ann","SoundOn":false}""");
        GameMenu m = Menu();
        Frames(1);
        Assert.Equal("Ann", m.PlayerNameText.text);
        Assert.Equal("Ann", m.NameInput.text);
        Assert.Same(m.TileSprites[4], m.PlayerAvatar.sprite);
        Assert.Same(m.SoundSprites[1], m.syImage.sprite);

        // A malformed save must not overwrite fields. The name set before the first frame
        // survives, and the sound icon shows sprite 0.
        File.WriteAllText(SaveFile, "{bad");
        Engine.Reset();
        m = Menu();
        m.playerName = "Bo";
        Frames(1);
        Assert.Equal("Bo", m.PlayerNameText.text);
        Assert.Same(m.SoundSprites[0], m.syImage.sprite);
    }

    [Fact]
    public void AvatarChoiceMovesTheFrameAndIsSaved()
    {
        File.WriteAllText(SaveFile, """{"TileIndex":3}""");
        GameMenu m = Menu();
        Frames(1);
        // open_xztx shows the tile panel. The frame already sits on the saved tile 3, at x = 3.
        m.open_xztx();
        Assert.True(m.TilePanel.activeInHierarchy);
        Assert.Same(m.TileSprites[5], m.TileButtons[5].GetComponent<Image>().sprite);
        Assert.Equal(new Vector3(3, 1, 0), m.SelectionFrame.transform.position);
        // Selecting tile 6 updates TileIndex and moves the frame to that button's x. The save is
        // checked only after close_xztx.
        m.TileButtons[6].GetComponent<SkinSelector>().SelectSkin();
        Assert.Equal(6, m.TileIndex);
        Assert.Equal(new Vector3(6, 1, 0), m.SelectionFrame.transform.position);
        m.close_xztx();
        Assert.False(m.TilePanel.activeInHierarchy);
        Assert.Equal(6, Saved.TileIndex);
    }

    [Fact]
    public void ConfirmNameShowsAndSavesIt()
    {
        GameMenu m = Menu();
        Frames(1);
        // ConfirmName takes the name from the input field, not from playerName.
        m.NameInput.text = "Cy";
        m.ConfirmName();
        Assert.Equal("Cy", m.PlayerNameText.text);
        Assert.Equal("Cy", Saved.playerName);
    }

    [Fact]
    public void ToggleSoundFlipsItTheSpriteAndTheMusicAndSavesIt()
    {
        GameMenu m = Menu();
        Frames(1);
        AudioSource music = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        // The first toggle turns sound off: sprite 1, music stopped and false in the save. The
        // second toggle restores all three.
        m.ToggleSound();
        Assert.False(m.SoundOn);
        Assert.Same(m.SoundSprites[1], m.syImage.sprite);
        Assert.False(music.isPlaying || Saved.SoundOn);
        m.ToggleSound();
        Assert.True(m.SoundOn);
        Assert.Same(m.SoundSprites[0], m.syImage.sprite);
        Assert.True(music.isPlaying && Saved.SoundOn);
    }

    [Fact]
    public void StartGameNeedsANameThenMatchesThreeRivalsAndLoadsScene1()
    {
        bool built = false;
        // Registers a builder for scene 1 so the test can tell whether the menu loaded it.
        SceneManager.builders[1] = () => built = true;
        GameMenu m = Menu();
        Frames(1);
        // Without a name, StartGame only shows the name prompt, which hides itself after about two
        // seconds. It neither saves nor shows the match panel.
        m.StartGame();
        Assert.True(m.NamePrompt.activeInHierarchy);
        Run(2.1f);
        Assert.False(m.NamePrompt.activeInHierarchy);
        Assert.False(m.MatchPanel.activeInHierarchy || built || File.Exists(SaveFile));

        // With a name, StartGame writes PlayCount 1 at once and shows the match panel. Scene 1
        // loads after about four seconds.
        m.playerName = "Dee";
        m.StartGame();
        Assert.Equal(1, Saved.PlayCount);
        Assert.True(m.MatchPanel.activeInHierarchy);
        Run(4.1f);
        Assert.True(built);
        // Slot 0 shows the player's avatar, tile 0 here. Slots 1 to 3 show three rivals whose
        // saved tile indices lie in 0 to 8.
        Assert.Same(m.TileSprites[0], m.MatchImages[0].sprite);
        int[] rivals = Saved.AiTileIndices;
        for (int i = 0; i < 3; i++)
        {
            Assert.InRange(rivals[i], 0, 8);
            Assert.Same(m.TileSprites[rivals[i]], m.MatchImages[i + 1].sprite);
        }
    }

    [Fact]
    public void WarningAndRulePanelsOpenAndATapClosesThem()
    {
        GameMenu m = Menu();
        Frames(1);
        m.ShowWarning();
        m.fltym();
        Assert.True(m.WarningPanel.activeInHierarchy && m.RulePanel.activeInHierarchy);
        // One Tap closes both panels.
        Tap();
        Assert.False(m.WarningPanel.activeInHierarchy || m.RulePanel.activeInHierarchy);
    }

    [Fact]
    public void OpenQqGroupOpensItsAddress()
    {
        // Captures console output, where OpenURL calls are expected to be logged, and restores the
        // real writer even if the call throws.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Menu().OpenQqGroup();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("OpenURL https://qq-group.example/join", output.ToString().Trim());
    }

    [Fact]
    public void HelpPageShowsOnTheFirstTwoPlaysTapClosesToggleSwitches()
    {
        GameMenu m = Menu();
        // A count of 2 still shows the help page at start; a count of 3 keeps it hidden.
        m.PlayCount = 2;
        tishiButton help = Add<tishiButton>("help");
        help.tsym = Make("tsym");
        help.tsym.SetActive(false);
        Frames(1);
        Assert.True(help.tsym.activeInHierarchy);
        // After a tap hides the page, each ToggleHint call flips it.
        Tap();
        Assert.False(help.tsym.activeInHierarchy);
        help.ToggleHint();
        Assert.True(help.tsym.activeInHierarchy);
        help.ToggleHint();
        Assert.False(help.tsym.activeInHierarchy);

        m.PlayCount = 3;
        // A new help component reads PlayCount at its own start, so changing the count between
        // components affects only the later one.
        help = Add<tishiButton>("help");
        help.tsym = Make("tsym");
        Frames(1);
        Assert.False(help.tsym.activeInHierarchy);
    }
}
