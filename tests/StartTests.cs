using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoadingHandsOverToTheMenu()
    {
        Load(0);
        Assert.StartsWith("LOADING", Find<UnityEngine.UI.Text>("LoadingText").text);
        Run("wait 5");
        Assert.Equal(1, Host.CurrentScene);
        Assert.True(Shows("LEVEL 1"));
        Assert.True(Shows("PLAY"));
        Assert.Equal("theme", Find<AudioSource>("SoundManager").GetComponents<AudioSource>()[1].clip.name);
        Assert.False(LoggedErrors);
    }
}
