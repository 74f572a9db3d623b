/*
 * Test helpers that play the example's scenes without the editor. Play resets the static run
 * values, input axes, ad counters, mixer snapshot and random seed before starting a scene,
 * advances the engine clock, and sends trigger and collision messages the way the engine would,
 * failing the test on any logged error. Pad sets the input axes, and View moves the camera, finds
 * spawned clones and fires hero bullets at enemies. Test parallelization is disabled because all
 * of this state is static and shared between tests.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene the example builds, with the run's values fresh, and delivers what the engine would.</summary>
static class Play
{
    public static void Scene(string scene, int difficulty = 0)
    {
        // Clearing _isFirst makes the menu treat the next visit as the first one.
        OwnPrefabs._isFirst = null;
        OwnPrefabs._difficulty = difficulty;
        OwnPrefabs._continueTimesOnOption = OwnPrefabs._continueCounts = 1;
        OwnPrefabs._music = OwnPrefabs._soundeffect = OwnPrefabs._heroNum = 0;
        OwnPrefabs._curScore = OwnPrefabs._totalScore = 0;
        ETCInput.SetAxis("Horizontal", 0);
        ETCInput.SetAxis("Vertical", 0);
        GoogleMobileAdsDemoScript._instance.interstitialsShown = 0;
        GoogleMobileAdsDemoScript._instance.bannerShown = false;
        AudioMixerSnapshot.current = null;
        // A fixed seed makes random choices repeat from run to run.
        Random.InitState(1);
        // Clearing here limits the error checks to what this test causes.
        Engine.errors.Clear();
        Scenes.Start(scene);
        // One 0.04-second step lets the scene's start-up code run before the test reads objects.
        Frames(0.04f);
    }

    public static void Frames(float seconds)
    {
        // Any error logged during the period fails the calling test right away.
        Engine.Run(seconds);
        Assert.Empty(Engine.errors);
    }

    public static GameObject Get(string name) => Scenes.named[name];

    public static CharacterManager Cha => CharacterManager._instance;

    /// <summary>
    /// Searches the hero's children and grandchildren only, returning the first name match or null.
    /// </summary>
    public static GameObject Part(string name)
    {
        foreach (Transform t in Cha._character.transform)
        {
            if (t.name == name) return t.gameObject;
            foreach (Transform c in t) if (c.name == name) return c.gameObject;
        }
        return null;
    }

    public static void Trigger(GameObject receiver, GameObject other, string message = "OnTriggerEnter2D")
    {
        // The receiver gets the other object's Collider2D, as a trigger message carries it.
        receiver.SendMessage(message, other.GetComponent<Collider2D>());
        Assert.Empty(Engine.errors);
    }

    public static void Collide(GameObject receiver, GameObject other, string message = "OnCollisionEnter2D")
    {
        receiver.SendMessage(message, new Collision2D(other.GetComponent<Collider2D>()));
        Assert.Empty(Engine.errors);
    }

    /// <summary>The hero's foot lands on the ground, as the engine reports it.</summary>
    public static void Land() => Collide(Part("foot"), Get("ground"));
}

static class Pad
{
    /// <summary>
    /// Sets both axes, then runs one step so scripts read the new input.
    /// </summary>
    public static void Hold(float x, float y)
    {
        ETCInput.SetAxis("Horizontal", x);
        ETCInput.SetAxis("Vertical", y);
        Play.Frames(0.04f);
    }

    public static InputManager Buttons => GameManager._instance._inputManager;

    public static tk2dSpriteAnimator Clip(string part) => Play.Part(part).GetComponent<tk2dSpriteAnimator>();
}

static class View
{
    public static Camera Cam => CameraManager._instance._mainCam;

    /// <summary>
    /// Keeps the camera's height and puts it at z -10.
    /// </summary>
    public static void At(float x) => Cam.transform.position = new Vector3(x, Cam.transform.position.y, -10);

    /// <summary>An object the scripts made from a prefab, by name.</summary>
    public static GameObject Made(string name) =>
        System.Array.Find(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == name + "(Clone)");

    /// <summary>Hits an enemy or boss with a hero bullet, as the engine reports the contact.</summary>
    public static void Hit(GameObject enemy)
    {
        OwnPrefabs._countHeroBullet = 3;
        // The firing bullet is the first child of the instantiated prefab.
        GameObject bullet = Object.Instantiate(CharacterManager._instance._heroBullet).transform.GetChild(0).gameObject;
        bullet.GetComponent<HeroBullet>().fire();
        // Each child named "trigger" passes the hit to its first child, which receives the
        // bullet's collider.
        foreach (Transform t in enemy.transform)
            if (t.name == "trigger") Play.Trigger(t.GetChild(0).gameObject, bullet);
    }
}
