/*
 * Builds the match scene by hand and tests the match scripts on it: the opening countdown, ranking
 * and the way home, the round timer and results, how the player and a rival collect, lose and
 * deliver pieces, the bin setters, the joystick and the follower's step. Scene lays out four heads
 * at y 3 with drop points 14 along z, an empty piece holder sw, the player's tail holder shejihe
 * and two piece prefabs under an inactive holder. Player then equips the first head with
 * TrashTailController.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests : EngineTest
{
    /// <summary>
    /// Index 0 is the player and 1 to 3 the rivals, matching the ranking rows and drop points built
    /// for the same index.
    /// </summary>
    static readonly string[] Heads = { "Playertou", "aitou1", "aitou2", "aitou3" };
    /// <summary>
    /// Text children of each results slot, in the order the results assertion joins them.
    /// </summary>
    static readonly string[] Cols = { "mz", "fs", "shifs", "ganfs", "huifs", "haifs" };
    tcsManager M;
    /// <summary>
    /// P[0] is qkl with type value 1, which SetWetBin selects; P[1] is lanqiu with type value 0,
    /// which SetDryBin selects.
    /// </summary>
    GameObject[] P = new GameObject[2];

    static Text Tx(string name, GameObject parent = null)
    {
        return Add<Text>(name, parent);
    }

    /// <summary>
    /// Walks the path one direct child at a time, since Transform.Find matches only a direct
    /// child's name; a missing step leaves null and the next lookup throws.
    /// </summary>
    static string T(GameObject g, string path)
    {
        Transform t = g.transform;
        foreach (string n in path.Split('/'))
        {
            t = t.Find(n);
        }
        return t.GetComponent<Text>().text;
    }

    // Places a copy of a prefab on the object, where physics hands it over.
    static GameObject On(GameObject prefab, GameObject g)
    {
        // Two frames run before returning, so the copy may already be reparented or destroyed.
        GameObject p = GameObject.Instantiate(prefab, g.transform.position, prefab.transform.rotation);
        Frames(2);
        return p;
    }

    // The match scene (heads at y 3, above the ground pieces), with the menu's GameMenu.
    void Scene()
    {
        GameObject cam = Make("Main Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<PlayerNameList>();
        cam.AddComponent<Example>();
        GameMenu g = Add<GameMenu>("GameMenu");
        // The player tests expect the shorter name Anna on the head and drop point, not this full
        // name.
        g.playerName = "Annabel";
        g.TileSprites = new Sprite[9];
        M = Add<tcsManager>("tcsManager");
        M.djstext = Tx("djs");
        M.paiminText = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject row = M.paiminText[i] = Make("row");
            Tx("name", row);
            Tx("fs", row);
            GameObject h = Make(Heads[i]);
            h.transform.position = new Vector3(8 * i - 12, 3, 0);
            h.AddComponent<BoxCollider>().isTrigger = true;
            Add<Image>("Image", Tx("Text", Make("Canvas", h)).gameObject);
            // Heads sit at x -12, -4, 4 and 12; each drop point shares its head's x, is tagged
            // tfd, and is named wftfd for the player or aitfd1 to aitfd3 for the rivals.
            GameObject d = Make(i == 0 ? "wftfd" : "aitfd" + i, null, "tfd");
            d.transform.position = new Vector3(8 * i - 12, 3, 14);
            d.AddComponent<BoxCollider>();
            Tx("Text", Make("Canvas", d));
            foreach (string n in new[] { "shi", "gan", "hui", "hai" })
            {
                Make(n, d);
            }
        }
        Make("sw");
        Make("shejihe");
        GameObject hold = Make("prefabs");
        // The holder being off keeps the prefabs out of play, yet each keeps activeSelf true,
        // which Instantiate copies.
        hold.SetActive(false);
        for (int k = 0; k < 2; k++)
        {
            P[k] = Make(k == 0 ? "qkl" : "lanqiu", hold, "sw");
            P[k].AddComponent<BoxCollider>();
            P[k].AddComponent<TrashFollower>().CurrentTrashType = (TrashFollower.TrashType)(1 - k);
        }
    }

    TrashTailController Player()
    {
        GameObject h = GameObject.Find("Playertou");
        h.AddComponent<AudioSource>();
        TrashTailController t = h.AddComponent<TrashTailController>();
        t.trashPrefabs = P;
        t.currentBin = Make("bin");
        t.binPositions = new GameObject[4];
        t.binMaterials = new Material[4];
        GameObject tong = Make("tong", h);
        for (int i = 0; i < 4; i++)
        {
            t.binPositions[i] = Make("b");
            t.binPositions[i].transform.position = new Vector3(i, 0, 0);
            t.binMaterials[i] = new Material();
            Add<MeshRenderer>("m", tong);
        }
        t.bjsy = new[] { new AudioClip(), new AudioClip() };
        t.messagePanel = Tx("msg").gameObject;
        t.messagePanel.SetActive(false);
        t.wbgstext = Tx("n");
        return t;
    }

    [Fact]
    public void IntroCountsDownThenFreesPlayWithHeadsTurnedApart()
    {
        Scene();
        string seen = "";
        for (int i = 0; i < 372; i++)
        {
            Frames(1);
            seen += seen.EndsWith(M.djstext.text) ? "" : M.djstext.text;
            // GameActive holds true through the first 351 frames of the intro and is false by the
            // end, which is why other tests clear it to skip the intro.
            Assert.True(i > 350 || M.GameActive && M.djstext.enabled);
        }
        Assert.Equal("3210", seen);
        Assert.False(M.GameActive || M.djstext.enabled);
        for (int i = 1; i < 4; i++)
        {
            // Rivals 1 to 3 are expected at yaw 180, 90 and 270; entry 0 is never read.
            Assert.Equal(new[] { 0, 180, 90, 270 }[i], GameObject.Find(Heads[i]).transform.localEulerAngles.y, 1);
        }
    }

    [Fact]
    public void RankingPlacesByScoreTiesToLowerIndexAndFanhuiGoesHome()
    {
        Scene();
        // Scores 5, 8, 5, 2 give ranks 2, 1, 3, 4: p0 and p2 tie at 5 and the lower index ranks
        // higher.
        int[] s = { 5, 8, 5, 2 };
        for (int i = 0; i < 4; i++)
        {
            M.SetRankEntry(i, "p" + i, s[i], 0, 0, 0, 0);
        }
        Frames(1);
        Assert.Equal("2134", string.Concat(M.Ranking.Select(r => r.Rank)));
        Assert.Equal("p1 8,p0 5,p2 5,p3 2", string.Join(",", M.paiminText.Select(r => T(r, "name") + " " + T(r, "fs"))));
        bool home = false;
        // builders is static, so the entry is removed right after the loading frame, before any
        // assertion can fail.
        SceneManager.builders[0] = () => home = true;
        Time.timeScale = 0;
        M.fanhui();
        Frames(1);
        SceneManager.builders.Remove(0);
        Assert.True(home && Time.timeScale == 1);
        Assert.Null(GameObject.Find("tcsManager"));
    }

    [Fact]
    public void CountdownTicksStandsWhilePausedAndShowsResultsAtZero()
    {
        Scene();
        Countdown c = Add<Countdown>("Countdown");
        c.TimeText = Tx("time");
        c.RankText = Tx("rank");
        c.ResultPanel = Make("results");
        c.ResultPanel.SetActive(false);
        c.RankSlots = new GameObject[4];
        // Scores 3, 9, 1, 5 order the slots p1, p3, p0, p2, so the player at index 0 is third; the
        // last four columns are the arguments i to i + 3.
        int[] s = { 3, 9, 1, 5 };
        for (int i = 0; i < 4; i++)
        {
            c.RankSlots[i] = Make("slot", c.ResultPanel);
            foreach (string n in Cols)
            {
                Tx(n, c.RankSlots[i]);
            }
            M.SetRankEntry(i, "p" + i, s[i], i, i + 1, i + 2, i + 3);
        }
        Example ad = GameObject.Find("Main Camera").GetComponent<Example>();
        // Any non-null value makes the results show the full-screen ad once; it is expected to be
        // null afterwards.
        ad.fullScreenVideoAd = new object();
        // Just over a second, 63 frames, shows 04:59, one second gone from five minutes.
        Run(1.05f);
        Assert.Equal("04:59", c.TimeText.text);
        c.IsPaused = true;
        Run(1);
        int left = c.TotalTime;
        Run(2);
        Assert.Equal(left, c.TotalTime);
        c.IsPaused = false;
        // With 2 seconds left, three seconds of frames run the clock out; the console is captured
        // to see the single ad call.
        c.TotalTime = 2;
        TextWriter was = Console.Out;
        StringWriter o = new StringWriter();
        Console.SetOut(o);
        Run(3);
        Console.SetOut(was);
        Assert.Equal("ShowFullScreenVideoAd" + Environment.NewLine, o.ToString());
        Assert.Null(ad.fullScreenVideoAd);
        Assert.True(c.ResultPanel.activeInHierarchy && Time.timeScale == 0);
        Assert.Equal("第3名 00:00", c.RankText.text + " " + c.TimeText.text);
        Assert.Equal("p1 9 1 2 3 4,p3 5 3 4 5 6,p0 3 0 1 2 3,p2 1 2 3 4 5", string.Join(",", c.RankSlots.Select(g => string.Join(" ", Cols.Select(n => T(g, n))))));
    }

    [Fact]
    public void PlayerHeadGathersItsBinTypeRejectsOthersAndDeliversItsTail()
    {
        Scene();
        TrashTailController t = Player();
        GameObject head = t.gameObject, sw = GameObject.Find("sw"), tail = GameObject.Find("shejihe");
        Frames(1);
        // One frame runs first, so sw already holds four pieces; clearing GameActive then skips
        // the intro.
        M.GameActive = false;
        Assert.Equal(4, sw.transform.childCount);
        Assert.Equal("Anna", T(head, "Canvas/Text"));
        Assert.Equal("Anna\n的投放点", T(GameObject.Find("wftfd"), "Canvas/Text"));
        // The collected piece moves under shejihe, loses its collider and is tagged wb, while sw
        // gains a piece.
        GameObject p = On(P[0], head);
        Assert.Same(tail.transform, p.transform.parent);
        Assert.False(p.GetComponent<BoxCollider>().enabled);
        Assert.Equal("wb", p.tag);
        Assert.Equal(5, sw.transform.childCount);
        On(P[0], head);
        // A wrong and a matching piece in one step: the lost piece is not counted back in.
        GameObject.Instantiate(P[1], head.transform.position, P[1].transform.rotation);
        On(P[0], head);
        // Two matching pieces, then a wrong and a matching one together, leave two pieces and four
        // trail positions.
        Assert.True(t.weiba.Length == 2 && t.weiba.All(w => w != null) && t.trailPositions.Length == 4);
        for (int i = 0; i < 30; i++)
        {
            // Thirty more pieces fill the tail to its limit of 30; the last copy is destroyed and
            // the full message shows.
            p = On(P[0], head);
        }
        Text msg = t.messagePanel.GetComponent<Text>();
        Assert.True(p == null && t.weiba.Length == 30);
        Assert.StartsWith("尾巴已满30个", msg.text);
        // A dry piece on the wet bin shows the wrong-type message and costs a piece, leaving 29
        // under shejihe.
        On(P[1], head);
        Assert.Equal("篮球 是 干垃圾 ！", msg.text);
        Assert.True(t.messagePanel.activeInHierarchy);
        Assert.Equal(29, tail.transform.childCount);
        t.SetDryBin();
        On(P[1], head);
        // Moving the drop point onto the head delivers the tail: 29 wet and 1 dry score 30 and
        // empty weiba.
        GameObject.Find("wftfd").transform.position = head.transform.position;
        Frames(2);
        RankEntry r = M.Ranking[0];
        Assert.Equal("Anna 30 29 1", r.name + " " + r.Score + " " + r.WetWasteCount + " " + r.DryWasteCount);
        Assert.True(t.tailScore == 30 && t.weiba.Length == 0);
    }

    [Fact]
    public void BinSettersSwitchTypeBinAndHeadMaterials()
    {
        Scene();
        TrashTailController t = Player();
        // In this order the setters give type values 1, 0, 2, 3, move currentBin to
        // binPositions[i] at x i, and put binMaterials[i] on every renderer under tong.
        Action[] set = { t.SetWetBin, t.SetDryBin, t.SetRecyclableBin, t.SetHazardousBin };
        for (int i = 0; i < 4; i++)
        {
            set[i]();
            Assert.Equal(new[] { 1, 0, 2, 3 }[i], (int)t.currentBinType);
            Assert.Equal(i, t.currentBin.transform.position.x);
            foreach (Transform m in t.transform.Find("tong"))
            {
                Assert.Same(t.binMaterials[i], m.GetComponent<MeshRenderer>().material);
            }
        }
    }

    [Fact]
    public void RivalChasesTheNearestPieceDeliversAndLosesOneOnAFailedRoll()
    {
        Scene();
        Player().enabled = false;
        GameObject h = GameObject.Find("aitou1"), sw = GameObject.Find("sw");
        aitou a = h.AddComponent<aitou>();
        // customerId 1 ties this rival to Ranking[1] and to drop point aitfd1.
        a.customerId = 1;
        a.wasteBinParent = Make("tail1");
        // This lanqiu piece is about 11.7 from the rival at (-4, 3, 0); the qkl piece added next
        // at (-4, 3, -3) is 3 away and becomes the target.
        GameObject.Instantiate(P[1], new Vector3(6, 3, 6), P[1].transform.rotation).transform.parent = sw.transform;
        Frames(1);
        GameObject near = GameObject.Instantiate(P[0], new Vector3(-4, 3, -3), P[0].transform.rotation);
        near.transform.parent = sw.transform;
        a.isExpert = true;
        M.GameActive = false;
        Frames(2);
        Assert.Same(near, a.target);
        Run(0.5f);
        Assert.Same(a.wasteBinParent.transform, near.transform.parent);
        On(P[0], h);
        Assert.Equal(2, a.tail.Length);
        a.isExpert = false;
        // Seeded so that, in one step, the first of two pieces fails its roll and the second
        // passes: the lost piece is not counted back in.
        a.correctChance = 3;
        UnityEngine.Random.InitState(2);
        GameObject.Instantiate(P[0], h.transform.position, P[0].transform.rotation);
        On(P[0], h);
        Assert.True(a.tail.Length == 2 && a.tail.All(w => w != null) && a.pathPositions.Length == 4);
        // With correctChance 0 the roll fails: one tail piece is lost, leaving only near, and one
        // child under tail1.
        a.correctChance = 0;
        On(P[0], h);
        Assert.Equal(new[] { near }, a.tail);
        Assert.Equal(1, a.wasteBinParent.transform.childCount);
        // Delivering the one wet piece gives score 1, WetWasteCount 1 and an empty tail.
        GameObject.Find("aitfd1").transform.position = h.transform.position;
        Frames(2);
        RankEntry r = M.Ranking[1];
        Assert.Equal(a.aiName + " 1 1", r.name + " " + r.Score + " " + r.WetWasteCount);
        Assert.True(a.aiScore == 1 && a.tail.Length == 0);
    }

    [Fact]
    public void JoystickTurnsTheHeadAndKeepsTheKnobWithinReach()
    {
        GameObject head = Make("Playertou");
        head.transform.position = new Vector3(16, 0, -16);
        VirtualJoystick j = Add<VirtualJoystick>("knob");
        j.transform.position = new Vector3(200, 200, 0);
        // A touch at (500, 600) is 300 right and 400 up from the knob, 500 away, so the knob is
        // clamped to 50 along that line: (230, 240).
        j.maxRadius = 50;
        // The touch at x 2100, on the right of the 2280-wide screen, and the release at -1 both
        // leave the knob at home.
        foreach (float x in new[] { 500, 2100, 500, -1 })
        {
            Input.Touch(x, 600);
            if (x < 0)
            {
                Input.Release();
            }
            Frames(1);
            Assert.Equal(x == 500 ? "(230.00, 240.00, 0.00)" : "(200.00, 200.00, 0.00)", j.transform.position.ToString());
        }
        // The head keeps the yaw of the accepted drag: atan(300 / 400) is 36.87 degrees from +z
        // toward +x.
        Assert.Equal(36.87, head.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void FollowerStepsPointOneOrOneBeyondTen()
    {
        TrashFollower f = Add<TrashFollower>("piece");
        f.IsFollowing = true;
        f.FollowTarget = Make("bin");
        // At 50 away the piece steps 1 toward the target, ending at (0.6, 0, 0.8).
        f.FollowTarget.transform.position = new Vector3(30, 0, 40);
        Frames(1);
        Assert.Equal(1, f.transform.position.magnitude, 4);
        // The target is now 4 away, within 10, so the step is 0.1 along the same line, giving 1.1
        // from the origin.
        f.FollowTarget.transform.position = new Vector3(3, 0, 4);
        Frames(1);
        Assert.Equal(1.1, f.transform.position.magnitude, 4);
    }
}
