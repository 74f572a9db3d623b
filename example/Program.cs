using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part: loads the scene named on the command line (default Level1), holds the
/// touch pad right, presses shoot now and then, and prints one line a second.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Start(args.Length > 0 ? args[0] : "Level1");
        ETCInput.SetAxis("Horizontal", 1);
        for (int second = 1; second <= 8; second++)
        {
            for (int f = 0; f < 50; f++)
            {
                Engine.Frame();
                if (f % 25 == 0 && GameManager._instance) GameManager._instance._inputManager._shootButton();
            }
            Console.WriteLine(Line(second));
        }
    }

    static string Line(int second)
    {
        string line = $"t={second}s scene={SceneManager.GetActiveScene().name}";
        CharacterManager cha = CharacterManager._instance;
        if (!GameManager._instance || !cha || !cha._character) return line;
        Vector3 hero = cha._character.transform.position;
        return line + $" hero=({hero.x:0.0}, {hero.y:0.0}) on={cha._chaIsOn} camera.x={CameraManager._instance._mainCam.transform.position.x:0.0}"
            + $" score={OwnPrefabs._curScore} total={OwnPrefabs._totalScore} lives={cha._lifeCount}";
    }
}
