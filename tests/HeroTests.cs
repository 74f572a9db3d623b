/*
 * Drives the hero in Level1 with held directions and the button handlers, then checks speeds,
 * facing, animation clips, the hero bullet pool and the flags set by shelves, doors and the
 * bridge. Each test reloads the scene first, so nothing carries over from an earlier test. Body
 * and Bullets look their objects up again on every call instead of caching them. Several
 * assertions depend on a wait passed to Play.Frames being just longer or shorter than a timer in
 * the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests
{
    /// <summary>
    /// Looks the Rigidbody2D up through Play.Cha._character on every access, so it always reads the
    /// current hero object.
    /// </summary>
    static Rigidbody2D Body => Play.Cha._character.GetComponent<Rigidbody2D>();

    /// <summary>
    /// Unity's tag search returns only active objects, so a bullet handed back to the pool drops
    /// out of this count.
    /// </summary>
    static GameObject[] Bullets() => GameObject.FindGameObjectsWithTag("hero_bullet");

    [Fact]
    public void WalksBothWaysFacingByScaleAndTheCameraFollowsOnlyForward()
    {
        Play.Scene("Level1");
        Pad.Hold(1, 0);
        // Walking speed is 3 in either direction, and facing is carried only by the sign of
        // localScale.x.
        Assert.Equal(3, Body.velocity.x);
        Assert.True(Play.Cha._character.transform.localScale.x > 0);
        Assert.Equal("leg_walk", Pad.Clip("leg").clip);
        // After a short walk the camera must be past x = 1 but still behind the hero, so it
        // follows forward movement.
        Play.Frames(4);
        float hero = Play.Cha._character.transform.position.x;
        float cam = CameraManager._instance._mainCam.transform.position.x;
        Assert.True(cam > 1 && hero > cam, $"camera {cam} hero {hero}");

        Pad.Hold(-1, 0);
        Assert.Equal(-3, Body.velocity.x);
        Assert.True(Play.Cha._character.transform.localScale.x < 0);
        // Walking back must not pull the camera along: its x velocity stays 0 while the hero heads
        // left.
        Play.Frames(1);
        Assert.Equal(0, CameraManager._instance._rigidCam.velocity.x);
        Pad.Hold(0, 0);
        Assert.Equal(0, Body.velocity.x);
        Assert.Equal("leg_idle", Pad.Clip("leg").clip);
    }

    [Fact]
    public void AimsUpDownAndDiagonallyWithTheWeaponInTheClip()
    {
        Play.Scene("Level1");
        // Aiming straight up uses the whole-body "cha" part, while a diagonal switches to the
        // separate "body" part. Clip names end with the weapon, w1 by default.
        Pad.Hold(0, 1);
        Assert.True(Play.Part("cha").activeSelf);
        Assert.Equal("stand_shoot_upward_w1", Pad.Clip("cha").clip);
        Pad.Hold(1, 1);
        Assert.True(Play.Part("body").activeSelf);
        Assert.Equal("body_shoot_upforward_w1", Pad.Clip("body").clip);
        // Holding down crouches: the sit part replaces stand and horizontal speed is set to 0.
        Pad.Hold(0, -1);
        Assert.Equal("sit_shoot_ground_w1", Pad.Clip("cha").clip);
        Assert.True(Play.Part("sit").activeSelf);
        Assert.False(Play.Part("stand").activeSelf);
        Assert.Equal(0, Body.velocity.x);
        // After a switch to weapon 2, the pose shown on release must carry the w2 suffix.
        Play.Cha._changeWeapon(2);
        Pad.Hold(1, -1);
        Pad.Hold(0, 0);
        Assert.Equal("body_shoot_forward_w2", Pad.Clip("body").clip);
    }

    [Fact]
    public void JumpsOnlyWhenNotAirborne()
    {
        Play.Scene("Level1");
        // A jump sets the "air" state with an upward speed of 15. A second press while airborne
        // must leave that speed as it is.
        Pad.Buttons._jumpButton();
        Assert.Equal("air", Play.Cha._chaIsOn);
        Assert.Equal(15, Body.velocity.y);
        Pad.Buttons._jumpButton();
        Assert.Equal(15, Body.velocity.y);
        Play.Land();
        Assert.Equal("ground", Play.Cha._chaIsOn);
    }

    [Fact]
    public void ShootsFromAPoolOfThreeThatBulletsGiveBack()
    {
        Play.Scene("Level1");
        // Four presses against a pool of three: the fourth fires nothing, leaving three bullets
        // and a free count of 0 in _countHeroBullet.
        for (int i = 0; i < 4; i++) Pad.Buttons._shootButton();
        Assert.Equal(3, Bullets().Length);
        Assert.Equal(0, OwnPrefabs._countHeroBullet);
        Assert.Equal("bg1", Bullets()[0].GetComponent<tk2dSprite>().spriteName);
        // Half a unit of waiting later the first bullet must be more than 4 ahead of the hero.
        Play.Frames(0.5f);
        Assert.True(Bullets()[0].transform.position.x > Play.Cha._character.transform.position.x + 4);

        // Both directions of the contact are triggered, the bullet against the camera's right edge
        // and the edge against the bullet.
        GameObject leaving = Bullets()[0];
        Play.Trigger(leaving, CameraManager._instance._right);
        Play.Trigger(CameraManager._instance._right, leaving);
        // The short wait lets the returned bullet leave the tag search. The free count is then 1,
        // so one more press fires again.
        Play.Frames(0.02f);
        Assert.Equal(2, Bullets().Length);
        Assert.Equal(1, OwnPrefabs._countHeroBullet);
        Pad.Buttons._shootButton();
        Assert.Equal(3, Bullets().Length);
    }

    [Fact]
    public void HeldShootAutoFiresOnlyWithTheNiceBullet()
    {
        Play.Scene("Level1");
        // Thirty held-button calls with the default bullet fire nothing at all.
        for (int i = 0; i < 30; i++) Pad.Buttons._shootBtnPressed();
        Assert.Empty(Bullets());

        // Touching the pickup with the stand part plays one sound. After a short wait the pickup
        // is destroyed, and a destroyed Unity object compares false.
        Play.Trigger(Play.Part("stand"), Play.Get("nicebullet"));
        Assert.Single(Play.Get("itemsource").GetComponent<AudioSource>().played);
        Play.Frames(0.02f);
        Assert.False(Play.Get("nicebullet"));
        // With the nice bullet the same thirty calls give exactly two bullets on sprite bp1, so
        // held fire is rate-limited rather than one shot per call.
        for (int i = 0; i < 30; i++) Pad.Buttons._shootBtnPressed();
        Assert.Equal(2, Bullets().Length);
        Assert.Equal("bp1", Bullets()[0].GetComponent<tk2dSprite>().spriteName);
    }

    [Fact]
    public void TheNiceGunFiresFromBothMuzzlesAndEachBulletGivesBackHalf()
    {
        Play.Scene("Level1");
        Play.Trigger(Play.Part("stand"), Play.Get("nicegun"));
        Assert.Equal("w2", Play.Cha._weapon);
        Assert.Single(Play.Get("itemsource").GetComponent<AudioSource>().played);
        // One press fires two bullets at different heights. The free count goes from 3 to 2, so
        // each w2 bullet takes half a slot. One bullet hitting the ground gives its half back: 2 +
        // 0.5 = 2.5.
        Pad.Buttons._shootButton();
        GameObject[] shot = Bullets();
        Assert.Equal(2, shot.Length);
        Assert.NotEqual(shot[0].transform.position.y, shot[1].transform.position.y);
        Assert.Equal(2, OwnPrefabs._countHeroBullet);
        Play.Trigger(shot[0], Play.Get("ground"));
        Assert.Equal(2.5f, OwnPrefabs._countHeroBullet);
    }

    [Fact]
    public void ClimbsOntoTheNearestShelfAndDropsThroughIt()
    {
        Play.Scene("Level1");
        GameObject shelf = Play.Get("shelf");
        // The shelf_check part touching a shelf stores it in _shelf. With up held, a jump then
        // starts the climb.
        Play.Trigger(Play.Part("shelf_check"), shelf);
        Assert.Same(shelf, Play.Cha._shelf);
        Pad.Hold(0, 1);
        Pad.Buttons._jumpButton();
        Assert.True(Play.Cha._isJumpToShelf);
        Assert.Equal("jump_upward_step1", Pad.Clip("cha").clip);
        // When the stand part reaches the shelf the second climb clip plays and the foot ignores
        // the shelf collider, so it can pass up through. Leaving the trigger restores the
        // collision.
        Play.Trigger(Play.Part("stand"), shelf);
        Assert.Equal("jump_upward_step2", Pad.Clip("cha").clip);
        Collider2D foot = Play.Part("foot").GetComponent<Collider2D>();
        Assert.True(Physics2D.GetIgnoreCollision(foot, shelf.GetComponent<Collider2D>()));
        Play.Trigger(Play.Part("stand"), shelf, "OnTriggerExit2D");
        Assert.False(Physics2D.GetIgnoreCollision(foot, shelf.GetComponent<Collider2D>()));
        // Landing the foot sets the "shelf" state and ends the climb. After a further wait the
        // shelf sprite is on the after_cha sorting layer.
        Play.Collide(Play.Part("foot"), shelf);
        Assert.Equal("shelf", Play.Cha._chaIsOn);
        Assert.False(Play.Cha._isJumpToShelf);
        Play.Frames(0.6f);
        Assert.Equal("after_cha", shelf.GetComponent<SpriteRenderer>().sortingLayerName);

        // Down on a shelf aims through the roof instead of crouching. A jump then drops through by
        // ignoring the shelf collider again, and partway down the shelf returns to before_cha.
        Pad.Hold(0, -1);
        Assert.Equal("sit_shoot_downward_roof_w1", Pad.Clip("cha").clip);
        Pad.Buttons._jumpButton();
        Assert.True(Play.Cha._isJumpDownFromShelf);
        Assert.True(Physics2D.GetIgnoreCollision(foot, shelf.GetComponent<Collider2D>()));
        Play.Frames(0.2f);
        Assert.Equal("before_cha", shelf.GetComponent<SpriteRenderer>().sortingLayerName);
        Play.Land();
        Assert.False(Play.Cha._isJumpDownFromShelf);
        Assert.Equal("ground", Play.Cha._chaIsOn);
    }

    [Fact]
    public void EntersADoorWaitsAndComesOutGuardedOnce()
    {
        Play.Scene("Level1");
        GameObject door = Play.Get("door");
        // The 3.1 wait outlasts the guard that follows the scene start, so _isSafe is false before
        // the door is used.
        Play.Cha._character.transform.position = new Vector3(3.5f, -3.5f, 0);
        Play.Frames(3.1f);
        Assert.False(Play.Cha._isSafe);
        Play.Trigger(Play.Part("stand"), door);
        // Up at the door enters it, and the trigger part stays switched off while the hero is
        // inside.
        Pad.Hold(0, 1);
        Assert.True(Play.Cha._isInDoor);
        Assert.False(Play.Part("trigger").activeSelf);
        Assert.Equal("enter_house", Pad.Clip("cha").clip);
        // Timeline: about 1 in, the door reports the player and "shyness" plays. At 3 the hero is
        // still inside. By about 4.1 it is out, airborne and guarded, the trigger is back on and
        // gravity scale is 3.
        Play.Frames(1);
        Assert.True(door.GetComponent<Door>()._isInPlayer);
        Assert.Equal("shyness", Pad.Clip("cha").clip);
        Play.Frames(2);
        Assert.True(Play.Cha._isInDoor);
        Play.Frames(1.1f);
        Assert.False(Play.Cha._isInDoor);
        Assert.Equal("air", Play.Cha._chaIsOn);
        Assert.True(Play.Cha._isSafe);
        Assert.True(Play.Part("trigger").activeSelf);
        Assert.Equal(3, Body.gravityScale);

        // Pressing up again after landing must not re-enter, because the door's collider has been
        // turned off.
        Play.Land();
        Pad.Hold(0, 0);
        Pad.Hold(0, 1);
        Assert.False(Play.Cha._isInDoor);
        Assert.False(door.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void WalksTheBridgeAtSteadySpeedAndFallsOffIt()
    {
        Play.Scene("Level1");
        // Standing on the bridge sets the "bridge" state and gravity scale 0.
        Play.Collide(Play.Part("foot"), Play.Get("bridge"));
        Assert.Equal("bridge", Play.Cha._chaIsOn);
        Assert.Equal(0, Body.gravityScale);
        Pad.Hold(1, 0);
        // Velocity is zeroed by hand. The held input must bring the walk speed back to 3, and
        // holding down-forward keeps 3 instead of crouching.
        Body.velocity = new Vector2(0, 0);
        Play.Frames(0.1f);
        Assert.Equal(3, Body.velocity.x);
        Pad.Hold(1, -1);
        Assert.Equal(3, Body.velocity.x);
        // Leaving the bridge collision makes the hero airborne and restores gravity scale 3.
        Play.Collide(Play.Part("foot"), Play.Get("bridge"), "OnCollisionExit2D");
        Assert.Equal("air", Play.Cha._chaIsOn);
        Assert.Equal(3, Body.gravityScale);
    }
}
