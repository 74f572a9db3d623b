/*
 * Drives the menu scenes through the Play helper and checks what the UI scripts leave behind:
 * active screens, ad counters, stored options, mixer snapshots and the move into a level. Each
 * test starts its scene through Play.Scene, which first resets the shared static values in
 * OwnPrefabs, the ad counters and the current snapshot, so every asserted value is read against
 * that known baseline. Time only passes through Play.Frames, which also fails the test when the
 * engine logs an error.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Loads MainMenu, which runs 0.04 seconds of frames, and returns the UIController on the
    /// object named "ui".
    /// </summary>
    static UIController Menu()
    {
        Play.Scene("MainMenu");
        return Play.Get("ui").GetComponent<UIController>();
    }

    [Fact]
    public void IntroGoesToTheMainMenu()
    {
        Play.Scene("Intro");
        Play.Frames(0.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuScreensSwitchAndShowTheBannerAndAnAd()
    {
        UIController ui = Menu();
        // Ad counters start at zero from Play.Scene, so one interstitial here was shown by the
        // menu itself.
        Play.Frames(0.1f);
        Assert.True(ui._firstScreen.activeSelf);
        Assert.True(GoogleMobileAdsDemoScript._instance.bannerShown);
        Assert.Equal(1, GoogleMobileAdsDemoScript._instance.interstitialsShown);

        ui._gotoPlayerSelect();
        Assert.True(ui._playerSelectScreen.activeSelf);
        Assert.False(ui._firstScreen.activeSelf);
        ui._gotoOptionScreen();
        Assert.True(ui._optionScreen.activeSelf);
        Assert.False(ui._playerSelectScreen.activeSelf);
        ui._gotoFirstScreen();
        Assert.True(ui._firstScreen.activeSelf);
        Assert.False(ui._optionScreen.activeSelf);
        // Each of the three navigation calls plays the button sound once.
        Assert.Equal(3, ui._btnSound.played.Count);
    }

    [Fact]
    public void FirstVisitSetsTheDefaultOptionsOnce()
    {
        UIController ui = Menu();
        // Play.Scene left difficulty at 0 and continues at 1 with _isFirst cleared, so 2 and 5
        // prove the menu wrote its defaults on this first visit.
        Assert.Equal(2, OwnPrefabs._difficulty);
        Assert.Equal(5, OwnPrefabs._continueTimesOnOption);
        OwnPrefabs._difficulty = 1;
        // A second _init must keep the changed difficulty, showing the defaults are written only
        // once.
        ui._init();
        Assert.Equal(1, OwnPrefabs._difficulty);
    }

    [Fact]
    public void OptionsCycleAndTakeTheirSpritesAndSnapshots()
    {
        UIController ui = Menu();
        ui._gotoOptionScreen();
        // Play.Scene cleared the current snapshot, so opening the option screen is what selected
        // _allOn.
        Assert.Same(ui._allOn, AudioMixerSnapshot.current);

        // Difficulty cycles 2 to 0 to 1 to 2, so one press from the default gives 0 and two more
        // return to 2.
        ui._onLevel();
        Assert.Equal(0, OwnPrefabs._difficulty);
        Assert.Same(ui._levels[0], ui._level.sprite);
        ui._onLevel();
        ui._onLevel();
        Assert.Equal(2, OwnPrefabs._difficulty);

        // Continues wrap from 5 to 1; the sprite index is the value minus one, so 1 shows _nums[0]
        // and 5 shows _nums[4].
        ui._onContinue();
        Assert.Equal(1, OwnPrefabs._continueTimesOnOption);
        Assert.Same(ui._nums[0], ui._continue.sprite);
        for (int i = 0; i < 4; i++) ui._onContinue();
        Assert.Equal(5, OwnPrefabs._continueTimesOnOption);
        Assert.Same(ui._nums[4], ui._continue.sprite);

        // Music and effects each toggle between 0 and 1, and the four on/off combinations map to
        // _allOn, _effectOn, _musicOn and _allOff.
        ui._onMusic();
        Assert.Equal(1, OwnPrefabs._music);
        Assert.Same(ui._onoff[1], ui._muisc.sprite);
        Assert.Same(ui._effectOn, AudioMixerSnapshot.current);
        ui._onSoundEffect();
        Assert.Same(ui._allOff, AudioMixerSnapshot.current);
        ui._onMusic();
        Assert.Same(ui._musicOn, AudioMixerSnapshot.current);
        Assert.Same(ui._onoff[1], ui._soundeffect.sprite);
        ui._onSoundEffect();
        Assert.Same(ui._allOn, AudioMixerSnapshot.current);
    }

    [Fact]
    public void PickingAHeroAndStartingSetsTheRunAndGoesThroughBeforeLevelIntoLevel1()
    {
        UIController ui = Menu();
        ui._gotoPlayerSelect();
        Play.Frames(0.1f);
        SelectPlayerControl select = Play.Get("selectplayer").GetComponent<SelectPlayerControl>();
        // Clicks go to Button2, Button1, then Button2 again, and only the last pick shows, by the
        // alpha of each portrait's second child.
        Play.Get("Button2").GetComponent<SelectPlayerBtn>()._onClick();
        Play.Get("Button1").GetComponent<SelectPlayerBtn>()._onClick();
        Play.Get("Button2").GetComponent<SelectPlayerBtn>()._onClick();
        Assert.Equal(0, Play.Get("player1").transform.GetChild(1).GetComponent<Image>().color.a);
        Assert.Equal(1, Play.Get("player2").transform.GetChild(1).GetComponent<Image>().color.a);

        // A nonzero total score makes the reset to 0 on start visible.
        OwnPrefabs._totalScore = 500;
        select._startBtn();
        Assert.Equal(1, OwnPrefabs._heroNum);
        Assert.Equal(0, OwnPrefabs._totalScore);
        Assert.Equal(5, OwnPrefabs._continueCounts);
        Assert.Equal(1, OwnPrefabs._curLevel);
        Assert.Equal(new[] { "click", "start" }, select._btnAudioSource.played.ConvertAll(c => c.name));

        // A click after start leaves _heroNum at 1, so the pick is fixed once the run has started.
        Play.Get("Button1").GetComponent<SelectPlayerBtn>()._onClick();
        Assert.Equal(1, OwnPrefabs._heroNum);
        // The scene is still MainMenu 1.9 seconds after start and is Level1 by 2.1 seconds, where
        // the hero spawned is hero2 for _heroNum 1.
        Play.Frames(1.9f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Play.Frames(0.2f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, OwnPrefabs._curLevel);
        Assert.Equal("hero2(Clone)", Play.Cha._character.name);
    }

    [Fact]
    public void StartWithNoHeroPickedOnlyClicks()
    {
        Menu()._gotoPlayerSelect();
        Play.Frames(0.1f);
        SelectPlayerControl select = Play.Get("selectplayer").GetComponent<SelectPlayerControl>();
        // With no hero picked, start only plays the click: _isStarted stays false and three more
        // seconds leave the menu in place.
        select._startBtn();
        Assert.False(select._isStarted);
        Assert.Single(select._btnAudioSource.played);
        Play.Frames(3);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NextSceneGoesToTheMenuOnceItsAnimationEnds()
    {
        Play.Scene("NextScene");
        Play.Frames(1);
        Assert.Equal("NextScene", SceneManager.GetActiveScene().name);
        // Jumping the "next" animator to its idle state ends the animation, after which the scene
        // loads MainMenu within 0.1 seconds.
        Play.Get("next").GetComponent<Animator>().Play("idle");
        Play.Frames(0.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
