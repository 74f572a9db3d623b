using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void IntroGoesToTheMainMenu()
    {
        Play.Scene("Intro");
        Play.Frames(0.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
