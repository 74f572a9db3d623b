/*
 * Covers losing lives. An enemy bullet, a barrel and wood each kill the hero unless it is still
 * guarded after a spawn. The hero respawns where it died, and dying below zero lives opens the
 * game-over screen with continue, replay and exit. Score displays and music fades are checked as
 * well. EnemyBullet, LifeIcons and DieOnGround are shared helpers, and several tests write
 * OwnPrefabs statics directly to set up continues and scores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LifeTests
{
    /// <summary>
    /// Copies the _bullet1 prefab from enemy1, sets its speed and fires it. A negative vx sends it
    /// left.
    /// </summary>
    static GameObject EnemyBullet(float vx)
    {
        GameObject bullet = Object.Instantiate(Play.Get("enemy1").GetComponent<Enemy>()._bullet1);
        bullet.GetComponent<EnemyBullet>()._speed = vx;
        bullet.GetComponent<EnemyBullet>()._fire();
        return bullet;
    }

    /// <summary>
    /// Icons are hidden by alpha 0 rather than deactivated, so every child is visited and only the
    /// non-transparent ones are counted.
    /// </summary>
    static int LifeIcons()
    {
        int shown = 0;
        foreach (Transform icon in Play.Get("lives").transform) if (icon.GetComponent<Image>().color.a != 0) shown++;
        return shown;
    }

    /// <summary>The hero dies its way: hit, bounce, landing, and two seconds later the new hero.</summary>
    static void DieOnGround()
    {
        // 0.35 covers the bounce, and 2.05 after landing is just past the respawn delay.
        Play.Frames(0.35f);
        Play.Land();
        Play.Frames(2.05f);
    }

    [Fact]
    public void AnEnemyBulletKillsAndTheHeroRespawnsGuardedWhereItDied()
    {
        Play.Scene("Level1");
        GameObject first = Play.Cha._character;
        first.transform.position = new Vector3(-1, -3, 0);
        GameObject bullet = EnemyBullet(-2);
        // Straight after the scene starts the hero is guarded, so the bullet does nothing.
        Play.Trigger(Play.Part("stand"), bullet);
        Assert.False(Play.Cha._isDead);

        // After 3 the guard is over: the hit kills, plays one sound and destroys the bullet.
        // Shooting and jumping do nothing while the hero is dead.
        Play.Frames(3);
        Play.Trigger(Play.Part("stand"), bullet);
        Assert.True(Play.Cha._isDead);
        Assert.Equal("die_step1", Pad.Clip("cha").clip);
        Assert.Single(Play.Get("herosource").GetComponent<AudioSource>().played);
        Play.Frames(0.02f);
        Assert.False(bullet);
        Pad.Buttons._shootButton();
        Pad.Buttons._jumpButton();
        Assert.Empty(GameObject.FindGameObjectsWithTag("hero_bullet"));
        Play.Frames(0.35f);
        Assert.Equal("die_step2", Pad.Clip("cha").clip);
        // The body's upward speed is expected to be about 5: 3 is compared with vy - 2 to one
        // decimal place.
        Assert.Equal(5 - 2, first.GetComponent<Rigidbody2D>().velocity.y + -2, 1);
        Play.Land();
        Assert.Equal("die_step3", Pad.Clip("cha").clip);
        // The life is only taken at respawn: still 5 on landing, then 4 with four icons shown.
        Assert.Equal(5, Play.Cha._lifeCount);
        Play.Frames(2.05f);

        Assert.False(first);
        Assert.False(Play.Cha._isDead);
        Assert.Equal(4, Play.Cha._lifeCount);
        Assert.Equal(4, LifeIcons());
        // The new hero appears near x = -1, where it died, in the air and guarded. About 3 later
        // the guard ends and the sprite is fully opaque.
        Assert.Equal(-1, Play.Cha._character.transform.position.x, 1);
        Assert.True(Play.Cha._isSafe);
        Assert.Equal("air", Play.Cha._chaIsOn);
        Play.Frames(3.05f);
        Assert.False(Play.Cha._isSafe);
        Assert.Equal(1, Play.Part("cha").GetComponent<tk2dSprite>().color.a);
    }

    [Fact]
    public void ABarrelAndWoodKillWhenUnguarded()
    {
        Play.Scene("Level1");
        Play.Frames(3);
        Play.Trigger(Play.Part("stand"), Play.Get("barrel"));
        Assert.True(Play.Cha._isDead);
        DieOnGround();
        Assert.Equal(4, Play.Cha._lifeCount);

        // A plain object tagged "wood" with a collider is enough to kill, but not within 3.05 of a
        // respawn.
        GameObject wood = new GameObject("wood") { tag = "wood" };
        wood.AddComponent<BoxCollider2D>();
        Play.Collide(Play.Part("foot"), wood);
        Assert.False(Play.Cha._isDead);
        Play.Frames(3.05f);
        Play.Collide(Play.Part("foot"), wood);
        Assert.True(Play.Cha._isDead);
    }

    [Fact]
    public void GameOverBelowZeroLivesShowsTheContinuesAndAnAd()
    {
        Play.Scene("Level1");
        OwnPrefabs._continueCounts = 2;
        // Starting from one life, the first death leaves 0 and no game over. The second takes the
        // count below zero.
        Play.Cha._lifeCount = 1;
        Play.Frames(3);
        Play.Trigger(Play.Part("stand"), Play.Get("barrel"));
        DieOnGround();
        Assert.False(GameManager._instance._isGameOver);
        Assert.Equal(0, GoogleMobileAdsDemoScript._instance.interstitialsShown);
        Play.Frames(3);
        Play.Trigger(Play.Part("stand"), Play.Get("barrel"));
        DieOnGround();

        // Game over removes the hero, swaps the touch controls for the game-over panel, takes the
        // continues from 2 to 1 and shows one interstitial.
        Assert.True(GameManager._instance._isGameOver);
        Assert.False(Play.Cha._character);
        Assert.True(Play.Get("gameover").activeSelf);
        Assert.False(Play.Get("touchcanvas").activeSelf);
        Assert.Equal("num2", Play.Get("resttimes").GetComponent<Image>().sprite.name);
        Assert.Equal(1, OwnPrefabs._continueCounts);
        Assert.Equal(1, GoogleMobileAdsDemoScript._instance.interstitialsShown);

        // Continue reloads Level1 with 5 lives and no further interstitial.
        Play.Get("uimanager").GetComponent<GamePlayUIManager>()._continueBtn();
        Play.Frames(0.1f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.False(GameManager._instance._isGameOver);
        Assert.False(Play.Get("gameover").activeSelf);
        Assert.Equal(5, Play.Cha._lifeCount);
        Assert.Equal(1, GoogleMobileAdsDemoScript._instance.interstitialsShown);
    }

    [Fact]
    public void WithNoContinueLeftTheButtonAndCountHideAndExitOrReplayRemain()
    {
        Play.Scene("Level2");
        OwnPrefabs._continueCounts = 0;
        OwnPrefabs._continueTimesOnOption = 3;
        OwnPrefabs._totalScore = 700;
        OwnPrefabs._curScore = 300;
        // With no continues left, the rest-times image shows num0 and both it and the continue
        // button are hidden.
        GameManager._instance._gameOver();
        Assert.Equal("num0", Play.Get("resttimes").GetComponent<Image>().sprite.name);
        Assert.False(Play.Get("continuebutton").activeSelf);
        Assert.False(Play.Get("resttimes").activeSelf);
        Assert.Equal(0, OwnPrefabs._continueCounts);

        GamePlayUIManager ui = Play.Get("uimanager").GetComponent<GamePlayUIManager>();
        // Replay resets to level 1 with both scores at 0 and the continues refilled from
        // _continueTimesOnOption, here 3, then loads Level1. Exit loads MainMenu.
        ui._replayGame();
        Assert.Equal(1, OwnPrefabs._curLevel);
        Assert.Equal(0, OwnPrefabs._totalScore);
        Assert.Equal(0, OwnPrefabs._curScore);
        Assert.Equal(3, OwnPrefabs._continueCounts);
        Play.Frames(0.04f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);

        Play.Scene("Level1");
        Play.Get("uimanager").GetComponent<GamePlayUIManager>()._exitBtn();
        Play.Frames(0.02f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ScoresCountUpOnScreenAndTheTotalCarriesToTheNextLevel()
    {
        Play.Scene("Level1");
        ScoreDisplay current = Play.Get("curscore").GetComponent<ScoreDisplay>();
        OwnPrefabs._totalScore = 12000;
        // Two enemy kills add 200. Shortly after, the display is still counting up. After 0.6 it
        // shows 200, and the total shows 12000 + 200 = 12200.
        Play.Get("uimanager").GetComponent<GamePlayUIManager>()._plusScoreFrom("enemy");
        Play.Get("uimanager").GetComponent<GamePlayUIManager>()._plusScoreFrom("enemy");
        Play.Frames(0.02f);
        Assert.Equal(new[] { "digit10", "digit1", "digit2", "digit0" }, Digits(current, 4));
        Play.Frames(0.6f);
        Assert.Equal(new[] { "digit10", "digit2", "digit0", "digit0" }, Digits(current, 4));
        Assert.Equal(new[] { "digit1", "digit2", "digit2", "digit0", "digit0" }, Digits(Play.Get("totalscore").GetComponent<ScoreDisplay>(), 5));
        // Setting 0 and then 100 shows 100 shortly after.
        current._setScore(0);
        current._setScore(100);
        Play.Frames(0.02f);
        Assert.Equal(new[] { "digit10", "digit1", "digit0", "digit0" }, Digits(current, 4));

        // Starting Level2 resets the current score to 0 and keeps the total at 12200.
        Scenes.Start("Level2");
        Play.Frames(0.04f);
        Assert.Equal(0, OwnPrefabs._curScore);
        Assert.Equal(12200, OwnPrefabs._totalScore);
    }

    /// <summary>
    /// Reads the sprite names of the last count children in order, so only the rightmost digit
    /// slots are compared.
    /// </summary>
    static string[] Digits(ScoreDisplay display, int count)
    {
        string[] names = new string[count];
        for (int i = 0; i < count; i++)
            names[i] = display.transform.GetChild(display.transform.childCount - count + i).GetComponent<Image>().sprite.name;
        return names;
    }

    [Fact]
    public void TheMusicFadesDownAndUpInStepsButNotWhenOff()
    {
        Play.Scene("Level1");
        AudioManager audio = AudioManager._instance;
        // Volume down steps from -10 toward -80: between -10 and -20 after 0.5, and at -80 after 8
        // in all. Volume up climbs back to -10 within 3.5.
        audio._volumeDown();
        Play.Frames(0.5f);
        audio._masterMixer.GetFloat("musicVol", out float vol);
        Assert.True(vol < -10 && vol > -20, vol.ToString());
        Play.Frames(7.5f);
        audio._masterMixer.GetFloat("musicVol", out vol);
        Assert.Equal(-80, vol);
        audio._volumeUp();
        Play.Frames(0.5f);
        audio._masterMixer.GetFloat("musicVol", out vol);
        Assert.True(vol > -80 && vol < -60, vol.ToString());
        Play.Frames(3);
        audio._masterMixer.GetFloat("musicVol", out vol);
        Assert.Equal(-10, vol);

        // With _music set to 1, volume down leaves the level at -10.
        OwnPrefabs._music = 1;
        audio._volumeDown();
        Play.Frames(1);
        audio._masterMixer.GetFloat("musicVol", out vol);
        Assert.Equal(-10, vol);
    }
}
