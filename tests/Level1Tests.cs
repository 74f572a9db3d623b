/*
 * Plays Level1's cow stampede, which stops and shakes the camera, and the boss fight, then follows
 * a win through score, reward screen and the load of Level2. View.At is used to set the view's x
 * position and View.Hit to land hits on an object. The boss tests disable the scenario manager
 * component before moving the view. Scenario is read from GameManager on every access.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level1Tests
{
    static ScenarioManager Scenario => GameManager._instance._scenarioManager;

    [Fact]
    public void TheCowRunStopsAndShakesTheViewCarriesAndRunsOverTheHeroAndEndsWhenACowLeaves()
    {
        Play.Scene("Level1");
        // The stampede starts between x = 30 and 32. At 30 there is no shake. At 32 the shake
        // begins, the camera is locked and cow0 runs left at 6.
        View.At(30);
        Play.Frames(0.1f);
        Assert.False(Scenario._isShake);
        View.At(32);
        Play.Frames(0.04f);
        Assert.True(Scenario._isShake);
        Assert.False(CameraManager._instance._canMove);
        GameObject cow = Play.Get("cow0");
        Assert.Equal(-6, cow.GetComponent<Rigidbody2D>().velocity.x);
        Play.Frames(0.5f);
        // While shaking, the camera stays within 0.1 of x = 32 with no velocity.
        Assert.InRange(View.Cam.transform.position.x, 31.9f, 32.1f);
        Assert.Equal(0, CameraManager._instance._rigidCam.velocity.x);

        // Standing on a cow carries the hero at the cow's speed, -6, even with no input.
        Play.Collide(Play.Part("foot"), cow);
        Assert.Equal("cow", Play.Cha._chaIsOn);
        Pad.Hold(0, 0);
        Assert.Equal(-6, Play.Cha._character.GetComponent<Rigidbody2D>().velocity.x);
        // Reaching the camera's left edge for the hero costs one life, 5 to 4, and places the hero
        // at about (32, 5).
        Play.Collide(CameraManager._instance._leftForCha, Play.Part("foot"));
        Assert.Equal(4, Play.Cha._lifeCount);
        Assert.InRange(Play.Cha._character.transform.position.x, 31.9f, 32.1f);
        Assert.InRange(Play.Cha._character.transform.position.y, 4.9f, 5.1f);
        Play.Frames(0.04f);

        // The stand part touching a cow's "front" object costs another life, 4 to 3, and leaves
        // the hero airborne.
        Play.Trigger(Play.Part("stand"), Play.Get("front"));
        Assert.Equal(3, Play.Cha._lifeCount);
        Assert.Equal("air", Play.Cha._chaIsOn);

        // A cow leaving the left edge ends the event. The cow is destroyed, shaking stops and the
        // camera unlocks at 32, and moving on to 40 does not start it again.
        Play.Trigger(CameraManager._instance._left, cow, "OnTriggerExit2D");
        Play.Frames(0.04f);
        Assert.False(cow);
        Assert.False(Scenario._isShake);
        Assert.True(CameraManager._instance._canMove);
        Assert.Equal(32, View.Cam.transform.position.x);
        View.At(40);
        Play.Frames(0.1f);
        Assert.False(Scenario._isShake);
    }

    [Fact]
    public void TheBossFightStartsOnArrivalSendsAlternatingWavesAndFiresAtTheHero()
    {
        Play.Scene("Level1");
        Scenario.enabled = false;
        Boss1 boss = BossManager._instance._boss1;
        // At x = 55 the boss stays inactive and there are no enemy bullets. At 62, with the hero
        // at 60, the fight starts and the camera locks.
        View.At(55);
        Play.Frames(1);
        Assert.False(boss._isAollowed);
        Assert.Empty(GameObject.FindGameObjectsWithTag("enemy_bullet"));
        View.At(62);
        Play.Cha._character.transform.position = new Vector3(60, -3, 0);
        Play.Frames(0.04f);
        Assert.True(boss._isAollowed);
        Assert.False(CameraManager._instance._canMove);
        Assert.Equal("beforeboss", Play.Get("bosssource").GetComponent<AudioSource>().played[0].name);
        // Exactly one enemy bullet exists, moving left faster than 4.9.
        GameObject bullet = Assert.Single(GameObject.FindGameObjectsWithTag("enemy_bullet"));
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < -4.9f, bullet.GetComponent<Rigidbody2D>().velocity.ToString());

        // Popups are the spawned "popup(Clone)" objects. A wave holds two: the first found at x =
        // 60 and the second facing left. About five later the wave is at 80, then back at 60.
        Enemy1a[] Popups() => System.Array.ConvertAll(System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "popup(Clone)"), o => o.GetComponent<Enemy1a>());
        Assert.Equal(2, Popups().Length);
        Assert.Equal(60, Popups()[0].transform.position.x);
        Assert.True(Popups()[1].transform.localScale.x < 0);
        Play.Frames(5.1f);
        Assert.Equal(2, Popups().Length);
        Assert.Equal(80, Popups()[0].transform.position.x);
        Play.Frames(5.1f);
        Assert.Equal(60, Popups()[0].transform.position.x);
    }

    [Fact]
    public void TheBossDiesOnItsLastHitAndTheWinLeadsToTheRewardAndTheNextLevel()
    {
        Play.Scene("Level1");
        Scenario.enabled = false;
        Boss1 boss = BossManager._instance._boss1;
        // The hit before arrival does not count: after arrival nine hits leave the boss alive and
        // the tenth kills it.
        Play.Frames(0.1f);
        View.Hit(boss.gameObject);
        View.At(62);
        Play.Frames(0.04f);
        for (int i = 0; i < 9; i++) View.Hit(boss.gameObject);
        Assert.False(boss._isDead);
        Assert.Equal(0, OwnPrefabs._curScore);
        View.Hit(boss.gameObject);
        Assert.True(boss._isDead);
        // The kill is worth 100, sets _isWin, switches off the trigger part and shows the win
        // pose.
        Assert.Equal(100, OwnPrefabs._curScore);
        Assert.True(Play.Cha._isWin);
        Assert.False(Play.Part("trigger").activeSelf);
        Assert.Equal("win_pose", Pad.Clip("cha").clip);
        Play.Frames(5.1f);
        Assert.Null(View.Made("popup"));
        Assert.Equal("die", boss._chaAnimator.clip);

        Assert.True(Play.Get("gamewin").activeSelf);
        Assert.False(Play.Get("touchcanvas").activeSelf);
        // Reward and name sprites are indexed from 0 for level 1. Level2 and Level3 show reward1
        // and reward2.
        Assert.Equal("reward0", Play.Get("reward").GetComponent<Image>().sprite.name);
        Assert.Equal("name0", Play.Get("playername").GetComponent<Image>().sprite.name);
        Assert.Equal("win", Play.Get("uisource").GetComponent<AudioSource>().played[0].name);
        Assert.True(1 == GoogleMobileAdsDemoScript._instance.interstitialsShown, System.Environment.StackTrace);
        // Two later a bonus has been added: 100 + 10000 = 10100, in both the current and the total
        // score.
        Play.Frames(2);
        Assert.Equal(10100, OwnPrefabs._curScore);
        Assert.Equal(10100, OwnPrefabs._totalScore);
        Play.Frames(5);
        Assert.Equal(2, OwnPrefabs._curLevel);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }
}
