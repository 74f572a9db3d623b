/*
 * Runs the Level2 horseback chase: the ride-in, the parallax background layers, the cart that
 * drops wood, mounted enemies whose number depends on difficulty, the train and the walk to the
 * boss. Story.getStoryStep exposes the scenario step, which the tests follow from 1 after the
 * riders to 7 at the boss. Play.Scene takes an optional difficulty, supplied by the Theory rows.
 * RideIn and ShootAllRiders are the waits and loops shared by several tests.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level2Tests
{
    static Level2ScenarioManager Story => Level2ScenarioManager._instance;

    /// <summary>
    /// Keeps untagged objects whose name starts with enemy1b and that carry Enemy1b. A missing
    /// component converts to false.
    /// </summary>
    static GameObject[] Riders() => Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name.StartsWith("enemy1b") && o.GetComponent<Enemy1b>());

    /// <summary>Shoots every mounted enemy as it comes, until none is left; answers how many came.</summary>
    static int ShootAllRiders()
    {
        int count = 0;
        // The cap of 20 bounds the loop. Each pass hits the first rider found and waits 1.6 for
        // the next, and only passes that found a rider are counted.
        for (int i = 0; i < 20; i++)
        {
            GameObject[] riders = Riders();
            if (riders.Length == 0) break;
            count++;
            View.Hit(riders[0]);
            Play.Frames(1.6f);
        }
        return count;
    }

    /// <summary>
    /// Long enough after scene load for the hero to be mounted, with the camera at 16.
    /// </summary>
    static void RideIn() => Play.Frames(4.1f);

    [Fact]
    public void TheBackgroundLayersScrollAtTheirSpeedsOnceTheRideStartsAndStopWithTheCamera()
    {
        Play.Scene("Level2");
        // Layers bg0 to bg2 scroll at 4, 8 and 12, which is a quarter, a half and three quarters
        // of the camera's 16. All of them stop when the camera stops.
        Rigidbody2D[] layers = Array.ConvertAll(new[] { "bg0", "bg1", "bg2" }, n => Play.Get(n).GetComponent<Rigidbody2D>());
        Play.Frames(3);
        Assert.Equal(0, layers[2].velocity.x);
        Assert.Equal("horse_run_start", Pad.Clip("cha").clip);
        RideIn();
        Assert.True(Play.Cha._isOnHorse);
        Assert.Equal(16, CameraManager._instance._rigidCam.velocity.x);
        Assert.Equal(new[] { 4f, 8f, 12f }, Array.ConvertAll(layers, l => l.velocity.x));
        CameraManager._instance._stop();
        Assert.Equal(new[] { 0f, 0f, 0f }, Array.ConvertAll(layers, l => l.velocity.x));
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 4)]
    [InlineData(2, 5)]
    public void TheCartLeavesOnePieceOfWoodAThrowAndSpeedsAway(int difficulty, int pieces)
    {
        // Difficulty 0, 1 and 2 give 3, 4 and 5 pieces of wood, one throw per 3. The wait 3 *
        // pieces + 0.1 covers that many throws, for example 12.1 at difficulty 1. After the last
        // throw the cart speeds up from 16 to 18.
        Play.Scene("Level2", difficulty);
        RideIn();
        Play.Frames(2.1f);
        GameObject cart = View.Made("cart");
        Assert.Equal(16, cart.GetComponent<Rigidbody2D>().velocity.x);
        Play.Frames(3 * pieces + 0.1f);
        GameObject[] wood = GameObject.FindGameObjectsWithTag("wood");
        Assert.Equal(pieces, wood.Length);
        // The second child of each wood piece is the collider that the horse's foot meets.
        Assert.Equal("woodcollider", wood[0].transform.GetChild(1).name);
        Assert.Equal("throw_wood", cart.transform.GetChild(1).GetComponent<tk2dSpriteAnimator>().clip);
        Assert.Equal(18, cart.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void WoodKillsAnUnguardedRiderWhoComesBackOnTheHorseFromTheLeftEdge()
    {
        Play.Scene("Level2");
        RideIn();
        // 2.1 for the cart to appear plus 3.1 for its first throw.
        Play.Frames(2.1f + 3.1f);
        GameObject wood = GameObject.FindWithTag("wood");
        Collider2D horseFoot = Play.Part("horse_foot").GetComponent<Collider2D>();
        Assert.False(Physics2D.GetIgnoreCollision(horseFoot, wood.transform.GetChild(1).GetComponent<Collider2D>()));
        // A jump on horseback gives an upward speed of 20 and the horse_jump clip.
        Pad.Buttons._jumpButton();
        Assert.Equal(20, Play.Cha._character.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal("horse_jump", Pad.Clip("horse").clip);
        Play.Collide(Play.Part("horse_foot"), Play.Get("ground"));

        GameObject horse = Play.Part("horse");
        // An unguarded hit kills the hero, detaches the horse to play horse_dead, and makes the
        // horse foot ignore that wood's collider.
        Play.Collide(Play.Part("horse_foot"), wood.transform.GetChild(1).gameObject);
        Assert.True(Play.Cha._isDead);
        Assert.Null(horse.transform.parent);
        Assert.Equal("horse_dead", horse.GetComponent<tk2dSpriteAnimator>().clip);
        Assert.True(Physics2D.GetIgnoreCollision(horseFoot, wood.transform.GetChild(1).GetComponent<Collider2D>()));
        Play.Collide(Play.Part("horse_foot"), Play.Get("ground"));
        // About two after the fall the horse is gone and one life is lost. The new rider is
        // mounted near the camera's left edge and rides at 21, then at the camera's 16 a second
        // later. While guarded, the same wood does not kill.
        Play.Frames(2.05f);
        Assert.False(horse);
        Assert.Equal(4, Play.Cha._lifeCount);
        Assert.True(Play.Cha._isOnHorse);
        Assert.InRange(Play.Cha._character.transform.position.x, CameraManager._instance._getLeftPos() - 0.5f, CameraManager._instance._getLeftPos() + 22);
        Assert.Equal(21, Play.Cha._character.GetComponent<Rigidbody2D>().velocity.x);
        Play.Frames(1.05f);
        Assert.Equal(16, Play.Cha._character.GetComponent<Rigidbody2D>().velocity.x);
        Play.Collide(Play.Part("horse_foot"), wood.transform.GetChild(1).gameObject);
        Assert.False(Play.Cha._isDead);
    }

    [Fact]
    public void TheRiderIsSteeredBackToTheMiddleOfTheView()
    {
        Play.Scene("Level2");
        RideIn();
        // Placed 4 right of the view's middle, the hero loses control while it is steered back,
        // and after one wait it is within 0.2 of the middle.
        Play.Cha._character.transform.position = new Vector3(CameraManager._instance._getMidPos().x + 4, -3, 0);
        Play.Cha.moveToCenterCamPos();
        Assert.False(Play.Cha._getAllowed());
        Play.Frames(1);
        Assert.InRange(Play.Cha._character.transform.position.x - CameraManager._instance._getMidPos().x, -0.2f, 0.2f);
    }

    [Theory]
    [InlineData(0, 5)]
    [InlineData(1, 6)]
    [InlineData(2, 8)]
    public void MountedEnemiesComeOneAtATimeByDifficultyThenTheTrain(int difficulty, int riders)
    {
        // Difficulty 0, 1 and 2 send 5, 6 and 8 riders, one at a time, each worth 100, so
        // difficulty 2 ends on 800. An enemy bullet appears within 0.5 of the first rider.
        Play.Scene("Level2", difficulty);
        RideIn();
        Play.Frames(2.1f);
        Assert.Single(Riders());
        Play.Frames(0.5f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("enemy_bullet"));
        Assert.Equal(riders, ShootAllRiders());
        Assert.Equal(100 * riders, OwnPrefabs._curScore);
        Assert.Equal(1, Story.getStoryStep());
        GameObject cart = View.Made("cart");
        // 3 * 5 covers the most throws the cart makes. The cart is then moved 3 past the right
        // edge before its exit moves the story from step 1 to 2.
        Play.Frames(3 * 5);
        cart.transform.position = new Vector3(CameraManager._instance._getRightPos() + 3, 0, 0);
        Play.Trigger(cart, CameraManager._instance._right, "OnTriggerExit2D");
        Play.Frames(0.04f);
        Assert.Equal(2, Story.getStoryStep());
        Train train = View.Made("train").GetComponent<Train>();
        train.startGo();
        Play.Frames(0.5f);
        train.stopTrain();
        Play.Frames(0.5f);
        Assert.Equal(0, train.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void TheTrainOvertakesStopsAndLeavesTheRiderWalksToTheBossWhoTalksFightsAndDies()
    {
        Play.Scene("Level2");
        RideIn();
        Play.Frames(2.1f);
        ShootAllRiders();
        GameObject cart = View.Made("cart");
        // 3 * 3 covers the three throws at the default difficulty.
        Play.Frames(3 * 3);
        Play.Trigger(cart, CameraManager._instance._right, "OnTriggerExit2D");
        Play.Frames(0.04f);
        GameObject train = View.Made("train");
        // The train and its window both run at 19, faster than the camera's 16, so they overtake
        // the rider.
        Assert.Equal(19, train.GetComponent<Rigidbody2D>().velocity.x);
        GameObject window = train.transform.GetChild(0).GetChild(0).gameObject;
        Play.Frames(0.04f);
        Assert.Equal(19, window.GetComponent<Rigidbody2D>().velocity.x);
        int before = GameObject.FindGameObjectsWithTag("enemy_bullet").Length;
        // A grandchild of the window touching the rider's body_whenhorse part makes the window
        // enemy appear. One bullet comes after about 1.1 and no more during the next 3.6, while
        // the sprite is at alpha 0. Then it is back at alpha 1.
        Play.Trigger(window.transform.GetChild(2).GetChild(0).gameObject, Play.Part("body_whenhorse"));
        Assert.True(window.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("window_appear", window.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().clip);
        Play.Frames(1.1f);
        Assert.Equal(before + 1, GameObject.FindGameObjectsWithTag("enemy_bullet").Length);
        Play.Frames(3.6f);
        Assert.Equal(before + 1, GameObject.FindGameObjectsWithTag("enemy_bullet").Length);
        Assert.Equal(0, window.transform.GetChild(0).GetComponent<tk2dSprite>().color.a);
        Play.Frames(0.6f);
        Assert.Equal(1, window.transform.GetChild(0).GetComponent<tk2dSprite>().color.a);
        Assert.Equal("window_appear", window.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().clip);
        View.Hit(window);
        Assert.Equal("window_die", window.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().clip);

        // The train's first right-edge exit moves to step 3 and stops the train. A repeat exit in
        // that step changes nothing.
        Play.Trigger(train, CameraManager._instance._right, "OnTriggerExit2D");
        Assert.Equal(3, Story.getStoryStep());
        Assert.Equal(0, train.GetComponent<Rigidbody2D>().velocity.x);
        Play.Trigger(train, CameraManager._instance._right, "OnTriggerExit2D");
        Assert.Equal(3, Story.getStoryStep());
        // Three later comes step 4: the camera is locked and endbg is made. The rider rides past
        // the right edge, and its exit takes the hero off the horse.
        Play.Frames(3);
        Assert.Equal(4, Story.getStoryStep());
        Assert.False(CameraManager._instance._canMove);
        Assert.NotNull(View.Made("endbg"));
        Play.Frames(1);
        GameObject rider = Play.Part("body_whenhorse");
        Assert.True(rider.transform.position.x > CameraManager._instance._getRightPos());
        Play.Trigger(CameraManager._instance._right, rider, "OnTriggerExit2D");
        Assert.False(Play.Cha._isOnHorse);
        Play.Frames(2.3f);
        Assert.Equal(5, Story.getStoryStep());
        Play.Land();
        // After landing, the loop waits up to 25 for step 6. There the hero stands still, and the
        // train then pulls away faster than 5.
        for (int i = 0; i < 50 && Story.getStoryStep() == 5; i++) Play.Frames(0.5f);
        Assert.Equal(6, Story.getStoryStep());
        Assert.Equal(0, Play.Cha._character.GetComponent<Rigidbody2D>().velocity.x);
        Play.Frames(2);
        Assert.True(train.GetComponent<Rigidbody2D>().velocity.x > 5);

        // The train's last exit gives step 7 and destroys it. The boss starts on "talk", the fight
        // opens after 3.1, and ten hits kill it, leading to reward1 and level 3.
        Play.Trigger(train, CameraManager._instance._right, "OnTriggerExit2D");
        Play.Frames(0.04f);
        Assert.Equal(7, Story.getStoryStep());
        Assert.False(train);
        Boss2 boss = Story._boss2;
        Assert.Equal("talk", boss._chaAnimator.clip);
        View.Hit(boss.gameObject);
        Play.Frames(3.1f);
        Assert.True(boss._isAollowed);
        Assert.True(Play.Cha._getAllowed());
        for (int i = 0; i < 10; i++) View.Hit(boss.gameObject);
        Assert.True(boss._isDead);
        Play.Frames(2.1f);
        Assert.Equal("reward1", Play.Get("reward").GetComponent<Image>().sprite.name);
        Play.Frames(7);
        Assert.Equal(3, OwnPrefabs._curLevel);
    }
}
