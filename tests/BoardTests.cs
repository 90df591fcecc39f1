/*
 * Drives scene 1's board with finger strokes given in world coordinates: menu swipes, dragging
 * blocks from stock onto spots, tapping to turn blocks, finishing and leaving a level, and hints.
 * The helpers read state straight off the game objects. Blocks are found by their "BLOCK: n"
 * names. A spot's tile alpha reads 0 when hidden and about 0.5 or more when shown as a shadow or
 * hint. Most tests choose a level by swiping the menu from level 1 before Play, so one Swipe(-1)
 * means level 2 and two mean level 3.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menu, board, drag, rotate, finish, after a level, hints: levels 1 to 3 of the start's scene.</summary>
public class BoardTests : GameTest
{
    /// <summary>A quick horizontal swipe on the menu: -1 to the next level, 1 to the previous.</summary>
    static void Swipe(int dir) => Run($"down {-2 * dir} 0", $"move {dir} 0", "up");
    /// <summary>
    /// Touches and lifts at one world point with no move in between, then waits 0.3 s for any turn
    /// to finish.
    /// </summary>
    static void Tap(float x, float y) => Run($"down {x} {y}", "up", "wait 0.3");
    static Transform Block(int i) => Host.Find("BLOCK: " + i).transform;
    /// <summary>
    /// Reads the alpha of the sprite under a spot; the tests treat 0 as hidden and about 0.5 or
    /// more as a shadow or hint.
    /// </summary>
    static float TileAlpha(int spot) => BoardManager.Instance.spots[spot]._transform.GetComponentInChildren<SpriteRenderer>().color.a;
    /// <summary>
    /// A block counts as placed only when every piece has a spot and that spot is marked in use; a
    /// piece without a spot fails it.
    /// </summary>
    static bool Placed(int block) => Block(block).GetComponent<Block>().pieces.All(p => p.spot != null && p.spot.isUsing);
    static string LastSound => Find<AudioSource>("SoundManager").lastPlayed.name;
    static string Text(string name) => Find<Text>(name).text;

    [Fact]
    public void MenuOpensAfterTheFinishedLevelSwipesAndPlays()
    {
        // Level 1 is saved as the selected one, so the menu opens one past it on LEVEL 2.
        PrefInfo.SetSelectedLevel(1, GameMode.Normal);
        Load(1);
        Assert.True(Shows("LEVEL 2"));
        Assert.True(IsActive("SpinBadge"));
        Swipe(-1);
        Assert.True(Shows("LEVEL 3"));
        // Swiping past LEVEL 3 stays there, and three swipes back from 3 stop at LEVEL 1 rather
        // than going lower.
        Swipe(-1);
        Assert.True(Shows("LEVEL 3"));
        Swipe(1); Swipe(1); Swipe(1);
        Assert.True(Shows("LEVEL 1"));
        Run("press PlayButton");
        // The flash cover shows at once, and after 1.5 s the menu is gone and level 1 is on the
        // board.
        Assert.True(IsActive("FlashCover"));
        Run("wait 1.5");
        Assert.False(IsActive("Menu"));
        Assert.Equal("LEVEL 1", Text("GameLevelText"));
    }

    [Fact]
    public void SwipeNeedsAQuickLongFlatStrokeAndTheBadgeFollowsTheSpin()
    {
        // A spin already taken today means no badge on the menu.
        PrefInfo.SetLastSpinTime(DateTime.Now);
        Load(1);
        Assert.False(IsActive("SpinBadge"));
        // Three strokes that should all be refused: one held 0.5 s before moving, one only 1 unit
        // long against Swipe's 3, and one that moves 3 across but also 2 up. The menu stays on
        // LEVEL 1.
        Run("down 2 0", "wait 0.5", "move -1 0", "up");
        Run("down 1 0", "move 0 0", "up");
        Run("down 2 0", "move -1 2", "up");
        Assert.True(Shows("LEVEL 1"));
    }

    [Fact]
    public void BoardLaysOutFixedTurnedAndMovableBlocks()
    {
        Load(1);
        Swipe(-1);
        Play();
        Assert.Equal("LEVEL 2", Text("GameLevelText"));
        // Level 2 has seven spots, all hidden at the start.
        Assert.Equal(7, BoardManager.Instance.spots.Count);
        Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(0, TileAlpha(i)));
        // Block 0 is fixed and already placed without a Spin marker. Block 1 sits at (1, 2) but is
        // turned, so it is not placed. Block 2 waits in stock at (0, -5), shrunk below 0.75, with
        // its Spin marker shown.
        Assert.Equal(new Vector3(-2, 2), Block(0).position);
        Assert.True(Placed(0));
        Assert.False(Block(0).Find("Spin").gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 2), Block(1).position);
        Assert.False(Placed(1));
        Assert.Equal("1 3 1", Block(1).GetComponent<Block>().pieces[1].ToString());
        Assert.Equal(new Vector3(0, -5), Block(2).position);
        Assert.True(Block(2).localScale.x < 0.75f);
        Assert.True(Block(2).Find("Spin").gameObject.activeSelf);
    }

    [Fact]
    public void TutorialFingerSlidesOrTapsUntilTouched()
    {
        Load(1);
        Play();
        Assert.True(IsActive("Hand"));
        // Samples the hand every 0.05 s for 1.4 s. It must stay on x 0, start from y 0 and dip
        // below -3 toward level 1's stock block.
        var path = Enumerable.Range(0, 28).Select(_ => { Run("wait 0.05"); return Host.Find("Hand").transform.position; }).ToList();
        Assert.True(path.All(p => p.x == 0) && path.Min(p => p.y) < -3 && path.Max(p => p.y) == 0);
        // A touch anywhere, here at (3, 3), is expected to hide the hand.
        Run("down 3 3", "up");
        Assert.False(IsActive("Hand"));
        Run("key escape", "wait 1");
        Swipe(-1);
        Play();
        // On level 2 the hand sits on the turned block at (1, 2) and pulses larger instead of
        // sliding, as a hint to tap it.
        Assert.Equal(new Vector3(1, 2), Host.Find("Hand").transform.position);
        Run("wait 0.2");
        Assert.True(Host.Find("Hand").transform.localScale.x > 1);
        Run("down 1 2", "up");
        Assert.False(IsActive("Hand"));
    }

    [Fact]
    public void DraggedBlockShowsItsShadowAndSnapsOntoItsTargets()
    {
        Load(1);
        Swipe(-1); Swipe(-1);
        Play();
        // Holding on level 3's stock block at (-2, -4) enlarges it, adds a LineRenderer child and
        // plays pickUp.
        Run("down -2 -4", "wait 0.3");
        Assert.True(Block(0).localScale.x > 1);
        Assert.NotNull(Block(0).GetComponentInChildren<LineRenderer>());
        Assert.Equal("pickUp", LastSound);
        // The block is carried 1.5 above the finger: -0.6 + 1.5 = 0.9, which is nearest row 1.
        // That row lights spot 0 as a shadow at alpha 0.5, while spot 2 stays hidden.
        Run("move -2 -0.6", "wait 0.5");
        Assert.Equal(0.5f, TileAlpha(0));
        Assert.Equal(0, TileAlpha(2));
        // Dropping snaps the block to (-2, 1) at full scale, clears the shadow and line, and plays
        // place with a smoke effect. Level 3 still has another block, so no result page appears.
        Run("up");
        Assert.Equal("place", LastSound);
        Assert.Equal(0, TileAlpha(0));
        Assert.Equal(new Vector3(-2, 1), Block(0).position);
        Assert.Equal(Vector3.one, Block(0).localScale);
        Assert.True(Placed(0));
        Assert.Null(Block(0).GetComponentInChildren<LineRenderer>());
        Assert.Contains(Host.Objects, g => g.name == "Smoke(Clone)" && g.activeSelf);
        Assert.False(IsActive("ResultPage"));
    }

    [Fact]
    public void RefusedDropGoesBackToStockAndOffTheGridIsLogged()
    {
        Load(1);
        Play();
        // From (0, -4) to (2, -2) the block would land at (2, -0.5), which is refused, so it
        // returns to stock without any logged error.
        Drag(0, -4, 2, -2);
        Assert.Equal(new Vector3(0, -4), Block(0).position);
        Assert.False(LoggedErrors);
        // A drop far off the board at x 40 is expected to log IndexOutOfRange, while the block
        // still returns to stock at stock scale.
        Drag(0, -4, 40, 0);
        Assert.True(Logged("IndexOutOfRange"));
        Assert.Equal(new Vector3(0, -4), Block(0).position);
        Assert.True(Block(0).localScale.x < 0.75f);
        SolveLevel1();
        Assert.True(IsActive("ResultPage"));
    }

    [Fact]
    public void TapsTurnTheTurnedFixedBlockOntoItsTargets()
    {
        Load(1);
        Swipe(-1);
        Play();
        // The first tap turns block 1 onto its targets with the rotate sound.
        Tap(1, 2);
        Assert.Equal("rotate", LastSound);
        Assert.True(Placed(1));
        // Each tap turns the block a quarter. Taps two to four leave it off its targets, and the
        // fifth, a full turn after the first, places it again, all without moving it.
        for (int i = 0; i < 4; i++)
        {
            Tap(1, 2);
            Assert.Equal(new Vector3(1, 2), Block(1).position);
            Assert.Equal(i == 3, Placed(1));
        }
        // Block 2 dropped at finger y -2.5 lands at y -1, completing level 2.
        Drag(0, -5, 0, -2.5f);
        Assert.True(Shows("LEVEL 2 COMPLETE"));
    }

    [Fact]
    public void TurnedMovableBlockIsRefusedUntilTurnedBack()
    {
        Load(1);
        Swipe(-1);
        Play();
        // The tap turns the stock block from 0 to 270 degrees. The short drag that follows is
        // refused and does not turn it again.
        Run("down 0 -5", "up", "down 0 -5", "move 0 -3", "wait 0.2", "up", "wait 0.3");
        Assert.False(LoggedErrors);
        Assert.Equal(270, Block(2).GetComponent<Block>().pieces[0].transform.parent.localEulerAngles.z);
        Assert.Equal(new Vector3(0, -5), Block(2).position);
        // While turned, a drop that would otherwise place it is refused.
        Drag(0, -5, 0, -2.5f);
        Assert.Equal(new Vector3(0, -5), Block(2).position);
        // Holding 0.3 s and lifting without moving is not a tap, so the angle stays 270.
        Run("down 0 -5", "wait 0.3", "up", "wait 0.3");
        Assert.Equal(270, Block(2).GetComponent<Block>().pieces[0].transform.parent.localEulerAngles.z);
        // Three more quarter turns: 270 - 3 × 90 = 0, after which the same drop places the block.
        Tap(0, -5); Tap(0, -5); Tap(0, -5);
        Drag(0, -5, 0, -2.5f);
        Assert.True(Placed(2));
    }

    [Fact]
    public void LastBlockInPlaceFinishesAndRecordsTheLevel()
    {
        Load(1);
        Play();
        SolveLevel1();
        // Finishing plays win, scales the board above 1.2, runs the light animation and records
        // one finished Normal level. The two analytics messages are expected in the log.
        Assert.Equal("win", LastSound);
        Assert.True(Host.Find("Board").transform.localScale.x > 1.2f);
        Assert.Contains("light_behind_ani", Find<Animator>("Light").record);
        Assert.True(Shows("LEVEL 1 COMPLETE"));
        Assert.Equal(1, PrefInfo.GetTotalFinishedLevel(GameMode.Normal));
        Assert.True(Logged("AppsFlyer level pass: Normal 1"));
        Assert.True(Logged("Facebook level: Normal 1"));
        // After the level is finished, dragging its placed block must leave it where it is.
        Drag(0, 0, 2, -2);
        Assert.Equal(Vector3.zero, Block(0).localPosition);
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void NextAfterTheLastLevelCongratulatesAndGoesHome()
    {
        Load(1);
        Swipe(-1); Swipe(-1);
        Play();
        // Both level 3 blocks placed: (-2, -0.5) lands at (-2, 1) and (1, -1.5) at (1, 0), by the
        // 1.5 offset.
        Drag(-2, -4, -2, -0.5f);
        Drag(2, -4, 1, -1.5f);
        // Next on the last level shows the congratulations dialog with fireworks and returns to
        // the menu, still on LEVEL 3.
        Run("press NextButton", "wait 0.5");
        Assert.True(IsActive("CongratDialog"));
        Assert.True(Find<ParticleSystem>("Firework0").isPlaying);
        Assert.True(IsActive("Menu"));
        Assert.False(IsActive("Game"));
        Assert.True(Shows("LEVEL 3"));
    }

    [Fact]
    public void NextRetryHomeAndEscape()
    {
        Load(1);
        Play();
        SolveLevel1();
        // Retry resets the block to its stock spot and hides the result page.
        Run("press RetryButton", "wait 1.5");
        Assert.False(IsActive("ResultPage"));
        Assert.Equal(new Vector3(0, -4), Block(0).position);
        SolveLevel1();
        Run("press NextButton", "wait 1.5");
        Assert.Equal("LEVEL 2", Text("GameLevelText"));
        Run("key escape", "wait 0.5");
        Assert.True(IsActive("Menu") && !IsActive("Game"));
        Play();
        // With no result page showing, the home button cannot be pressed, and the command is
        // expected to report a single error line.
        Assert.StartsWith("error:", Run("press HomeButton").Single());
        // Solving level 2 brings up the result page; home then returns to the menu advanced to
        // LEVEL 3.
        Tap(1, 2);
        Drag(0, -5, 0, -2.5f);
        Run("press HomeButton", "wait 0.5");
        Assert.True(IsActive("Menu") && !IsActive("Game"));
        Assert.True(Shows("LEVEL 3"));
    }

    [Fact]
    public void HintsSpendCoinsRevealTheNextBlockAndStayForTheLevel()
    {
        Load(1);
        Run("press CoinManager SetCoin 500");
        Swipe(-1); Swipe(-1);
        Play();
        Run("press HintButton", "wait 1");
        // One hint takes 200 of the 500 coins and reveals spots 0 and 1, the next block's targets,
        // but not spot 2.
        Assert.Equal(300, CoinManager.Instance.GetCoin());
        Assert.True(TileAlpha(0) > 0.5f && TileAlpha(1) > 0.5f);
        Assert.Equal(0, TileAlpha(2));
        Run("press HintButton", "wait 1");
        Run("press HintButton", "wait 1");
        // The two further presses leave 100 coins, one more 200 charge, and reveal spot 4 without
        // opening the hint panel.
        Assert.Equal(100, CoinManager.Instance.GetCoin());
        Assert.True(TileAlpha(4) > 0.5f);
        Assert.False(IsActive("HintPanel"));
        Run("key escape", "wait 1");
        Swipe(-1); Swipe(-1);
        Play();
        // After leaving and coming back, spots 0 to 4 still show at 0.5, so hints are kept for the
        // level.
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(0.5f, TileAlpha(i)));
    }

    [Fact]
    public void StoredHintGoesFirstAndTheStuckPanelOffersMore()
    {
        // Through Application.internetReachability this makes the game see no connection, which
        // matters for the free hint path at the end.
        Environment.SetEnvironmentVariable("UNITY_INTERNET", "none");
        Load(1);
        Run("press CoinManager SetCoin 500", "press HintManager GetMoreHint 1");
        Play();
        // The stored hint is used before any coins: the count drops to 0 and the 500 coins stay.
        Run("press HintButton", "wait 1");
        Assert.Equal("0", Text("HintCount"));
        Assert.Equal(500, CoinManager.Instance.GetCoin());
        // 500 - 400 leaves 100, under the hint price of 200, so the hint panel offers a video
        // instead.
        Run("key escape", "wait 1", "press CoinManager SetCoin -400");
        Swipe(-1); Swipe(-1);
        Play();
        Run("press HintButton", "wait 0.5");
        Assert.True(IsActive("HintPanel") && IsActive("WatchVideoIcon") && !IsActive("HintIcon"));
        Assert.Equal("200", Text("HintPrice"));
        // Without enough coins the use button keeps the panel open. Once a hint is stored, it is
        // spent on the reveal instead.
        Run("press UseHintButton", "wait 0.5");
        Assert.True(IsActive("HintPanel"));
        Run("press HintManager GetMoreHint 1", "press UseHintButton", "wait 1");
        Assert.False(IsActive("HintPanel"));
        Assert.Equal("0", Text("HintCount"));
        Assert.True(TileAlpha(0) > 0.5f);
        // More hints waits with "Please wait". With no connection it then opens the shop's free
        // hint page along with the no-connection dialog.
        Run("press HintButton", "wait 0.5", "press MoreHintButton");
        Assert.True(Shows("Please wait"));
        Run("wait 1.5");
        Assert.True(IsActive("FreeHintPage") && !IsActive("FreeGiftPage") && IsActive("ShopPanel"));
        Assert.True(IsActive("NoConnectionDialog"));
        Assert.False(IsActive("HintPanel"));
    }
}
