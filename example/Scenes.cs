/*
 * Builds each scene in code for the host. RegisterAll gives Engine one builder per scene name, and
 * Start registers them all, sets the run's level for a Level scene and loads it. Every object goes
 * through Obj, which places it, tags it and records it in named, so a later object of the same
 * name replaces the earlier entry. Level clears named and then wires the managers, camera edges,
 * bullets, HUD, ground and parallax that all levels share. It then hands on to Level1, Level2 or
 * Level3 for that level's scenery, enemies and boss.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds, in code, each scene the scripts run in (Unity would load them from scene
/// files). Art is blank; only what the scripts look up is built.
/// </summary>
public static class Scenes
{
    /// <summary>Objects of the scene last built that the host (and the tests) reach by name.</summary>
    public static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    /// <summary>
    /// Maps each scene name to the builder Engine runs for it. Intro and BeforeLevel get one
    /// scripted object each, NextScene one object with two components, and MainMenu and the levels
    /// a full build.
    /// </summary>
    public static void RegisterAll()
    {
        Engine.Register("Intro", () => Add<VideoIntroPlay>(Obj("intro")));
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("BeforeLevel", () => Add<BeforeLevel>(Obj("beforelevel")));
        // The Animator goes on first and is set to appear. NextScene is then added to the same
        // object, found under the key next that Obj has just stored.
        Engine.Register("NextScene", () => { Add<Animator>(Obj("next")).Play("appear"); Add<NextScene>(named["next"]); });
        for (int level = 1; level <= 3; level++)
        {
            // A copy for each pass. The for variable is one variable shared by every pass, so
            // lambdas capturing it would all see its final value 4 and run Level(4).
            int n = level;
            Engine.Register("Level" + n, () => Level(n));
        }
    }

    /// <summary>Starts the game at a scene, as the menu would have left the run's values for a level.</summary>
    public static void Start(string scene)
    {
        RegisterAll();
        // Reads the number after the five letters of Level: Level2 gives 2. Other scene names
        // leave _curLevel as it was, and a name such as LevelX makes int.Parse throw.
        if (scene.StartsWith("Level")) OwnPrefabs._curLevel = int.Parse(scene.Substring(5));
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// With a parent, x and y are relative to it; without one, they are world coordinates. A tag is
    /// set only when given. The name becomes a key of named, so a second object of the same name
    /// replaces the first there.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0)
    {
        GameObject o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) o.tag = tag;
        named[name] = o;
        return o;
    }

    static T Add<T>(GameObject o) where T : Component, new() => o.AddComponent<T>();

    static BoxCollider2D Box(GameObject o, bool trigger)
    {
        BoxCollider2D box = Add<BoxCollider2D>(o);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Blank sprites named by index: Sprites("digit", 11) makes digit0 to digit10.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + i);
        return sprites;
    }

    static Image Img(string name, GameObject parent) => Add<Image>(Obj(name, parent));

    /// <summary>
    /// Unlike Level, it does not clear named first, so keys from scenes built earlier stay until
    /// replaced.
    /// </summary>
    static void MainMenu()
    {
        UIController ui = Add<UIController>(Obj("ui"));
        ui._firstScreen = Obj("firstscreen");
        ui._playerSelectScreen = Obj("playerselect");
        ui._optionScreen = Obj("optionscreen");
        ui._level = Img("level", ui._optionScreen);
        ui._continue = Img("continue", ui._optionScreen);
        ui._muisc = Img("music", ui._optionScreen);
        ui._soundeffect = Img("soundeffect", ui._optionScreen);
        ui._levels = Sprites("level", 3);
        ui._nums = Sprites("num", 5);
        ui._onoff = Sprites("onoff", 2);
        ui._bgMusic = Add<AudioSource>(Obj("bgmusic"));
        ui._btnSound = Add<AudioSource>(Obj("btnsound"));
        ui._btnSound.clip = new AudioClip("click");
        ui._allOn = new AudioMixerSnapshot("allOn");
        ui._allOff = new AudioMixerSnapshot("allOff");
        ui._musicOn = new AudioMixerSnapshot("musicOn");
        ui._effectOn = new AudioMixerSnapshot("effectOn");

        SelectPlayerControl select = Add<SelectPlayerControl>(Obj("selectplayer", ui._playerSelectScreen));
        select._btnAudioSource = Add<AudioSource>(Obj("selectsound"));
        select._aClipBtn = new AudioClip("click");
        select._aClipStart = new AudioClip("start");
        for (int i = 1; i <= 2; i++)
        {
            // Every slot's button is named Button, so named["Button"] ends on the second one. The
            // extra keys Button1 and Button2 keep both reachable, and the host taps Button1.
            GameObject slot = Obj("player" + i, select.gameObject);
            SelectPlayerBtn btn = Add<SelectPlayerBtn>(Obj("Button", slot));
            named["Button" + i] = btn.gameObject;
            Add<Image>(btn.gameObject);
            btn._playerNum = i;
            btn._spOn = new Sprite("on" + i);
            btn._spOff = new Sprite("off" + i);
            Img("Image", slot);
        }
    }

    // ---- levels ----

    static void Level(int level)
    {
        // Cleared first so that lookups by name reach only this level's objects, not those of an
        // earlier scene.
        named.Clear();
        GameManager game = Add<GameManager>(Obj("gamemanager", null, "gamemanager"));
        AudioManager audio = game._audioManager = Add<AudioManager>(Obj("audiomanager"));
        CameraManager cam = game._cameraManager = Add<CameraManager>(Obj("cameramanager"));
        CharacterManager cha = game._characterManager = Add<CharacterManager>(Obj("charactermanager"));
        game._inputManager = Add<InputManager>(Obj("inputmanager"));
        GamePlayUIManager ui = game._gameplayUIManager = Add<GamePlayUIManager>(Obj("uimanager"));
        BossManager boss = game._bossManager = Add<BossManager>(Obj("bossmanager"));
        ParallaxManager parallax = game._parallaxManager = Add<ParallaxManager>(Obj("parallaxmanager"));
        game._touchCanvas = Obj("touchcanvas");
        // The hero's start, at (-6, -3), is half a unit above the ground's top face at -3.5 (the
        // ground is centred at -4 and is 1 high).
        game._startPos = Obj("startpos", null, null, -6, -3);
        // Index 0 is hero 1 and index 1 is hero 2. Each build reuses the same part names, so
        // afterwards named holds hero 2's parts.
        game._players = new[] { HeroPrefab(1), HeroPrefab(2) };

        audio._masterMixer = new AudioMixer();
        // Gives the mixer a musicVol value, so GetFloat on that name finds -10 rather than
        // failing.
        audio._masterMixer.SetFloat("musicVol", -10);
        audio._bossASource = Add<AudioSource>(Obj("bosssource"));
        audio._enemyASource = Add<AudioSource>(Obj("enemysource"));
        audio._itemASource = Add<AudioSource>(Obj("itemsource"));
        audio._heroASource = Add<AudioSource>(Obj("herosource"));
        audio._UIASource = Add<AudioSource>(Obj("uisource"));
        audio._bossClips = new[] { new AudioClip("beforeboss") };
        audio._winClip = new AudioClip("win");

        cam._mainCam = Add<Camera>(Obj("camera"));
        cam._mainCam.transform.position = new Vector3(0, 0, -10);
        // The edges below are children of the camera with no body of their own. A Collision2D made
        // from any of their colliders climbs to this body, so it reports the camera object as its
        // gameObject.
        Add<Rigidbody2D>(cam._mainCam.gameObject).gravityScale = 0;
        cam._top = Obj("top", cam._mainCam.gameObject);
        cam._bottom = Obj("bottom", cam._mainCam.gameObject);
        cam._left = Obj("Left", cam._mainCam.gameObject, "outofscene");
        cam._right = Obj("Right", cam._mainCam.gameObject, "outofscene");
        cam._leftForCha = Obj("leftforcha", cam._mainCam.gameObject);
        cam._rightForCha = Obj("rightforcha", cam._mainCam.gameObject);
        foreach (GameObject edge in new[] { cam._top, cam._left, cam._right, cam._bottom }) Box(edge, true);
        Box(cam._leftForCha, false);
        Box(cam._rightForCha, false);
        Add<LeftTriggger>(cam._left)._gameManager = game;
        Add<OutOfScene>(cam._left);
        Add<RightTrigger>(cam._right);
        Add<OutOfScene>(cam._right);
        Add<LeftCollider>(cam._leftForCha);

        cha._heroBullet = Engine.Prefab("herobullet");
        GameObject bullet = Obj("bullet", cha._heroBullet, "hero_bullet");
        Add<tk2dSprite>(bullet);
        Add<HeroBullet>(bullet)._spark = Engine.Prefab("spark");
        Add<Rigidbody2D>(bullet).gravityScale = 0;
        Box(bullet, true);

        ui._gameOverScreen = Obj("gameover");
        ui._continueButton = Obj("continuebutton", ui._gameOverScreen);
        ui._imageOfRestTimes = Obj("resttimes", ui._gameOverScreen);
        ui._restTimes = Add<Image>(ui._imageOfRestTimes);
        ui._gameWinScreen = Obj("gamewin");
        ui._gameWinScreen.SetActive(false);
        ui._playerName = Img("playername", ui._gameWinScreen);
        ui._rewardImage = Img("reward", ui._gameWinScreen);
        ui._nums = Sprites("num", 6);
        ui._nameSprite = Sprites("name", 2);
        ui._rewardNums = Sprites("reward", 3);
        // Each score display gets eleven digit sprites, digit0 to digit10, and eight image
        // children, curscore0 to curscore7 for the first.
        ui._currentScore = Digits("curscore");
        ui._totalScore = Digits("totalscore");
        ui._lifeCount = Add<LifeDisplay>(Obj("lives"));
        for (int i = 0; i < 5; i++) Img("life" + i, ui._lifeCount.gameObject);

        GameObject enemyBullet = Engine.Prefab("enemybullet");
        enemyBullet.tag = "enemy_bullet";
        Add<EnemyBullet>(enemyBullet)._spark = Engine.Prefab("enemyspark");
        Add<Rigidbody2D>(enemyBullet).gravityScale = 0;
        Box(enemyBullet, true);

        // A solid strip 400 wide and 1 high, centred at (0, -4). It spans x from -200 to 200, and
        // its top face is at y -3.5.
        Box(Obj("ground", null, "ground", 0, -4), false).size = new Vector2(400, 1);

        parallax._bgAll = Obj("bgall");
        parallax._bgSpeed = new[] { 4f, 8f, 12f };
        // Each layer gets a body without gravity, because ParallaxItem._init sets its velocity
        // through GetComponent<Rigidbody2D>.
        for (int i = 0; i < 3; i++) Add<ParallaxItem>(Obj("bg" + i, parallax._bgAll)).gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;

        // BossManager's enemy prefab is an Enemy1a soldier on the popup prefab, firing the enemy
        // bullet.
        boss._enemyPref = Soldier<Enemy1a>(Engine.Prefab("popup"), enemyBullet);
        boss._enemyPos = new GameObject[4];
        // i < 2 gives 60 + 2i, otherwise 76 + 2i. So points 0 and 1 are at x 60 and 62, and points
        // 2 and 3 at x 80 and 82, all at y -3.
        for (int i = 0; i < 4; i++) boss._enemyPos[i] = Obj("enemypos" + i, null, null, i < 2 ? 60 + i * 2 : 76 + i * 2, -3);

        // Any level other than 1 or 2, not just 3, builds Level 3's content.
        if (level == 1) Level1(game, boss, enemyBullet);
        else if (level == 2) Level2(game, cam, enemyBullet);
        else Level3(game, boss, enemyBullet);
    }

    static ScoreDisplay Digits(string name)
    {
        ScoreDisplay score = Add<ScoreDisplay>(Obj(name));
        score._spriteFont = Sprites("digit", 11);
        for (int i = 0; i < 8; i++) Img(name + i, score.gameObject);
        return score;
    }

    /// <summary>
    /// A Player-tagged root with a body of gravity scale 3, four sprite parts, fire points on body
    /// and cha, three trigger boxes, two solid feet half a unit down, and a shelf check.
    /// </summary>
    static GameObject HeroPrefab(int num)
    {
        GameObject hero = Engine.Prefab("hero" + num);
        hero.tag = "Player";
        Add<Hero>(hero);
        Add<Rigidbody2D>(hero).gravityScale = 3;
        foreach (string part in new[] { "body", "leg", "cha", "horse" })
        {
            GameObject o = Obj(part, hero);
            Add<tk2dSpriteAnimator>(o);
            Add<tk2dSprite>(o);
        }
        foreach (string part in new[] { "body", "cha" })
        {
            // named[part] is the part this call made above, since Obj has just replaced that key.
            // fire_pos1 sits 0.2 lower and is turned 10 degrees.
            Obj("fire_pos", named[part], null, 0.5f, 0.3f);
            Obj("fire_pos1", named[part], null, 0.5f, 0.1f).transform.localRotation = Quaternion.Euler(0, 0, 10);
        }
        GameObject trigger = Obj("trigger", hero);
        foreach (string part in new[] { "stand", "sit", "body_whenhorse" })
        {
            GameObject o = Obj(part, trigger, "hero_trigger");
            Box(o, true);
            Add<HeroTrigger>(o);
        }
        GameObject collider = Obj("collider", hero);
        foreach (string part in new[] { "foot", "horse_foot" })
        {
            GameObject o = Obj(part, collider, null, 0, -0.5f);
            Box(o, false);
            Add<Foot>(o);
        }
        GameObject shelfCheck = Obj("shelf_check", hero);
        Box(shelfCheck, true);
        Add<CheckShelf>(shelfCheck);
        return hero;
    }

    /// <summary>An enemy on foot: sprites with shoot points, a hit trigger, a radar and a foot.</summary>
    static GameObject Soldier<T>(GameObject root, GameObject bullet) where T : Enemy, new()
    {
        T enemy = Add<T>(root);
        enemy._bullet1 = bullet;
        Add<Rigidbody2D>(root).gravityScale = 0;
        foreach (string part in new[] { "body", "leg", "cha" })
        {
            GameObject o = Obj(part, root);
            Add<tk2dSpriteAnimator>(o);
            Add<tk2dSprite>(o);
            // Body and cha get a shoot_pos at (-0.5, 0.3), on the left side; leg gets none.
            if (part != "leg") Obj("shoot_pos", o, null, -0.5f, 0.3f);
        }
        // The hit box is root/trigger/collider, tagged enemy_trigger. The radar, root/radar/range,
        // is 12 by 10. The foot, root/feet/foot, sits 0.5 below the root.
        GameObject hit = Obj("collider", Obj("trigger", root), "enemy_trigger");
        Box(hit, true);
        Add<EnemyTrigger>(hit);
        GameObject radar = Obj("range", Obj("radar", root));
        Box(radar, true).size = new Vector2(12, 10);
        Add<EnemyRadar>(radar);
        GameObject foot = Obj("foot", Obj("feet", root), null, 0, -0.5f);
        Box(foot, false);
        Add<EnemyFoot>(foot);
        return root;
    }

    static GameObject Item(string name, string tag)
    {
        GameObject item = Engine.Prefab(name);
        item.tag = tag;
        Box(item, true).enabled = false;
        return item;
    }

    static T Boss<T>(string name, GameObject bullet, float x) where T : Boss, new()
    {
        // The boss stands at (x, -3) and is reached in named by its own name, since its parts use
        // other names.
        GameObject root = Soldier<T>(Obj(name, null, null, x, -3), bullet);
        return root.GetComponent<T>();
    }

    static void Level1(GameManager game, BossManager boss, GameObject bullet)
    {
        ScenarioManager scenario = game._scenarioManager = Add<ScenarioManager>(Obj("scenario"));
        // Level 1's scenery from left to right: shelf at -2, pickups at 2 and 3, door at 4, bridge
        // at 20, barrel at 24.
        GameObject shelf = Obj("shelf", null, "shelf", -2, -1);
        Box(shelf, false);
        Add<SpriteRenderer>(shelf);
        GameObject door = Obj("door", null, "door", 4, -3);
        Box(door, true);
        Add<Door>(door);
        Obj("target", door, null, 0, -0.5f);
        Box(Obj("nicebullet", null, "item_nice_bullet", 2, -3), true);
        Box(Obj("nicegun", null, "item_nice_gun", 3, -3), true);
        Box(Obj("bridge", null, "bridge", 20, -3), false);
        Box(Obj("barrel", null, "barrel", 24, -3), true);

        // A soldier of type 1 at x 12, and an Enemy2 at x 14 carrying two item prefabs, the bullet
        // first and then the gun.
        Enemy1 soldier = Soldier<Enemy1>(Obj("enemy1", null, null, 12, -3), bullet).GetComponent<Enemy1>();
        soldier._type = 1;
        Enemy2 walker = Soldier<Enemy2>(Obj("enemy2", null, null, 14, -3), bullet).GetComponent<Enemy2>();
        walker._item = new[] { Item("itembullet", "item_nice_bullet"), Item("itemgun", "item_nice_gun") };

        // ScenarioManager starts the cow run once the camera's end point passes x 40. The cows
        // wait at x 50 and 53.
        scenario._cowPoint = Obj("cowpoint", null, null, 40, 0);
        scenario._cows = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject cow = scenario._cows[i] = Obj("cow" + i, null, "cow", 50 + i * 3, -3);
            Add<Rigidbody2D>(cow).gravityScale = 0;
            Box(cow, false);
            // Each cow's front is a trigger one unit to its left, the side it runs toward.
            Box(Obj("front", cow, "cow_front", -1, 0), true);
        }

        boss._boss1 = Boss<Boss1>("boss1", bullet, 70);
    }

    static void Level2(GameManager game, CameraManager cam, GameObject bullet)
    {
        Level2ScenarioManager scenario = game._level2scenarioManager = Add<Level2ScenarioManager>(Obj("scenario"));
        cam._bottomPosForBoss2 = Obj("bottomforboss2", null, null, 0, -5.5f);

        // The cart root holds a body and a solid box, a sprite child, and a rider one unit up. The
        // rider's wood_pos child holds the wood prefab that WoodPos drops.
        scenario._cart = Engine.Prefab("cart");
        Add<EnemyCart>(scenario._cart);
        Add<Rigidbody2D>(scenario._cart).gravityScale = 0;
        Box(scenario._cart, false);
        Add<tk2dSprite>(Obj("cart", scenario._cart));
        GameObject rider = Obj("enemyoncart", scenario._cart, null, 0, 1);
        Add<tk2dSpriteAnimator>(rider);
        Add<EnemyInCart>(rider);
        WoodPos woodPos = Add<WoodPos>(Obj("wood_pos", rider, null, -0.5f, 0.5f));
        woodPos._woodPref = Engine.Prefab("wood");
        woodPos._woodPref.tag = "wood";
        Add<Rigidbody2D>(woodPos._woodPref).gravityScale = 0;
        Add<tk2dSprite>(Obj("woodsprite", woodPos._woodPref));
        Box(Obj("woodcollider", woodPos._woodPref), false);

        scenario._train = Engine.Prefab("train");
        Train train = Add<Train>(scenario._train);
        Add<Rigidbody2D>(scenario._train).gravityScale = 0;
        // The train's trigger is 30 by 3, and its two windows sit at x 4 and 10 along it.
        Box(scenario._train, true).size = new Vector2(30, 3);
        train._enemies = Obj("enemies", scenario._train);
        for (int i = 0; i < 2; i++)
        {
            GameObject window = Obj("window" + i, train._enemies, null, 4 + i * 6, 0);
            EnemyInTrain enemy = Add<EnemyInTrain>(window);
            enemy._bullet1 = bullet;
            Add<Rigidbody2D>(window).gravityScale = 0;
            GameObject face = Obj("cha", window);
            Add<tk2dSpriteAnimator>(face);
            Add<tk2dSprite>(face);
            Obj("shoot_pos", face, null, 0, 0.3f);
            // Each window's face starts hidden, together with its shoot point 0.3 above it.
            face.SetActive(false);
            GameObject hit = Obj("collider", Obj("trigger", window), "enemy_trigger");
            enemy._trigger = Box(hit, true);
            Add<EnemyTrigger>(hit);
            GameObject radar = Obj("range", Obj("radar", window));
            Box(radar, true);
            Add<EnemyRadar>(radar);
        }
        GameObject scePos = Obj("scepos", scenario._train);
        Obj("scepos1", scePos, null, 30, 0);
        Obj("scepos2", scePos, null, 45, 0);
        for (int i = 0; i < 2; i++) Add<tk2dSpriteAnimator>(Obj("wheel" + i, scenario._train, "wheel"));

        scenario._endBG = Engine.Prefab("endbg");
        SpriteRenderer bg = Add<SpriteRenderer>(Obj("BG", scenario._endBG));
        bg.size = new Vector3(20, 10, 0);
        // Boss 2 is a child of the end background, placed at (6, 1) on it, so it is built as part
        // of that prefab.
        Soldier<Boss2>(Obj("Boss", scenario._endBG, null, 6, 1), bullet);

        scenario._enemy1b = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Two horse riders, enemy1b0 and enemy1b1. Each one's shoot point is on its body, to
            // the upper right.
            GameObject rider1b = scenario._enemy1b[i] = Engine.Prefab("enemy1b" + i);
            Add<Enemy1b>(rider1b)._bullet1 = bullet;
            Add<Rigidbody2D>(rider1b).gravityScale = 0;
            GameObject horse = Obj("horse", rider1b);
            Add<tk2dSpriteAnimator>(horse);
            Add<tk2dSprite>(horse).size = new Vector3(2, 1, 0);
            GameObject hit = Obj("collider", Obj("trigger", rider1b), "enemy_trigger");
            Box(hit, true);
            Add<EnemyTrigger>(hit);
            GameObject body = Obj("body", rider1b);
            Add<tk2dSpriteAnimator>(body);
            Obj("shoot_pos", body, null, 0.5f, 0.5f);
        }
    }

    static void Level3(GameManager game, BossManager boss, GameObject bullet)
    {
        Level3SenarioManager scenario = game._level3scenarioManager = Add<Level3SenarioManager>(Obj("scenario"));
        // Boss 3's walk-in points are at x 30 and 50, a shelf is at (5, -1), and the boss itself
        // stands at x 60.
        scenario._bossStartPoint = Obj("bossstart", null, null, 30, 0);
        scenario._bossEndPoint = Obj("bossend", null, null, 50, 0);
        GameObject shelf = Obj("shelf", null, "shelf", 5, -1);
        Box(shelf, false);
        boss._boss3 = Boss<Boss3>("boss3", bullet, 60);
    }
}
