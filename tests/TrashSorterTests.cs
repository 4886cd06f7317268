/*
 * Drives the sorting bin in a built scene. The constructor gives the bin a collider, a Canvas
 * child for popups, a tong child holding the renderer, four indicator spots, four materials and
 * bounds. Kept drops a tagged piece onto the bin and reports whether it still exists two frames
 * later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using B = TrashSorter.BinType;

public class TrashSorterTests : EngineTest
{
    TrashSorter bin;
    GameObject[] spots = new GameObject[4];
    Material[] mats = { new Material(), new Material(), new Material(), new Material() };

    public TrashSorterTests()
    {
        // 42 is the value the bin is expected to report as highScore.
        Add<GameManager>("gm").lajiyuzuigaodefen = 42;
        bin = Add<TrashSorter>("bin");
        bin.gameObject.AddComponent<BoxCollider>();
        Make("Canvas", bin.gameObject);
        // The renderer sits one level below tong, which is where the material checks look.
        Add<MeshRenderer>("a", Make("tong", bin.gameObject));
        for (int i = 0; i < 4; i++)
        {
            spots[i] = Make("spot");
            spots[i].transform.position = new Vector3(i, 9, 0);
        }
        bin.binPositions = spots;
        bin.binMaterials = mats;
        bin.scoreText = Add<Text>("score");
        bin.warningText = Add<Text>("warning");
        bin.scorePopup = Add<Text>("popup");
        bin.indicatorImage = Add<Image>("indicator");
        bin.Maxx = 5;
        bin.Minx = -5;
        // Only an upper y bound is set, and the clamp test expects y to stay free below.
        bin.Maxy = 3;
    }

    bool Kept(string tag)
    {
        GameObject piece = Make("piece", null, tag);
        piece.AddComponent<BoxCollider>();
        Frames(2);
        // A Unity object converts to false once destroyed, so false means the bin took the piece.
        return piece;
    }

    [Fact]
    public void ScoresTheSelectedTypeAndWarnsOnOthers()
    {
        // With the starting type, a huishoulaji piece scores 1 and pops "+1" under Canvas. A
        // ganlaji piece is still taken, but the score drops to 0 and the warning shows. A dimian
        // piece is left alone. With nullVector selected, nothing is taken.
        Assert.False(Kept("huishoulaji"));
        Assert.Equal(42, bin.highScore);
        Assert.Equal("得分：1", bin.scoreText.text);
        Assert.Equal("+1", bin.transform.Find("Canvas").GetChild(0).GetComponent<Text>().text);
        Assert.False(Kept("ganlaji"));
        Assert.Equal("得分：0", bin.scoreText.text);
        Assert.True(bin.warningText.enabled);
        Assert.Equal("! ! 这是：干垃圾", bin.warningText.text);
        Assert.True(Kept("dimian"));
        bin.currentType = B.nullVector;
        Assert.True(Kept("huishoulaji"));
        Assert.Equal(0, bin.score);
    }

    [Fact]
    public void ClampsToMinxMaxxAndMaxy()
    {
        bin.transform.position = new Vector3(9, 7, 1);
        Frames(1);
        // x is clamped to -5..5 and y only from above to 3. z is untouched, so (-9,-7,1) becomes
        // (-5,-7,1).
        Assert.Equal(new Vector3(5, 3, 1), bin.transform.position);
        bin.transform.position = new Vector3(-9, -7, 1);
        Frames(1);
        Assert.Equal(new Vector3(-5, -7, 1), bin.transform.position);
    }

    [Fact]
    public void SelectMovesTheIndicatorAndSwitchesMaterials()
    {
        Frames(1);
        // After start-up the indicator is at spot height 9. Each select moves it to that type's
        // spot and puts the same-index material on the tong renderer.
        Assert.Equal(9, bin.indicatorImage.transform.position.y);
        (Action, B, int)[] cases = { (bin.SelectWet, B.shilaji, 0), (bin.SelectDry, B.ganlaji, 1), (bin.SelectHazardous, B.youhailaji, 3), (bin.SelectRecyclable, B.huishoulaji, 2) };
        foreach ((Action select, B type, int i) in cases)
        {
            select();
            Assert.Equal(type, bin.currentType);
            Assert.Equal(i, bin.indicatorImage.transform.position.x);
            Assert.Same(mats[i], bin.transform.Find("tong").GetChild(0).GetComponent<MeshRenderer>().material);
        }
    }
}
