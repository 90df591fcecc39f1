/*
 * Drives the tool scenes through scripted input and checks saved stats, sounds and scene objects.
 * In scene 1, achievement progress comes from saved stats, and a collect pays once and is then
 * refused with the notUnlocked sound. In scene 2, the level editor places, turns and colours
 * pieces from the palette and stores them as blocks. Scenes 3 and 4 cover drawn hint segments and
 * a test map that builds an object and logs its data as JSON.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests : GameTest
{
    /// <summary>
    /// The clip last played through SoundManager's first AudioSource tells a paid collect from a
    /// refused one.
    /// </summary>
    static AudioClip LastSound => Find<AudioSource>("SoundManager").GetComponents<AudioSource>()[0].lastPlayed;

    [Fact]
    public void CollectedAchievementStaysRaisedAfterARestart()
    {
        Load(1);
        // Three rounds of playing and quitting bring the games-played achievement to 3/3.
        for (int i = 0; i < 3; i++) Run("press PlayButton", "wait 1.5", "key escape", "wait 1");
        Run("press AchievementButton", "wait 0.5");
        Assert.True(Shows("3/3"));
        int skips = PrefInfo.GetTotalSkip();
        Run("press Achievement2Collect", "wait 3");
        Assert.Equal((0, skips + 1), (PrefInfo.GetCoin(), PrefInfo.GetTotalSkip())); // the first prize
        Assert.True(Shows("Play 6 games"));
        // After a reload the achievement is expected to stay collected: progress reads 3/6, a
        // second collect plays notUnlocked, and the skip count stays the same.
        Load(1);
        Run("press AchievementButton", "wait 0.5", "press Achievement2Collect", "wait 3");
        Assert.True(Shows("3/6"));
        Assert.Equal("notUnlocked", LastSound.name);
        Assert.Equal(skips + 1, PrefInfo.GetTotalSkip());
        Assert.False(LoggedErrors);
    }

    /// <summary>The world point over the palette's pixel (dx, dy) from its centre.</summary>
    static string Palette(int dx, int dy)
    {
        // For example, Palette(16, -16) converts screen pixel (376, 144) into world space.
        Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3(360 + dx, 160 + dy));
        // Invariant formatting keeps a point as the decimal separator, whatever the current
        // culture.
        return FormattableString.Invariant($"move {p.x} {p.y}");
    }

    static Color PieceColour(int i) => Find<LevelDataEditor>("Editor").pieceList[i].GetComponent<SpriteRenderer>().color;

    [Fact]
    public void LevelEditorBuildsABlockOfTurnedColouredPieces()
    {
        Load(2);
        var editor = Find<LevelDataEditor>("Editor");
        Run("move 1 1", "key c", "move 1 2", "key s", "move 2 2", "key d", "key w", "key a");
        Assert.Equal(new[] { 0f, 90f, 180f, 270f }, editor.pieceList.Select(p => p.transform.eulerAngles.z));
        Assert.Equal(new Vector3(2, 2), editor.pieceList[1].transform.position);
        // Each h press is expected to remove one piece, which takes four pieces down to two.
        Run("key h", "key h");
        Assert.Equal(2, editor.pieceList.Count);
        // After two picks the picker holds the last colour, red, while piece 0 keeps the earlier
        // yellow.
        Run(Palette(16, 16), "key q", Palette(-16, -16), "key q");
        Assert.Equal(Color.red, Find<CUIColorPicker>("ColorPicker").Color);
        Assert.Equal(Color.yellow, PieceColour(0));
        Assert.Equal(Color.red, PieceColour(1));
        Run("key g");
        Assert.Equal(Color.white, PieceColour(1));
        // The left and up arrows move the centre to (-0.5, 0.5), shown as OFFSET: -0.5, before the
        // pieces are stored as one block.
        Run(Palette(16, -16), "key q", "key leftarrow", "key uparrow", "press Editor EnterNewBlock");
        Assert.True(Shows("OFFSET: -0.5"));
        Assert.True(Shows("TOTAL COLOR:0"));
        BlockInfo block = editor.selectedLevelData.blocks.Single();
        Assert.Equal(new[] { Color.yellow, Color.green }, block.mainColors);
        Assert.Equal((1, 1), (block.x, block.y));
        Assert.Equal(new Vector3(-0.5f, 0.5f), editor.selectedLevelData.center);
        Assert.False(LoggedErrors);
    }

    static bool[] Shown(Hint hint) => hint.list.Select(s => s.isActivated).ToArray();

    [Fact]
    public void HintMakerDrawsASegmentAndHintShowsOneMoreLineAtATime()
    {
        Load(3);
        // Each press, drag and release draws one segment; segment 0 runs from (1, 1) to (2, 3).
        Run("key v", "down 1 1", "move 2 3", "up", "key c", "down -1 -1", "move -2 -2", "up");
        Assert.True(Host.Find("HintMaker/0/A").transform.position == new Vector3(1, 1));
        Assert.True(Host.Find("HintMaker/0/B").transform.position == new Vector3(2, 3));
        var hint = Find<Hint>("Hint");
        Run("press Hint SetUp", "press Hint ShowNext");
        Assert.Equal(new[] { true, false, false }, Shown(hint));
        Run("press Hint ShowNext");
        Assert.Equal(new[] { true, true, false }, Shown(hint));
        Assert.True(Shows("2"));
        var line = Host.Find("Hint/Segment1/Line").GetComponent<LineRenderer>();
        float alpha = line.startColor.a;
        Run("wait 0.1");
        // Because the alpha changes, the newly shown line is known to fade over time, while the
        // unshown Segment2 stays clear.
        Assert.NotEqual(alpha, line.startColor.a);
        Assert.Equal(Color.clear, Host.Find("Hint/Segment2/Line").GetComponent<LineRenderer>().startColor);
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void TestMapBuildsItsObjectAndLogsTheDataAsJson()
    {
        Load(4);
        Transform built = Host.Find("Square(Clone)").transform;
        Assert.True(built.position == new Vector3(1, 1));
        Assert.Equal(new Vector3(2, 3, 1), built.localScale);
        Assert.Equal(45f, built.eulerAngles.z, 3);
        // Logged matches substrings of the JSON, so field order and list contents must stay as
        // written.
        Assert.True(Logged("\"rotation\":45,\"additionalDatas\":[5,true,10,"));
        Assert.True(Logged("\"prefab\":\"Bar\"}]"));
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void AchievementProgressComesFromSavedStatsAndCollectHasACooldown()
    {
        PlayerPrefs.SetInt("TotalCut", 25);
        Load(1);
        Play();
        SolveLevel1();
        Run("wait 1", "press HomeButton", "wait 1", "press AchievementButton", "wait 0.5");
        Assert.True(Shows("20/20"));
        Assert.True(Shows("1/2"));
        Assert.True(Shows("1/3"));
        int hints = PrefInfo.GetTotalHint();
        // The back-to-back collects end on the message sound; pressing achievement 1 again a
        // second later plays notUnlocked.
        Run("press Achievement0Collect", "press Achievement1Collect");
        Assert.Equal("message", LastSound.name);
        Run("wait 1", "press Achievement1Collect");
        Assert.Equal("notUnlocked", LastSound.name);
        Run("wait 3");
        // Three seconds later the reward has landed: one more hint, still no coins, and
        // achievement 0 raised to level 1 with a new target of 40.
        Assert.Equal((0, hints + 1), (PrefInfo.GetCoin(), PrefInfo.GetTotalHint()));
        Assert.True(Shows("25/40"));
        Assert.Equal(1, PrefInfo.GetArchivementLevel(0));
    }

    [Fact]
    public void LevelEditorMarksMovedBlocksMovableAndFixesColours()
    {
        Load(2);
        var editor = Find<LevelDataEditor>("Editor");
        foreach (int at in new[] { 0, 1 })
            Run($"move {at} {at}", "key c", "key s", Palette(16, 16), "key q", "press Editor EnterNewBlock");
        Run("press Editor StockPieces");
        // StockPieces shrinks block 1 by a factor of 1.35, and SetBlocks later restores unit
        // scale.
        Assert.Equal(Vector3.one / 1.35f, editor.blocks[1].transform.localScale);
        Find<UnityEngine.UI.Slider>("CamSizeSlider").value = 8;
        Run("press Editor SetCamSize", "press Editor SetBlocks");
        Assert.Equal(8f, Camera.main.orthographicSize);
        Assert.Equal(Vector3.one, editor.blocks[1].transform.localScale);
        // Block 0 keeps rotation only, and block 1 is recorded as movable with stock position (1,
        // 1).
        var (still, moved) = (editor.selectedLevelData.blocks[0], editor.selectedLevelData.blocks[1]);
        Assert.True(still.canRotate && !still.canMove);
        Assert.True(moved.canMove && !moved.canRotate);
        Assert.True(moved.stockPosition == new Vector3(1, 1));
        // Fixing colour repaints only block 0, to blue, and leaves block 1 yellow.
        Run("press Editor SetFixColor", Palette(-16, 16), "key q");
        Assert.Equal(Color.blue, still.mainColors[0]);
        Assert.Equal(Color.yellow, moved.mainColors[0]);
        Assert.False(LoggedErrors);
    }
}
