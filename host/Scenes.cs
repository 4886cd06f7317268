// Stands in for the engine's scenes (their files cannot be had here): builds the menu (0) and the
// match (1) from code, with the objects and references their scripts reach. Art is blank.
using UnityEngine;
using UnityEngine.UI;
using Kind = TrashFollower.TrashType;

/// <summary>
/// Every helper here adds objects as roots or children of objects built earlier, so later calls can
/// rely on the parents already existing.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The parent is set before the active state. With active false, the object and everything
    /// under it is skipped by GameObject.Find and by the host's Show, because both stop at any
    /// object whose own active flag is off.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Sets the world position, even for a child, and returns the same object so that calls can be
    /// chained.
    /// </summary>
    static GameObject At(GameObject g, float x, float y, float z)
    {
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static Text Label(string name, GameObject parent = null)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Image Picture(string name, GameObject parent = null, bool active = true)
    {
        return Make(name, parent, active).AddComponent<Image>();
    }

    // Triggers, so that heads get OnTriggerEnter from the litter and the drop points.
    static void Box(GameObject g, float size)
    {
        // Only x and z take the given size; the height stays 1. The engine's overlap test uses
        // half the summed sizes, so two size-1 boxes meet when their centres are under 1 apart,
        // and a head (1) meets a drop point (3) when they are under (1 + 3) / 2 = 2 apart.
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(size, 1, size);
    }

    static GameObject MainCamera()
    {
        // Raised to height 14 above the field, which lies at y 0.
        GameObject camera = At(Make("Main Camera"), 0, 14, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        return camera;
    }

    public static void Menu()
    {
        MainCamera();
        GameMenu menu = Make("GameMenu").AddComponent<GameMenu>();
        // Sprite names tile0 to tile8 are what Show prints as [tileN] once a tile image takes one.
        menu.TileSprites = new Sprite[9];
        // Starts inactive, so its tiles and SelectionFrame stay hidden and unfindable until
        // something activates the panel.
        menu.TilePanel = Picture("TilePanel", null, false).gameObject;
        menu.TileButtons = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            menu.TileSprites[i] = new Sprite { name = "tile" + i };
            // A 3 by 3 grid in screen units. For example, i = 4 sits at 700 + 120 * 1 = 820, 700 -
            // 120 * 1 = 580.
            menu.TileButtons[i] = At(Picture("tx" + i, menu.TilePanel).gameObject, 700 + 120 * (i % 3), 700 - 120 * (i / 3), 0);
            // Each selector's index matches the sprite and button at the same position in the
            // arrays.
            menu.TileButtons[i].AddComponent<SkinSelector>().skinIndex = i;
        }
        menu.SelectionFrame = Picture("SelectionFrame", menu.TilePanel);
        menu.PlayerAvatar = Picture("PlayerAvatar");
        menu.MatchPanel = Picture("MatchPanel", null, false).gameObject;
        menu.MatchImages = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            menu.MatchImages[i] = Picture("MatchImage" + i, menu.MatchPanel);
        }
        menu.NamePrompt = Picture("NamePrompt", null, false).gameObject;
        menu.NameInput = Make("NameInput").AddComponent<InputField>();
        menu.PlayerNameText = Label("PlayerNameText");
        menu.WarningPanel = Picture("WarningPanel", null, false).gameObject;
        menu.RulePanel = Picture("RulePanel", null, false).gameObject;
        menu.syImage = Picture("syImage");
        // Index 0 is named sound on and index 1 sound off, so the order matters to whatever reads
        // them.
        menu.SoundSprites = new[] { new Sprite { name = "sound on" }, new Sprite { name = "sound off" } };
    }

    // A head's or drop point's name label: Canvas/Text, with the avatar in Text/Image for heads.
    static void NameLabel(GameObject owner, bool avatar)
    {
        // Builds owner/Canvas/Text, and for heads also owner/Canvas/Text/Image, so the label
        // follows its owner.
        Text text = Label("Text", Make("Canvas", owner));
        if (avatar)
        {
            Picture("Image", text.gameObject);
        }
    }

    public static void Match()
    {
        GameObject camera = MainCamera();
        // Both scripts share the camera object, so a click on Main Camera reaches either of them.
        camera.AddComponent<PlayerNameList>();
        camera.AddComponent<Example>();

        tcsManager manager = Make("tcsManager").AddComponent<tcsManager>();
        manager.djstext = Label("djstext", manager.gameObject);
        // Rows are named row1 to row4, each with a name and an fs label, and are indexed from 0.
        manager.paiminText = new GameObject[4];
        Countdown countdown = Make("Countdown").AddComponent<Countdown>();
        countdown.TimeText = Label("TimeText", countdown.gameObject);
        countdown.RankText = Label("RankText", countdown.gameObject);
        // Inactive, so the four result slots under it are neither shown nor found until it is
        // turned on.
        countdown.ResultPanel = Make("ResultPanel", countdown.gameObject, false);
        countdown.RankSlots = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            manager.paiminText[i] = Make("row" + (i + 1), manager.gameObject);
            Label("name", manager.paiminText[i]);
            Label("fs", manager.paiminText[i]);
            countdown.RankSlots[i] = Make("slot" + (i + 1), countdown.ResultPanel);
            // Every slot gets the same six labels, in this order.
            foreach (string field in new[] { "mz", "fs", "shifs", "ganfs", "huifs", "haifs" })
            {
                Label(field, countdown.RankSlots[i]);
            }
        }

        // Prefabs of the litter, under an inactive holder; the hints in TrashTailController say
        // which kind each is.
        GameObject prefabs = Make("prefabs", null, false);
        // Paired with kinds by index, so both arrays must keep the same length and order. For
        // example, names[3] is ggx, which is huishoulaji.
        string[] names = { "qkl", "shuye", "bingan", "ggx", "shuzi", "kouhon", "chuankoutie", "lanqiu" };
        Kind[] kinds = { Kind.shilaji, Kind.shilaji, Kind.shilaji, Kind.huishoulaji, Kind.huishoulaji, Kind.Hazardous, Kind.Hazardous, Kind.DryWaste };
        GameObject[] trash = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            trash[i] = Make(names[i], prefabs);
            // Every litter prefab carries the tag sw and a size-1 trigger.
            trash[i].tag = "sw";
            Box(trash[i], 1);
            trash[i].AddComponent<TrashFollower>().CurrentTrashType = kinds[i];
        }
        // Two empty root objects with these names; nothing is attached to them.
        Make("sw");
        Make("shejihe");

        // Drop points near the field's edges, each with a spot for every kind.
        foreach ((string name, float x, float z) in new[] { ("wftfd", 12f, 15f), ("aitfd1", -15f, 10f), ("aitfd2", 15f, -10f), ("aitfd3", -10f, -15f) })
        {
            // Each drop point stands at ground level, is tagged tfd and has a 3-wide trigger.
            GameObject point = At(Make(name), x, 0, z);
            point.tag = "tfd";
            Box(point, 3);
            NameLabel(point, false);
            string[] spots = { "shi", "gan", "hui", "hai" };
            for (int i = 0; i < 4; i++)
            {
                // Puts the four spots on the corners of a 2-wide square around the point. For
                // wftfd at (12, 15): shi lands at (11, 14), gan at (13, 14), hui at (11, 16) and
                // hai at (13, 16).
                At(Make(spots[i], point), x + i % 2 * 2 - 1, 0, z + i / 2 * 2 - 1);
            }
        }

        // The player's head starts at (0, 0, -8), 8 units behind the field centre.
        GameObject head = At(Make("Playertou"), 0, 0, -8);
        TrashTailController player = head.AddComponent<TrashTailController>();
        head.AddComponent<AudioSource>();
        Box(head, 1);
        NameLabel(head, true);
        GameObject tong = Make("tong", head);
        Make("body", tong).AddComponent<MeshRenderer>();
        Make("lid", tong).AddComponent<MeshRenderer>();
        // These are the prefabs under the inactive holder, so the originals never take part in
        // physics or frames.
        player.trashPrefabs = trash;
        player.currentBin = Picture("currentBin").gameObject;
        player.binPositions = new GameObject[4];
        player.binMaterials = new Material[4];
        for (int i = 0; i < 4; i++)
        {
            // Screen positions near the right edge: x is 2150 and y runs 200, 350, 500 and 650 for
            // i = 0 to 3.
            player.binPositions[i] = At(Picture("bin" + i).gameObject, 2150, 200 + 150 * i, 0);
            player.binMaterials[i] = new Material();
        }
        // Two clips, read by index.
        player.bjsy = new[] { new AudioClip(), new AudioClip() };
        player.wbgstext = Label("wbgstext");
        player.messagePanel = Label("messagePanel").gameObject;
        // Hidden from the start, so its label is not shown.
        player.messagePanel.SetActive(false);

        (float x, float z)[] starts = { (-8, 0), (8, 0), (0, 8) };
        for (int id = 1; id <= 3; id++)
        {
            GameObject rival = At(Make("aitou" + id), starts[id - 1].x, 0, starts[id - 1].z);
            aitou ai = rival.AddComponent<aitou>();
            // Ids run from 1 to 3. Each rival's tail holder is a separate root object named aitail
            // plus its id, not a child of the rival.
            ai.customerId = id;
            ai.wasteBinParent = Make("aitail" + id);
            Box(rival, 1);
            NameLabel(rival, true);
        }

        // Placed in screen units, near the bottom-left corner of the 2280 by 1080 screen.
        At(Make("joystick"), 150, 150, 0).AddComponent<VirtualJoystick>();
        GameObject help = Make("tishiButton");
        // The help page starts inactive as a child of its button.
        help.AddComponent<tishiButton>().tsym = Picture("helpPage", help, false).gameObject;
    }
}
