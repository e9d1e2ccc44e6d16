/*
 * Gives every test class a common base that loads the program's scene through Host and drives it
 * frame by frame. The constructor points the save path at a fresh temporary folder and sends
 * Console output into a buffer, and Dispose restores the console and deletes the folder. A test
 * calls Start or StartRun first, then Run for host commands and Until or Play to step frames.
 * Parallel runs are switched off because the console, the save path and the singletons are shared
 * by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program's scene through example/'s host, with a save folder of its own and
/// a fixed random seed, and reads what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test saves into a folder of its own.
    /// </summary>
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        // Log returns what the game writes from here on; tests search it for "Exception".
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(dir, true);
    }

    protected string Log { get { return log.ToString(); } }
    protected static MainManager Main { get { return Singleton<MainManager>.Instance; } }
    protected static SpawnManager Spawn { get { return Singleton<SpawnManager>.Instance; } }
    protected static UIManager Ui { get { return Singleton<UIManager>.Instance; } }
    protected static Knight Knight { get { return Singleton<Knight>.Instance; } }
    protected static bool Dead { get { return Knight.state == Knight.playerState.Dead; } }
    protected static string Show() { return Host.Show(); }

    protected static void Start(int seed = 1, bool tiles = false)
    {
        UnityEngine.Random.InitState(seed);
        Host.Load(tiles);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // The command text is the failure message, so a step that Host refuses names itself.
            Assert.True(Host.Run(command), command);
        }
    }

    // A new player's first run: start, world 0, the tutorial tapped away.
    protected static void StartRun(int seed = 1)
    {
        Start(seed);
        Run("click Start", "click StartWorld0", "click TutorialTap");
    }

    protected static bool Until(Func<bool> done, int frames = 1200)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Host.Frames(1);
        }
        // done is checked once more after the loop, so a condition met on the last frame still
        // counts.
        return done();
    }

    // Plays as a player would: jumps before a wall, a pit or spikes, dashes at an enemy ahead.
    protected static bool Play(Func<bool> done)
    {
        worldSpawner w = Spawn.selectedWorld;
        CharacterController2D body = Knight.GetComponent<CharacterController2D>();
        // Returns true only if done holds before the knight dies within 5000 frames, so Play(() =>
        // false) always ends false, by death or by the limit.
        return Until(() =>
        {
            float x = Knight.transform.position.x + 0.4f, y = Knight.transform.position.y;
            var boxes = w.enviromentPool.instantiatedGos.Concat(w.towerPool.instantiatedGos).Where(g => g.activeSelf)
                .SelectMany(g => g.GetComponentsInChildren<BoxCollider2D>()).Select(c => c.bounds).ToList();
            // floor means an active box whose top lies from just under the feet to half a unit
            // below, 1.2 ahead; wall means a box whose left edge is 0.1 behind to 1.6 ahead and
            // that overlaps the band from the feet to one unit up.
            bool floor = boxes.Any(b => b.min.x < x + 1.2f && b.max.x > x + 1.2f && b.max.y <= y + 0.05f && b.max.y > y - 0.5f);
            bool wall = boxes.Any(b => b.min.x > x - 0.1f && b.min.x < x + 1.6f && b.max.y > y + 0.05f && b.min.y < y + 1);
            bool foe = w.enemyPool.instantiatedGos.Concat(w.secondaryEnemyPool.instantiatedGos).Any(g => g.activeSelf
                && g.GetComponent<Enemy>().hitBox.enabled && Math.Abs(g.transform.position.x - x - 1) < 1.5f && Math.Abs(g.transform.position.y - y) < 2.5f);
            // On the ground it jumps at a wall or a gap; in the air it presses again only at a
            // wall once upward speed is below 1.
            if (body.isGrounded ? wall || !floor : wall && body.velocity.y < 1)
            {
                Input.PressKey(KeyCode.Space);
            }
            if (foe && !Knight.immune)
            {
                Input.PressKey(KeyCode.F);
            }
            return done() || Dead;
        }, 5000) && !Dead;
    }
}
