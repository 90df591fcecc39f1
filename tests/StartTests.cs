/*
 * Checks that scene 0 opens in its loading state and, five seconds later, has handed over to scene
 * 1's menu with the theme playing and no errors logged.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoadingHandsOverToTheMenu()
    {
        PlayerPrefs.SetInt("DayMode", 0);
        Load(0);
        Assert.Equal(Color.white, Find<UnityEngine.UI.Image>("TitleBlock1").color);
        Assert.StartsWith("LOADING", Find<UnityEngine.UI.Text>("LoadingText").text);
        Run("wait 5");
        Assert.Equal(1, Host.CurrentScene);
        Assert.True(Shows("LEVEL 1"));
        Assert.True(Shows("PLAY"));
        Assert.Equal("theme", Find<AudioSource>("SoundManager").GetComponents<AudioSource>()[1].clip.name);
        Assert.False(LoggedErrors);
    }
}
