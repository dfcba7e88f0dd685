// The game, run in the example's own scenes. The engine's state is global: one class, so one test at a time.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor resets the global time scale,
    /// axes, mouse and quit flag. Pointing SceneManager.build at Build lets a LoadScene call from
    /// game code produce the named scene.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1;
        Input.axes.Clear();
        Input.mousePosition = default;
        Application.hasQuit = false;
        SceneManager.build = Build;
    }

    static GameObject Load(string sceneName, bool enemies = true)
    {
        Engine.Load(sceneName);
        // Destroying EnemyGenerator before the first Engine.Frame keeps spawned enemies out of
        // tests that place their own targets.
        if (!enemies)
        {
            Object.Destroy(GameObject.Find("EnemyGenerator"));
        }
        Engine.Frame(0);
        return GameObject.Find("Player");
    }

    static GameObject Place(string prefab, float x, float y, float angle = 0) => Object.Instantiate(prefabs[prefab], new Vector3(x, y), Quaternion.Euler(0, 0, angle));
    /// <summary>
    /// Hit drops a bullet prefab on the target's centre, so the two boxes start out overlapping.
    /// </summary>
    static GameObject Hit(GameObject target, string bullet) => Place(bullet, target.transform.position.x, target.transform.position.y);
    /// <summary>
    /// Alive checks membership in Engine.objects rather than activeSelf, so it tells a destroyed
    /// object from one that is only deactivated.
    /// </summary>
    static bool Alive(GameObject gameObject) => Engine.objects.Contains(gameObject);
    static int Count(string tag) => Engine.objects.Count(o => o.tag == tag);
    static float Alpha(string name) => GameObject.Find(name).GetComponent<Image>().color.a;

    [Fact]
    public void MoveAndAim()
    {
        GameObject player = Load("Stage1");
        Input.axes["Horizontal"] = 1;
        // Converting a world point through the stub camera (60 pixels a unit) lets the test aim
        // the mouse at a world position.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(8, -3));
        Wait(0.5f);
        Assert.InRange(player.transform.position.x, 0.3f, 1f);
        Assert.Equal(1, player.transform.up.x, 3);
    }

    [Fact]
    public void AutoFire()
    {
        Load("Stage1");
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, 3));
        Wait(0.25f);
        Assert.InRange(GameObject.FindGameObjectWithTag("WhitePlayerBullet").transform.position.y, -2.3f, -2.1f);
        Wait(0.2f);
        // Exactly two bullets after 0.45 s, and only one at 0.25 s, bound the firing interval from
        // both sides.
        Assert.Equal(2, Count("WhitePlayerBullet"));
    }

    [Fact]
    public void ColourSwitch()
    {
        GameObject player = Load("Stage1", enemies: false);
        // The cumulative times are 2.9, 3.1, 6.0 and 6.2 s. Only the presses at 3.1 and 6.2 come
        // more than about 3 s after the start or the last switch, so only they flip the sprite
        // colour and the tag.
        foreach (var (wait, colour) in new[] { (2.9f, Color.white), (0.2f, Color.black), (2.9f, Color.black), (0.2f, Color.white) })
        {
            Wait(wait);
            Press("Fire2");
            Assert.Equal(colour, player.GetComponent<SpriteRenderer>().color);
            Assert.Equal(colour == Color.white ? "WhitePlayer" : "BlackPlayer", player.tag);
        }
    }

    [Fact]
    public void DamageAndDeath()
    {
        GameObject player = Load("Stage2");
        // The grey and boss bullets must be consumed while the player stays active, and the
        // BlackEnemyBullet must stay alive.
        GameObject[] hits = { Hit(player, "GlayEnemyBullet"), Hit(player, "BossBullet") };
        GameObject otherColour = Hit(player, "BlackEnemyBullet");
        Wait(0.1f);
        Assert.True(player.activeSelf && Alive(otherColour));
        Assert.DoesNotContain(hits, Alive);
        Hit(player, "WhiteEnemy");
        Wait(0.1f);
        Assert.False(player.activeSelf);
        // An alpha of 0.05 to 0.2 at 0.1 s, then GameOverScene by 1.1 s, fits a fade of about one
        // second after the player is deactivated.
        Assert.InRange(Alpha("FadePanel"), 0.05f, 0.2f);
        Wait(1);
        Assert.Equal("GameOverScene", SceneManager.activeScene);
    }

    [Fact]
    public void ABlackPlayerIsHitByBlackNotWhite()
    {
        GameObject player = Load("Stage1", enemies: false);
        // Three seconds reaches the switch delay seen in ColourSwitch, so this Fire2 turns the
        // player black.
        Wait(3);
        Press("Fire2");
        GameObject black = Hit(player, "BlackEnemyBullet"), white = Hit(player, "WhiteEnemyBullet");
        Wait(0.05f);
        Assert.False(Alive(black));
        Assert.True(Alive(white));
    }

    [Fact]
    public void PlayerBullets()
    {
        Load("Stage1", enemies: false);
        // A turn of -90 degrees maps up (0, 1) to (1, 0), so the bullet flies along +x. Reaching
        // -3 from -6 in one second is 3 units a second, so at 3.1 s it would be near x 3.3, short
        // of the wall at 8.5.
        GameObject bullet = Place("WhiteBullet", -6, 0, -90), atWall = Place("BlackBullet", 8.5f, 0);
        Wait(1);
        Assert.Equal(-3, bullet.transform.position.x, 1);
        Assert.False(Alive(atWall));
        Wait(2.1f);
        Assert.False(Alive(bullet));
    }

    [Fact]
    public void PlayerBulletsHitGreyEnemiesAndTheirOwnColourOnly()
    {
        Load("Stage1", enemies: false);
        GameObject[] targets = { Place("GlayEnemy", -6, 0), Place("WhiteEnemyBullet", -3, 0), Place("BlackEnemy", 0, 0), Place("WhiteEnemy", 3, 0), Place("BlackEnemyBullet", 6, 0) };
        // Zip is lazy, and ToList forces it so Hit actually runs. In this first round only the
        // grey enemy and the WhiteEnemyBullet meet a bullet that removes them.
        targets.Zip(new[] { "BlackBullet", "WhiteBullet", "WhiteBullet", "BlackBullet", "WhiteBullet" }, Hit).ToList();
        Wait(0.05f);
        Assert.Equal(new[] { false, false, true, true, true }, targets.Select(Alive));
        // The three survivors are now each hit by their own colour.
        targets.Skip(2).Zip(new[] { "BlackBullet", "WhiteBullet", "BlackBullet" }, Hit).ToList();
        Wait(0.05f);
        Assert.DoesNotContain(targets, Alive);
    }

    [Fact]
    public void Enemies()
    {
        GameObject player = Load("Stage1", enemies: false);
        GameObject enemy = Place("GlayEnemy", -7, 3);
        Wait(1.1f);
        Assert.Same(GameObject.Find("Barrier").transform, enemy.transform.parent);
        Assert.InRange((player.transform.position - enemy.transform.position).magnitude, 8, 8.3f);
        // Two unit vectors differing by under 0.05 means the enemy's up axis points at the player
        // to within about 3 degrees.
        Assert.InRange(((player.transform.position - enemy.transform.position).normalized - enemy.transform.up).magnitude, 0, 0.05f);
        Assert.Equal(1, Count("GlayEnemyBullet"));
    }

    [Fact]
    public void EnemyAndBossBullets()
    {
        Load("Stage2");
        string[] kinds = { "GlayEnemyBullet", "BlackEnemyBullet", "WhiteEnemyBullet", "BossBullet" };
        GameObject[] bullets = kinds.Select((kind, i) => Place(kind, -7, i - 1, -90)).ToArray();
        GameObject[] atWall = kinds.Select((kind, i) => Place(kind, 8.5f, i - 1)).ToArray();
        Wait(1);
        // The first three kinds keep their tags, but BossBullet is expected to be Untagged.
        Assert.Equal(kinds.SkipLast(1).Append("Untagged"), bullets.Select(b => b.tag));
        // Going from x -7 to -4 in one second is 3 units a second for every kind.
        Assert.All(bullets, b => Assert.Equal(-4, b.transform.position.x, 1));
        Assert.DoesNotContain(atWall, Alive);
        Wait(2.1f);
        Assert.DoesNotContain(bullets, Alive);
    }

    [Fact]
    public void Spawning()
    {
        Load("Stage1").transform.position = new Vector3(0, -100);
        Wait(1.52f);
        Vector3 spawned = GameObject.FindGameObjectWithTag("GlayEnemy").transform.position;
        Assert.True(spawned.x is > -7 and < 7 && spawned.y is > -0.1f and < 4);
        // By 6.52 s there must be exactly one enemy of each tag and no generator left.
        Wait(5);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "GlayEnemy", "BlackEnemy", "WhiteEnemy" }.Select(Count));
        Assert.Null(GameObject.Find("EnemyGenerator"));
    }

    [Fact]
    public void BarrierFallsAfterItsEnemiesAndGeneratorsOfFiveHitsEach()
    {
        Load("Stage1", enemies: false);
        GameObject enemy = Place("GlayEnemy", -6, 0);
        GameObject touching = Place("BlackBullet", 1.5f, 3);
        foreach (string generator in new[] { "BarrierGenerator1", "BarrierGenerator2" })
        {
            // The increment step runs Wait(0.05f) after each hit, so each bullet is handled before
            // the next one is placed.
            for (int hit = 0; hit < 5; hit++, Wait(0.05f))
            {
                Hit(GameObject.Find(generator), "WhiteBullet");
            }
            Assert.Null(GameObject.Find(generator));
            // Both parts must be false: the bullet placed against the barrier is gone, while the
            // barrier stands as long as a generator or the enemy remains.
            Assert.False(Alive(touching) || GameObject.Find("Barrier") == null);
        }
        Hit(enemy, "WhiteBullet");
        Wait(0.05f);
        Assert.Null(GameObject.Find("Barrier"));
    }

    [Fact]
    public void StageBoss()
    {
        GameObject player = Load("Stage1", enemies: false);
        Place("WhiteBullet", 0, 4);
        Wait(1.1f);
        Assert.Null(GameObject.FindGameObjectWithTag("Boss"));
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { "FadePanel", "title", "next" }.Select(Alpha));
        Assert.Null(player.GetComponent<PlayerController>());
    }

    [Fact]
    public void ShootingBoss()
    {
        Load("Stage2");
        GameObject boss = GameObject.Find("Boss");
        Wait(1.05f);
        Assert.Equal(4, Engine.objects.Count(o => o.name == "BossBullet(Clone)"));
        // Rotating up by 45 x 1.05 = 47.25 degrees means the boss turns 45 degrees a second from
        // facing up.
        Assert.InRange((Quaternion.Euler(0, 0, 45 * 1.05f) * Vector3.up - boss.transform.up).magnitude, 0, 0.01f);
        Place("WhiteBullet", 0, 4);
        Wait(0.5f);
        Assert.False(Alive(boss));
        // An alpha of 0.4 to 0.6 at 0.5 s, then ClearScene by 1.1 s, fits a fade of about one
        // second.
        Assert.InRange(Alpha("FadePanel"), 0.4f, 0.6f);
        Wait(0.6f);
        Assert.Equal("ClearScene", SceneManager.activeScene);
    }

    [Fact]
    public void PauseMenu()
    {
        Load("Stage1");
        string[] shown = { "PausePanel", "resume", "end", "menu" };
        AudioSource music = GameObject.Find("Pause").GetComponent<AudioSource>();
        Press("Escape");
        Assert.True(Time.timeScale == 0 && !music.isPlaying && shown.All(name => GameObject.Find(name) != null));
        Click("resume");
        Assert.True(Time.timeScale == 1 && music.isPlaying && shown.All(name => GameObject.Find(name) == null));
        Press("Escape");
        Click("end");
        Click("menu");
        // The time scale is back to 1 before any frame runs, but the quit flag and TitleScene are
        // only checked after one, because LoadScene takes effect at the end of a frame.
        Assert.Equal(1, Time.timeScale);
        Wait(0.05f);
        Assert.True(Application.hasQuit && SceneManager.activeScene == "TitleScene");
    }

    [Fact]
    public void TimeFiringAndFadesStandStillWhilePaused()
    {
        Load("Stage1", enemies: false);
        Click("next");
        Wait(0.5f);
        Press("Escape");
        // The tuple checks Time.time, the FadePanel alpha and the bullet count together, so none
        // of them may change across a second of Wait while paused.
        var before = (Time.time, Alpha("FadePanel"), Count("WhitePlayerBullet"));
        Wait(1);
        Assert.Equal(before, (Time.time, Alpha("FadePanel"), Count("WhitePlayerBullet")));
    }

    [Fact]
    public void SceneChange()
    {
        Load("TitleScene");
        Click("start");
        Wait(0.5f);
        // Half the fade at 0.5 s and Stage1 by 1.1 s fit a one-second fade before loading.
        Assert.InRange(Alpha("FadePanel"), 0.4f, 0.6f);
        Wait(0.6f);
        Assert.Equal("Stage1", SceneManager.activeScene);
    }

    [Fact]
    public void ExitConfirmation()
    {
        Load("TitleScene");
        // The confirmation panel must not exist until exit is clicked.
        Assert.Null(GameObject.Find("ConfirmationPanel"));
        Click("exit");
        Assert.NotNull(GameObject.Find("ConfirmationPanel"));
        Click("yes");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void Title()
    {
        // A time scale of 0 left over from a pause must be reset to 1 by loading TitleScene.
        Time.timeScale = 0;
        Load("TitleScene");
        Assert.Equal(1, Time.timeScale);
        Click("quit");
        Assert.True(Application.hasQuit);
    }
}
