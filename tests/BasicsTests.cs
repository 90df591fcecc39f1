/*
 * Checks how scene 1 behaves around its menu: escape handling and its cooldowns, the shop, themes,
 * the ads banner, visual effects and their pool, sound, and what survives a reload. Each test
 * starts from GameTest's reset state and loads scene 1. It drives the scene with command strings
 * through Run and Play. It then asserts on which named objects are active, on text that the show
 * command prints, on values read back through PrefInfo or PlayerPrefs, and on the Debug log.
 * PlayerPrefs are cleared only when a test object is constructed, so a second Load within one test
 * still sees what the first run saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BasicsTests : GameTest
{
    /// <summary>
    /// The escape tests expect this count to be back at 1 after each panel closes, so a panel that
    /// left its escape listener registered would fail them.
    /// </summary>
    static int Listeners => BackButton.Instance.listenners.Count;
    static string Text(string name) => Find<Text>(name).text;

    [Fact]
    public void EscapeClosesTheTopPanelAndTheMenuOpensExit()
    {
        Load(1);
        // The escape that follows the shop press closes the shop panel, and the half-second wait
        // covers its closing before the next check.
        Run("press ShopButton", "key escape", "wait 0.5");
        Assert.False(IsActive("ShopPanel"));
        Run("key escape", "wait 0.5");
        // Only about one second of waits has passed, which reads as 0 minutes; ServicesTests waits
        // 60 seconds to see 1.
        Assert.True(Shows("You have played for 0 minutes. / Do you really want to quit?"));
        Run("key escape", "wait 0.5");
        Assert.False(IsActive("Exit"));
        Assert.Equal(1, Listeners);
        // Inside a level, escape is expected to leave the board for the menu without opening the
        // exit dialog.
        Play();
        Run("key escape", "wait 0.5");
        Assert.True(IsActive("Menu"));
        Assert.False(IsActive("Game"));
        Assert.Equal(1, Listeners);
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void EscapeWaitsOutItsCooldownAndAButtonClosesWithoutIt()
    {
        Load(1);
        // The shop is closed by 0.25 s, but escape stays off for 0.4 s.
        Run("press ShopButton", "key escape", "wait 0.3", "key escape");
        Assert.False(IsActive("Exit"));
        Run("wait 0.2", "key escape", "wait 0.5");
        Assert.True(IsActive("Exit"));
        // The close button is expected to work regardless of the escape cooldown and still leave a
        // single listener.
        Run("press ExitCloseButton", "wait 0.5");
        Assert.False(IsActive("Exit"));
        Assert.Equal(1, Listeners);
        // Leaving the game holds escape for 1.5 s.
        Play();
        // Escape at t=0 leaves the game, and the one at t=1 is still inside the 1.5 s hold. After
        // 0.6 s more, t=1.6, the escape opens Exit.
        Run("key escape", "wait 1", "key escape");
        Assert.False(IsActive("Exit"));
        Run("wait 0.6", "key escape");
        Assert.True(IsActive("Exit"));
    }

    [Fact]
    public void ShopShowsItsPagesRefusesPaidItemsAndSpendsTheFreeHint()
    {
        Load(1);
        // SetCoin adds its argument rather than replacing the total: 200 and then -50 leave 150.
        Run("press CoinManager SetCoin 200", "press CoinManager SetCoin -50");
        Assert.Equal("150", Text("CoinText"));
        Run("press ShopButton");
        Assert.True(IsActive("FreeGiftPage"));
        Assert.False(IsActive("FreeHintPage"));
        // A coin pack cannot be bought here, so the shop is expected to answer with the SORRY
        // message instead of changing coins.
        Run("press CoinPackButton");
        Assert.True(Shows("SORRY"));
        Run("press MessageDialogClose", "press PremiumButton");
        Assert.True(IsActive("PremiumPanel"));
        Run("press PremiumCloseButton", "press ShopCloseButton", "wait 0.5");
        Assert.Equal(150, PrefInfo.GetCoin());

        Play();
        // Asking for more hints in a level opens the shop on its free hint page rather than the
        // free gift page seen from the menu.
        Run("press HintButton", "press MoreHintButton", "wait 1.5");
        Assert.True(IsActive("FreeHintPage"));
        Assert.False(IsActive("FreeGiftPage"));
        // OnFreeHint is called by name. The assertions expect it to leave no stored hint, for
        // level 1 or in total, to cost no coins and to close the shop.
        Run("press ShopPanel OnFreeHint", "wait 0.5");
        Assert.Equal(0, PrefInfo.GetLevelSingleHint(1, GameMode.Normal));
        Assert.Equal(0, PrefInfo.GetTotalHint());
        Assert.Equal(150, PrefInfo.GetCoin());
        Assert.False(IsActive("ShopPanel"));
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void ThemeSwapsSpriteColourFontAndTitle()
    {
        Load(1);
        Image bg = Find<Image>("Background"), block = Find<Image>("TitleBlock1");
        Text title = Find<Text>("TitleText");
        Run("press ThemeManager Change 1");
        Assert.Equal(("night", new Color(0.3f, 0.27f, 0.27f)), (bg.sprite.name, bg.color));
        Assert.Equal((Color.white, "night", Color.white), (title.color, title.font.name, block.color));
        // Theme index 2 does not exist; the night look stays and, per the check below, no error is
        // logged.
        Run("press ThemeManager Change 2"); // no such theme: the look stays
        Assert.Equal(("night", Color.white, Color.white), (bg.sprite.name, title.color, block.color));
        Run("press ThemeManager Change 0");
        Assert.Equal(("day", Color.white), (bg.sprite.name, bg.color));
        Assert.Equal((Color.black, "day", Color.black), (title.color, title.font.name, block.color));
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void AdsBannerShowsOnlyWhileAdsAreOn()
    {
        Load(1);
        Assert.True(IsActive("AdsBanner"));
        // Turning ads off only takes effect on the next load, which reads the saved UsingAd value.
        PlayerPrefs.SetInt("UsingAd", 0);
        Load(1);
        Assert.False(IsActive("AdsBanner"));
        PlayerPrefs.SetInt("UsingAd", 1);
        // With UsingAd back at 1, Clean is expected to leave the banner showing.
        Run("press AdsBanner Clean");
        Assert.True(IsActive("AdsBanner"));
    }

    [Fact]
    public void EffectsPlayAndEnd()
    {
        Load(1);
        Transform tag = Host.Find("ShopButton").transform;
        // Samples the shop button's z rotation over 50 frames and maps angles above 180 to
        // negatives (356 becomes -4). The sway must pass 3.9 degrees both ways but never exceed 4.
        var sway = Enumerable.Range(0, 50).Select(_ => { Host.Frame(); float z = tag.localEulerAngles.z; return z > 180 ? z - 360 : z; }).ToList();
        Assert.True(sway.Max() > 3.9f && sway.Min() < -3.9f && sway.All(z => Math.Abs(z) <= 4));

        Transform hand = Host.Find("Hand").transform;
        // x is already 30 of the 100 before any frame, so the first step of Move runs inside
        // StartCoroutine. The precision argument compares to three decimal places.
        Find<Controller>("Controller").StartCoroutine(Utils.Move(hand, new Vector3(100, 0), true));
        Assert.Equal(30, hand.localPosition.x, 3);
        Run("wait 0.2");
        Assert.Equal(new Vector3(100, 0), hand.localPosition);
        Assert.True(hand.gameObject.activeSelf);

        Play();
        SolveLevel1();
        // Solving level 1 leaves three smoke effects in the pool, exactly one of them active and
        // red.
        var smokes = Find<EffectManager>("EffectManager").GetComponentsInChildren<SmokeFx>(true);
        Assert.Equal(3, smokes.Length);
        Assert.Single(smokes, s => s.IsActive() && s.GetComponent<ParticleSystem>().startColor == Color.red);
        // Retry shows the flash image, which is gone again within 0.6 s.
        Run("press RetryButton");
        Assert.True(IsActive("FlashImage"));
        Run("wait 0.6");
        Assert.False(IsActive("FlashImage"));

        // Each effect is triggered by name. The explode effect plays black, and both explode
        // effects end within a second.
        Run("press EffectManager FireWork", "press Explode Active", "press ExplodeParticles Active");
        Assert.All(Host.Find("Fireworks").GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
        var explode = Find<ExplodeFX>("Explode");
        Assert.True(explode.IsActive() && Find<ExplodeParticleFX>("ExplodeParticles").IsActive());
        Assert.Equal(Color.black, explode.GetComponent<ParticleSystem>().startColor);
        Run("wait 1");
        Assert.False(explode.IsActive() || Find<ExplodeParticleFX>("ExplodeParticles").IsActive());
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void SmokePoolGrowsOnlyWhenAllAreBusy()
    {
        Load(1);
        var manager = Find<EffectManager>("EffectManager");
        // All four effects are taken in one go, while the earlier ones are still active, so each
        // must be a distinct object and the pool holds exactly four.
        var used = Enumerable.Range(0, 4).Select(_ => { var e = manager.GetEffect(EffectType.Smoke); e.Active(Vector3.zero, Color.blue); return e; }).ToList();
        Assert.Equal(4, used.Distinct().Count());
        Assert.Equal(4, manager.GetComponentsInChildren<SmokeFx>(true).Length);
        // After 1.1 s the smokes have ended, so the next request reuses one of the four instead of
        // adding a fifth.
        Run("wait 1.1");
        Assert.Contains(manager.GetEffect(EffectType.Smoke), used);
        Assert.Equal(4, manager.GetComponentsInChildren<SmokeFx>(true).Length);
    }

    [Fact]
    public void SoundPlaysClipsMusicAndRestoresTheVolume()
    {
        Load(1);
        AudioSource[] sources = Find<AudioSource>("SoundManager").GetComponents<AudioSource>();
        // The first AudioSource component is taken as the effects source and the second as the
        // music source.
        AudioSource sfx = sources[0], music = sources[1];
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("theme", music.clip.name);
        Run("press ShopButton");
        Assert.Equal("popUpOpen", sfx.lastPlayed.name);
        Run("key escape", "wait 0.5");
        Play();
        Assert.Equal(0.4f, music.volume);
        // Waiting 1.6 s outlasts the 1.5 s escape hold after leaving the game, so the spin button
        // responds. Opening the spin panel drops the music from 0.4 to 0.05, and closing it
        // restores 0.4.
        Run("key escape", "wait 1.6", "press SpinButton");
        Assert.Equal(0.05f, music.volume);
        Run("press SpinCloseButton");
        Assert.Equal(0.4f, music.volume);
        Assert.Equal("popUpClose", sfx.lastPlayed.name);
    }

    [Fact]
    public void CoinsHintsAndSpinTimeOutliveARestartAndEveryLookedUpKeyHasText()
    {
        Load(1);
        Run("press SpinButton");
        Assert.True(Shows("LET'S SPIN!"));
        // Twelve seconds lets the wheel stop and its prize land before the panel offers another
        // spin.
        Run("press SpinWheelButton", "wait 12");
        Assert.True(Shows("SPIN AGAIN"));
        Run("press SpinCloseButton", "press CoinManager SetCoin 150", "press HintManager GetMoreHint 2", "wait 0.5");
        // The coin text and hint total are captured so the reload below can be compared with them.
        string coins = Text("CoinText"), hints = HintManager.Instance.totalHint.ToString();
        Assert.False(IsActive("SpinBadge"));

        // After a reload the coins, the spent spin and the hints come back from saved prefs, and
        // the spin panel no longer opens.
        Load(1);
        Assert.Equal(coins, Text("CoinText"));
        Assert.False(IsActive("SpinBadge"));
        Run("press SpinButton");
        Assert.False(IsActive("DailySpin"));
        Play();
        Assert.Equal(hints, Text("HintCount"));

        // Scans the .cs files in src, located relative to the test output folder, for literal
        // LookUp("key") calls. Only keys made of word characters match.
        string src = Path.Combine(AppContext.BaseDirectory, "../../../../src");
        var keys = Directory.GetFiles(src, "*.cs").SelectMany(f => Regex.Matches(File.ReadAllText(f), "LookUp\\(\"(\\w+)\"\\)")).Select(m => m.Groups[1].Value).ToList();
        Assert.NotEmpty(keys);
        // Every key found must give non-empty text, and an unknown key must throw
        // KeyNotFoundException rather than return a default.
        Assert.All(keys, k => Assert.NotEmpty(LanguageManager.Instance.LookUp(k)));
        Assert.Throws<KeyNotFoundException>(() => LanguageManager.Instance.LookUp("NoSuchKey"));
    }
}
