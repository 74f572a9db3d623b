/*
 * Exercises enemy behaviour in the Level1 scene through the Play helpers: each test loads the
 * scene, fakes trigger and collision contacts, advances simulated seconds and then checks enemy
 * bullets found by tag, animation clips, scores and whether objects were destroyed. The static
 * helpers find a named child or grandchild, move the main camera to bring enemies into view, list
 * enemy bullets and land a hero shot on an enemy's hit collider. An object is asserted gone
 * through the implicit bool conversion, which is false once it is destroyed.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// When a grandchild name is passed, the first child of the matched child is returned; null
    /// comes back when no direct child has the name.
    /// </summary>
    static GameObject Child(GameObject root, string name, string grandchild = null)
    {
        foreach (Transform t in root.transform)
            if (t.name == name) return grandchild == null ? t.gameObject : t.GetChild(0).gameObject;
        return null;
    }

    static void ViewAt(float x) => CameraManager._instance._mainCam.transform.position = new Vector3(x, 0, -10);

    static GameObject[] EnemyBullets() => GameObject.FindGameObjectsWithTag("enemy_bullet");

    static void Hit(GameObject enemy)
    {
        Pad.Buttons._shootButton();
        // Takes the first hero bullet found by tag, so the button press must have spawned one
        // before the trigger.
        Play.Trigger(Child(enemy, "trigger", "collider"), GameObject.FindGameObjectsWithTag("hero_bullet")[0]);
    }

    [Fact]
    public void ASoldierSeesTheHeroAimsAndFiresOnlyInView()
    {
        Play.Scene("Level1");
        GameObject soldier = Play.Get("enemy1");
        Play.Trigger(Child(soldier, "radar", "range"), Play.Part("stand"));
        Play.Frames(0.1f);
        // No bullet yet: the soldier has seen the hero but fires only once the camera is moved to
        // put it in view.
        Assert.Empty(EnemyBullets());
        ViewAt(8);
        Play.Frames(0.04f);
        GameObject bullet = Assert.Single(EnemyBullets());
        Assert.Equal("body_shoot_forward", Child(soldier, "body").GetComponent<tk2dSpriteAnimator>().clip);
        Assert.True(soldier.transform.localScale.x > 0);
        // xUnit compares to one decimal place here, so the bullet flies left at about -2 in x.
        Assert.Equal(-2, bullet.GetComponent<Rigidbody2D>().velocity.x, 1);
        Play.Frames(1.9f);
        Assert.Single(EnemyBullets());
        Play.Frames(0.2f);
        Assert.Equal(2, EnemyBullets().Length);

        // Hitting the ground and passing the left camera edge each remove a bullet, leaving none
        // after 0.02 s more.
        Play.Trigger(bullet, Play.Get("ground"));
        Play.Trigger(CameraManager._instance._left, EnemyBullets()[1]);
        Play.Frames(0.02f);
        Assert.Empty(EnemyBullets());
        // Once the hero leaves the radar range the soldier stops firing, even over three more
        // seconds.
        Play.Trigger(Child(soldier, "radar", "range"), Play.Part("stand"), "OnTriggerExit2D");
        Play.Frames(3);
        Assert.Empty(EnemyBullets());
    }

    [Theory]
    [InlineData(6, 3, "body_shoot_upforward")]
    [InlineData(12, 5, "stand_shoot_upward")]
    [InlineData(12, -9, "body_shoot_downward")]
    public void ASoldierAimsInEightDirections(float x, float y, string clip)
    {
        Play.Scene("Level1");
        GameObject soldier = Play.Get("enemy1");
        Play.Cha._character.transform.position = new Vector3(x, y, 0);
        Play.Trigger(Child(soldier, "radar", "range"), Play.Part("stand"));
        ViewAt(8);
        Play.Frames(0.04f);
        string part = clip.StartsWith("body") ? "body" : "cha";
        Assert.Equal(clip, Child(soldier, part).GetComponent<tk2dSpriteAnimator>().clip);
        // The soldier is mirrored, with a negative x scale, exactly when the hero is placed beyond
        // x = 12.
        Assert.Equal(x > 12, soldier.transform.localScale.x < 0);
    }

    [Fact]
    public void HarderSoldiersFireFasterAndQuicker()
    {
        // At difficulty 2 two bullets are out within 1.56 s of the view moving, at speed 4, while
        // at the default level the second bullet appears only between 1.94 and 2.14 s after it.
        Play.Scene("Level1", difficulty: 2);
        GameObject soldier = Play.Get("enemy1");
        Play.Trigger(Child(soldier, "radar", "range"), Play.Part("stand"));
        ViewAt(8);
        Play.Frames(1.56f);
        Assert.Equal(2, EnemyBullets().Length);
        Assert.Equal(-4, EnemyBullets()[0].GetComponent<Rigidbody2D>().velocity.x, 1);
    }

    [Fact]
    public void AHitKillsScoresFallsThroughShelvesAndGoesOnLanding()
    {
        Play.Scene("Level1");
        GameObject soldier = Play.Get("enemy1");
        Hit(soldier);
        Enemy1 enemy = soldier.GetComponent<Enemy1>();
        Assert.True(enemy._isDead);
        Assert.Equal(100, OwnPrefabs._curScore);
        Assert.Equal(100, OwnPrefabs._totalScore);
        Assert.Single(Play.Get("enemysource").GetComponent<AudioSource>().played);
        Assert.Equal("die_step1", Child(soldier, "cha").GetComponent<tk2dSpriteAnimator>().clip);
        Assert.Equal(7, enemy._rigid.velocity.y);
        Assert.Equal(3, OwnPrefabs._countHeroBullet);

        Hit(soldier);
        // A second hit on a dead soldier adds no score.
        Assert.Equal(100, OwnPrefabs._curScore);
        GameObject foot = Child(soldier, "feet", "foot");
        Play.Collide(foot, Play.Get("shelf"));
        // Landing on a shelf makes the foot ignore the shelf's collider so the body falls through;
        // only the ground ends the fall.
        Assert.True(Physics2D.GetIgnoreCollision(foot.GetComponent<Collider2D>(), Play.Get("shelf").GetComponent<Collider2D>()));
        Play.Collide(foot, Play.Get("ground"));
        Assert.Equal("die_step2", Child(soldier, "cha").GetComponent<tk2dSpriteAnimator>().clip);
        Play.Frames(2.1f);
        Assert.False(soldier);
    }

    [Fact]
    public void AWalkerWokenByTheRightEdgeWalksInDiesAndDropsItsItem()
    {
        Play.Scene("Level1");
        GameObject walker = Play.Get("enemy2");
        Play.Frames(0.5f);
        // Until the right camera edge touches it, the walker stays at x = 14.
        Assert.Equal(14, walker.transform.position.x);
        Play.Trigger(CameraManager._instance._right, Child(walker, "trigger", "collider"));
        Play.Frames(1);
        // After one second it has walked left to about x = 11.
        Assert.Equal(11, walker.transform.position.x, 1);
        Assert.Equal("walk", Child(walker, "cha").GetComponent<tk2dSpriteAnimator>().clip);

        Hit(walker);
        Play.Collide(Child(walker, "feet", "foot"), Play.Get("ground"));
        Play.Frames(2.1f);
        Assert.False(walker);
        GameObject item = GameObject.FindGameObjectsWithTag("item_nice_bullet")[1];
        Assert.True(item.GetComponent<Collider2D>().enabled);
        Play.Trigger(Play.Part("stand"), item);
        Assert.True(Play.Cha._isNiceBullet);
    }

    [Fact]
    public void APopUpShooterFiresOnceAndLeaves()
    {
        Play.Scene("Level1");
        // The pop-up shooter comes from the boss manager's enemy prefab and is put into attack by
        // setting its flag directly.
        GameObject popup = Object.Instantiate(BossManager._instance._enemyPref);
        popup.transform.position = new Vector3(4, -3, 0);
        popup.GetComponent<Enemy1a>()._isAttacking = true;
        Play.Frames(0.1f);
        Assert.Equal("sh_enter", Child(popup, "cha").GetComponent<tk2dSpriteAnimator>().clip);
        Assert.Empty(EnemyBullets());
        Play.Frames(1);
        Assert.Single(EnemyBullets());
        Play.Frames(2);
        Assert.Equal("sh_out", Child(popup, "cha").GetComponent<tk2dSpriteAnimator>().clip);
        Play.Frames(1.1f);
        Assert.False(popup);
        // It leaves after one bullet: the count is still one once it is gone.
        Assert.Single(EnemyBullets());
    }

    [Fact]
    public void EnemiesLeavingTheViewGo()
    {
        Play.Scene("Level1");
        GameObject soldier = Play.Get("enemy1");
        GameObject hit = Child(soldier, "trigger", "collider");
        soldier.transform.position = new Vector3(0, -3, 0);
        Play.Trigger(CameraManager._instance._left, hit, "OnTriggerExit2D");
        Play.Trigger(CameraManager._instance._right, hit, "OnTriggerExit2D");
        Play.Frames(0.02f);
        // Exit events while the soldier is at x = 0 leave it alive; only exiting the left edge
        // from x = -12 destroys it.
        Assert.True(soldier);
        soldier.transform.position = new Vector3(-12, -3, 0);
        Play.Trigger(CameraManager._instance._left, hit, "OnTriggerExit2D");
        Play.Frames(0.02f);
        Assert.False(soldier);
    }
}
