// The example host: builds the game's scenes from its scripts, as the editor's scenes would,
// and plays them through the engine stand-in with the player's typed input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game from console lines: Main makes Build the engine's scene builder, which must
/// happen before the first Engine.Load, then turns each line into input state or frames and prints
/// a status line. Build rebuilds a whole scene on every load from small helpers that create
/// objects, bodies, buttons and hidden panels. Add sets each script's fields by reflection from
/// alternating name and value pairs. Bullets and enemies are made once per build as prefabs, taken
/// out of the running scene and kept by name in the shared dictionary, which each build empties
/// first.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keyed by object name, so a later prefab of the same name replaces the earlier one; it holds
    /// only the current scene's prefabs.
    /// </summary>
    public static readonly Dictionary<string, GameObject> prefabs = new();

    public static void Main()
    {
        SceneManager.build = Build;
        Engine.Load("TitleScene");
        // "wait 0" runs no frame: the first pass prints the title's status.
        for (string line = "wait 0"; !Application.hasQuit && line != null; line = Console.ReadLine())
        {
            // RemoveEmptyEntries makes a blank line an empty array, so words[0] throws and the
            // catch reports it as unknown.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Invariant culture so "0.5" parses with a dot on any machine; a missing or unparsable
            // word throws into the catch below.
            float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
            try
            {
                if (words[0] == "move")
                {
                    // The axes stay set until the next move, so "move 1 0" keeps pushing right
                    // through later waits.
                    Input.axes["Horizontal"] = Number(1);
                    Input.axes["Vertical"] = Number(2);
                }
                else if (words[0] == "aim")
                {
                    // World to screen through the camera: with the camera at the origin, "aim 1 2"
                    // gives (460, 420). The title scene has no camera, so aim throws there and is
                    // reported as unknown.
                    Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(1), Number(2)));
                }
                else if (words[0] == "fire2" || words[0] == "esc")
                {
                    // Each press gets exactly one frame, because the frame clears what is pressed.
                    Press(words[0] == "esc" ? "Escape" : "Fire2");
                }
                else if (words[0] == "wait")
                {
                    Wait(Number(1));
                }
                else if (words[0] != "click" || !Click(words[1]))
                {
                    throw new ArgumentException();
                }
            }
            catch (Exception)
            {
                Console.WriteLine("unknown command or button: " + line);
            }
            // The status prints after every line, failed ones included; without a player, as on
            // the title screen, the position part is empty.
            GameObject player = GameObject.Find("Player");
            string where = player == null ? "" : $" player {player.transform.position} {player.tag}";
            // Counts active tagged objects by tag; prefabs are absent because they were taken out
            // of the object list.
            var live = Engine.objects.Where(o => o.activeInHierarchy && o.tag != "Untagged").GroupBy(o => o.tag);
            Console.WriteLine($"{SceneManager.activeScene} t={Time.time:0.00}{where} " + string.Join(" ", live.Select(g => $"{g.Key}:{g.Count()}")));
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole 60 Hz frames: 0.5 seconds gives 30 frames, 0.01 gives 1, and 0 or less
        // gives none.
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    public static void Press(string button)
    {
        Input.pressed.Add(button);
        Engine.Frame(1 / 60f);
    }

    public static bool Click(string buttonName)
    {
        // Find matches only active objects, so a hidden button, or one under a hidden parent,
        // counts as not found.
        Button button = GameObject.Find(buttonName)?.GetComponent<Button>();
        button?.onClick();
        return button != null;
    }

    public static void Build(string sceneName)
    {
        // The old scene's objects are already killed by Engine.Load; only the prefab table needs
        // emptying here.
        prefabs.Clear();
        // One hidden, transparent fade panel is shared by every script that takes a _fadePanel.
        Image fade = Hidden(Make("FadePanel")).AddComponent<Image>();
        fade.color.a = 0;
        SceneManage scenes = Add<SceneManage>(Make("SceneManage"), "_interval", 1f, "_fadePanel", fade, "_fadeMode", 1);
        if (sceneName == "TitleScene")
        {
            TitleExit title = Add<TitleExit>(Make("TitleExit"));
            Exit exit = Add<Exit>(Make("Exit"), "confirmationPanel", Make("ConfirmationPanel"));
            Button("start", () => scenes.SceneChanger("Stage1"));
            Button("exit", exit.confirmation);
            // Parenting the yes button to the confirmation panel makes it findable only while that
            // panel is active.
            Button("yes", exit.EndGame).transform.parent = exit.confirmationPanel.transform;
            Button("quit", title.EndGame);
            return;
        }
        // Any name not starting with "Stage" gets just a title button; any Stage name but Stage1
        // gets the four-muzzle boss below.
        if (!sceneName.StartsWith("Stage"))
        {
            Button("title", () => scenes.SceneChanger("TitleScene"));
            return;
        }
        // The MainCamera tag is what lets Camera.main find it, which aim needs.
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        GameObject player = Body(Make("Player", 0, -3), 1);
        player.AddComponent<SpriteRenderer>();
        player.GetComponent<Rigidbody2D>().drag = 1;
        Add<PlayerController>(player, "_muzzle", Make("Muzzle", 0, 0.7f, parent: player).transform,
            "_whiteBullet", Bullet<PlayerBulletController>("WhiteBullet", "WhitePlayerBullet"),
            "_blackBullet", Bullet<PlayerBulletController>("BlackBullet", "BlackPlayerBullet"),
            "_fadeInterval", 1f, "_fadePanel", fade, "_fadeMode", 1);
        Add<EnemyGenerator>(Make("EnemyGenerator"), "_glayEnemy", Enemy<GlayEnemyController, GlayEnemyBulletController>("GlayEnemy"),
            "_blackEnemy", Enemy<BlackEnemyController, BlackEnemyBulletController>("BlackEnemy"),
            "_whiteEnemy", Enemy<WhiteEnemyController, WhiteEnemyBulletController>("WhiteEnemy"),
            "rangeA", Make("RangeA", -7, 0).transform, "rangeB", Make("RangeB", 7, 4).transform,
            "g_interval", 1.5f, "b_interval", 2f, "w_interval", 5f, "g_limit", 1, "b_limit", 1, "w_limit", 1);
        // The generators are children, so their offsets are local: with the barrier at (0, 3.5)
        // they sit at (-3.5, 3.5) and (3.5, 3.5).
        GameObject barrier = Make("Barrier", 0, 3.5f, "Barrier");
        Add<Barrier>(barrier).gameObject.AddComponent<Collider2D>().size = new Vector2(4, 2);
        Add<barrierGanarater>(Make("BarrierGenerator1", -3.5f, 0, parent: barrier)).gameObject.AddComponent<Collider2D>();
        Add<barrierGanarater>(Make("BarrierGenerator2", 3.5f, 0, parent: barrier)).gameObject.AddComponent<Collider2D>();
        GameObject boss = Make("Boss", 0, 4, "Boss");
        boss.AddComponent<Collider2D>();
        if (sceneName == "Stage1")
        {
            Image title = Button("title", () => scenes.SceneChanger("TitleScene")).GetComponent<Image>();
            Image next = Button("next", () => scenes.SceneChanger("Stage2")).GetComponent<Image>();
            // The buttons are only transparent, not inactive, so click can still find and press
            // them.
            title.color.a = next.color.a = 0;
            Add<Boss>(boss, "_interval", 1f, "_fadePanel", fade, "_titleButton", title, "_nextStageButton", next, "_fadeMode", 1);
        }
        else
        {
            // Each muzzle sits 0.8 from the boss's centre, turned by its angle (see Muzzle).
            Add<ShootBoss>(boss, "_timer", 1f, "_muzzle1", Muzzle(boss, 0), "_muzzle2", Muzzle(boss, 90), "_muzzle3", Muzzle(boss, 180),
                "_muzzle4", Muzzle(boss, 270), "_bullet", Bullet<BossBullet>("BossBullet"),
                "_fadeTime", 1f, "_fadePanel", fade, "_fadeMode", 1, "rotateZ", 45f);
        }
        // Four walls enclose the area: 20 wide at y = ±6 and 13 tall at x = ±9.
        foreach (var (x, y, width, height) in new[] { (0, 6, 20, 1), (0, -6, 20, 1), (-9, 0, 1, 13), (9, 0, 1, 13) })
        {
            Make("GameArea", x, y, "GameArea").AddComponent<Collider2D>().size = new Vector2(width, height);
        }
        GameObject music = Make("Pause");
        music.AddComponent<AudioSource>().isPlaying = true;
        // Declared first so the button lambdas can capture it; they run only on a click, after Add
        // has assigned it.
        Pause pause = null;
        pause = Add<Pause>(music, "_pausePanel", Hidden(Make("PausePanel")), "_resumeButton", Hidden(Button("resume", () => pause.Resume())),
            "_exitButton", Hidden(Button("end", () => pause.EndGame())), "_titleButton", Hidden(Button("menu", () => pause.Title("TitleScene"))));
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var gameObject = new GameObject(name) { tag = tag };
        // The parent is set before the local position, so x and y are relative to the parent; the
        // parent setter keeps the world position, so the order matters.
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector3(x, y);
        return gameObject;
    }

    static GameObject Body(GameObject body, float size)
    {
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Collider2D>().size = new Vector2(size, size);
        return body;
    }

    static GameObject Bullet<T>(string name, string tag = "Untagged") where T : MonoBehaviour, new()
    {
        GameObject bullet = Body(Make(name, tag: tag), 0.2f);
        bullet.AddComponent<T>();
        return Prefab(bullet);
    }

    static GameObject Enemy<TEnemy, TBullet>(string name) where TEnemy : EnemyController, new() where TBullet : EnemyBulletController, new()
    {
        // The tag equals the name, so the status line counts each enemy kind apart.
        GameObject enemy = Body(Make(name, tag: name), 1);
        Add<TEnemy>(enemy, "_enemySpeed", 1f, "_muzzle", Make("Muzzle", 0, 0.7f, parent: enemy).transform, "_bullet", Bullet<TBullet>(name + "Bullet"));
        return Prefab(enemy);
    }

    static GameObject Muzzle(GameObject boss, float angle)
    {
        GameObject muzzle = Make("Muzzle" + angle, parent: boss);
        muzzle.transform.localRotation = Quaternion.Euler(0, 0, angle);
        // The offset (0, 0.8) is turned with the muzzle: at 90 degrees it is (-0.8, 0), at 180 it
        // is (0, -0.8).
        muzzle.transform.localPosition = muzzle.transform.localRotation * new Vector3(0, 0.8f);
        return muzzle;
    }

    static GameObject Button(string name, Action onClick)
    {
        GameObject button = Make(name);
        button.AddComponent<Image>();
        button.AddComponent<Button>().onClick = onClick;
        return button;
    }

    static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Engine.Prefab removes the object and its children from the running scene, so it neither runs
    /// nor counts, and only Instantiate brings copies in.
    /// </summary>
    static GameObject Prefab(GameObject prefab) => prefabs[prefab.name] = Engine.Prefab(prefab);

    // Sets a new component's serialized fields, as a scene file does.
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        // Arguments alternate field name and value; an odd count throws when the last value is
        // read.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Walks up the base types because private fields of a base class are not found through
            // the derived type; a name no type declares runs past object and throws.
            for (Type type = typeof(T); field == null; type = type.BaseType)
            {
                field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            field.SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
