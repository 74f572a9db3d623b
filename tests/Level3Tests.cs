/*
 * Checks Level3's run to the boss. Once the view reaches x = 22, the camera and hero are driven
 * right together at 10 with control taken away and the music lowered. The boss walks in, stops
 * between the view's middle and 4 short of its right edge, fights and dies. The second test shows
 * a hero on a shelf being made to jump down first, with the camera held until it lands.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level3Tests
{
    [Fact]
    public void CameraAndHeroRunToTheBossWhoEntersFightsAndDies()
    {
        Play.Scene("Level3");
        Boss3 boss = BossManager._instance._boss3;
        Pad.Hold(1, 0);
        // Walking alone for 2 does not start the run; placing the view at 22 does.
        Play.Frames(2);
        Assert.False(Level3SenarioManager._instance._isArrivedOnBoss);
        View.At(22);
        Play.Frames(0.04f);
        Assert.Equal(10, CameraManager._instance._rigidCam.velocity.x);
        Assert.Equal(10, Play.Cha._character.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(Play.Cha._getAllowed());
        Play.Frames(1);
        // A second into the run the music is below -10, the level LifeTests shows as normal.
        AudioManager._instance._masterMixer.GetFloat("musicVol", out float vol);
        Assert.True(vol < -10);
        Play.Frames(1.1f);
        Assert.True(Level3SenarioManager._instance._isArrivedOnBoss);
        Assert.Equal(0, CameraManager._instance._rigidCam.velocity.x);
        Assert.Equal("beforeboss", Play.Get("bosssource").GetComponent<AudioSource>().played[0].name);
        Assert.Equal("walk", boss._chaAnimator.clip);
        Assert.False(boss._isAollowed);

        // Polls up to 60 short waits for the boss to take up the fight.
        for (int i = 0; i < 60 && !boss._isAollowed; i++) Play.Frames(0.1f);
        Assert.InRange(boss.transform.position.x, CameraManager._instance._getMidPos().x, CameraManager._instance._getRightPos() - 4);
        Assert.Equal(0, boss._rigid.velocity.x);
        Assert.True(Play.Cha._getAllowed());
        Play.Frames(0.1f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("enemy_bullet"));
        for (int i = 0; i < 10; i++) View.Hit(boss.gameObject);
        Play.Frames(2.1f);
        Assert.Equal("reward2", Play.Get("reward").GetComponent<Image>().sprite.name);
        Play.Frames(2);
        // The expected 30100 counts the kill's 100 together with the win bonus.
        Assert.Equal(30100, OwnPrefabs._totalScore);
        Play.Frames(5);
        Assert.Equal(4, OwnPrefabs._curLevel);
    }

    [Fact]
    public void AHeroOnAShelfDropsDownBeforeTheRunToTheBoss()
    {
        Play.Scene("Level3");
        GameObject shelf = Play.Get("shelf");
        Play.Trigger(Play.Part("shelf_check"), shelf);
        Play.Collide(Play.Part("foot"), shelf);
        Assert.Equal("shelf", Play.Cha._chaIsOn);
        View.At(22);
        Play.Frames(0.04f);
        // On arrival, a hero on a shelf is made to jump down. After leaving shelf_check it rises
        // at 7 while the camera may still move. Landing locks the camera and starts the run at 10.
        Assert.True(Play.Cha._isJumpDownFromShelf);
        Play.Frames(0.06f);
        Play.Trigger(Play.Part("shelf_check"), shelf, "OnTriggerExit2D");
        Play.Frames(0.06f);
        Assert.Equal(7, Play.Cha._character.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(CameraManager._instance._canMove);
        Play.Land();
        Play.Frames(0.04f);
        Assert.False(CameraManager._instance._canMove);
        Assert.Equal(10, CameraManager._instance._rigidCam.velocity.x);
    }
}
