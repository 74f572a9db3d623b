using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part: loads the scene named on the command line (default Level1), holds the
/// touch pad right, presses shoot now and then, and prints one line a second and one at each scene
/// change. Started at the intro or the menu it taps play, the first hero and start; started at
/// NextScene it ends the "appear" animation after a second, as the clip's end would.
/// </summary>
public static class Program
{
    static int menuTaps;

    public static void Main(string[] args)
    {
        string start = args.Length > 0 ? args[0] : "Level1";
        Scenes.Start(start);
        ETCInput.SetAxis("Horizontal", 1);
        string scene = start;
        for (int second = 1; second <= 8; second++)
        {
            for (int f = 0; f < 50; f++)
            {
                Engine.Frame();
                if (f % 25 == 0 && GameManager._instance) GameManager._instance._inputManager._shootButton();
                if (start == "Intro" || start == "MainMenu") TapThroughMenu();
                if (SceneManager.GetActiveScene().name != scene) Console.WriteLine(Line());
                scene = SceneManager.GetActiveScene().name;
            }
            if (second == 1 && start == "NextScene") Scenes.named["next"].GetComponent<Animator>().Play("end");
            Console.WriteLine(Line());
        }
    }

    /// <summary>Once the menu shows its first screen, taps play; a frame later, the first hero and start.</summary>
    static void TapThroughMenu()
    {
        if (SceneManager.GetActiveScene().name != "MainMenu" || menuTaps == 2) return;
        UIController ui = Scenes.named["ui"].GetComponent<UIController>();
        if (menuTaps == 1)
        {
            Scenes.named["Button1"].GetComponent<SelectPlayerBtn>()._onClick();
            Scenes.named["selectplayer"].GetComponent<SelectPlayerControl>()._startBtn();
            menuTaps = 2;
        }
        else if (!ui._playerSelectScreen.activeSelf)
        {
            ui._gotoPlayerSelect();
            menuTaps = 1;
        }
    }

    static string Line()
    {
        string line = $"t={Time.time:0.00}s scene={SceneManager.GetActiveScene().name}";
        CharacterManager cha = CharacterManager._instance;
        if (!GameManager._instance || !cha || !cha._character) return line;
        Vector3 hero = cha._character.transform.position;
        return line + $" hero=({hero.x:0.0}, {hero.y:0.0}) on={cha._chaIsOn} camera.x={CameraManager._instance._mainCam.transform.position.x:0.0}"
            + $" score={OwnPrefabs._curScore} total={OwnPrefabs._totalScore} lives={cha._lifeCount}";
    }
}
