/*
 * Covers the main flow through the same scripted commands. The first launch creates the save file.
 * The first run goes through the tutorial and later runs through skin select. Pooled ground,
 * towers and enemies follow the running knight, and deaths lead to game over with the progress
 * saved. Host.Run returns true while the program keeps going and false once a command ends it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Launch, starting a run, the run, death and game over with saving, and ending the program.
public class StartTests : GameTest
{
    [Fact]
    public void LaunchWithoutASaveCreatesItAndShowsTheStartScreenWithItsMusic()
    {
        Start();
        Assert.True(File.Exists(Path.Combine(dir, "scoreInfo.dat")));
        Assert.Contains("[Start]", Show());
        Assert.True(Spawn.musicMenu.isPlaying);
        Assert.False(Spawn.musicInGame.isPlaying);
    }

    [Fact]
    public void TheFirstRunShowsTheTutorialAndLaterRunsTheSkinSelect()
    {
        Start();
        Run("click Start", "click StartWorld0");
        Assert.Contains("[TutorialTap]", Show());
        // The knight stays in the Tutorial state until TutorialTap is clicked.
        Assert.Equal(Knight.playerState.Tutorial, Knight.state);
        Run("click TutorialTap");
        Assert.Equal(Knight.playerState.Alive, Knight.state);
        Assert.True(Until(() => Dead));
        // Ten frames let game over appear before Retry is clicked.
        Run("frames 10", "click Retry");
        Assert.Contains("[UseSkin]", Show());
        // On later runs the knight stays Dead while skin select is shown, until UseSkin.
        Assert.Equal(Knight.playerState.Dead, Knight.state);
        Run("click UseSkin");
        Assert.Equal(Knight.playerState.Alive, Knight.state);
        Assert.DoesNotContain("[UseSkin]", Show());
    }

    [Fact]
    public void TheWorldIsSpawnedAheadOfTheRunningKnightAndDeactivatedBehindHim()
    {
        StartRun(9);
        worldSpawner w = Spawn.selectedWorld;
        // Single requires exactly one active ground piece at x 0 and one tower at x 10, the pieces
        // laid out when the run starts.
        GameObject firstGround = w.enviromentPool.instantiatedGos.Single(g => g.activeSelf && g.transform.position.x == 0);
        GameObject firstTower = w.towerPool.instantiatedGos.Single(g => g.activeSelf && g.transform.position.x == 10);
        var enemies = w.enemyPool.instantiatedGos.Concat(w.secondaryEnemyPool.instantiatedGos);
        // Passing x 45 with an enemy active means the first pieces are behind the knight and
        // enemies have spawned.
        Assert.True(Play(() => Knight.transform.position.x > 45 && enemies.Any(g => g.activeSelf)));

        float x = Knight.transform.position.x;
        // The first pieces must be inactive or moved, because the pools reuse objects at new
        // positions.
        Assert.False(firstGround.activeSelf && firstGround.transform.position.x == 0);
        Assert.False(firstTower.activeSelf && firstTower.transform.position.x == 10);
        // Active ground and towers stay from 20.1 behind to 40 ahead of the knight. Example: at x
        // 50 they lie between 29.9 and 90.
        Assert.All(w.enviromentPool.instantiatedGos.Concat(w.towerPool.instantiatedGos).Where(g => g.activeSelf), g => Assert.InRange(g.transform.position.x, x - 20.1f, x + 40));
        Assert.Contains(w.enviromentPool.instantiatedGos, g => g.activeSelf && g.transform.position.x > x + 10);
        Assert.Contains(w.towerPool.instantiatedGos, g => g.activeSelf && g.transform.position.x > x + 5);
        var spawnPoints = w.towerPool.instantiatedGos.Where(g => g.activeSelf).SelectMany(g => g.GetComponentsInChildren<Transform>())
            .Where(t => t.CompareTag("SpawnPos") || t.CompareTag("ShieldSpawnPos")).Select(t => t.position).ToList();
        // Each active enemy must stand within 0.01 of a SpawnPos or ShieldSpawnPos child of an
        // active tower.
        Assert.All(enemies.Where(g => g.activeSelf), e => Assert.Contains(spawnPoints, p => Vector3.Distance(p, e.transform.position) < 0.01f));
        Assert.Contains("ScoreValue: " + (int)Spawn.score, Show());
        // The score is at least the distance minus 1 and at most the distance plus 20 per kill
        // plus 200. Example: at x 50 with 2 kills the range is 49..290.
        Assert.InRange(Spawn.score, x - 1, x + 20 * Spawn.enemykillCount + 200);
        Assert.True(Spawn.musicInGame.isPlaying);
        Assert.False(Spawn.musicMenu.isPlaying);
    }

    [Fact]
    public void WallAndFallDeathsEndTheRunAndTheGameOverIsSavedForTheNextStart()
    {
        StartRun(2);
        // World 1 is added before the death, so the game over save must carry it into the next
        // Start.
        Main.unlockedWorlds.Add(1);
        Assert.True(Until(() => Dead));
        // The knight stops against a wall near x 9, which gives the final score 9.
        Assert.InRange(Knight.transform.position.x, 9, 9.2f);
        Run("frames 10");
        Assert.Contains("FinalScore: 9", Show());
        Assert.Contains("NEW HIGHSCORE!", Show());
        Run("click Home");
        Assert.Contains("[Start]", Show());

        Start(3);
        Assert.Contains(1, Main.unlockedWorlds);
        Run("click Options");
        // Rounds: 1 shows the round count was saved as well.
        Assert.Contains("Rounds: 1", Show());
        Run("click OptionsExit", "click Start");
        Assert.Contains("WorldHighscore0: 9", Show());
        Run("click StartWorld0", "click TutorialTap");
        Assert.True(Until(() => Dead));
        // This run ends in a fall instead, so y drops below -20.
        Assert.True(Knight.transform.position.y < -20);
        Run("frames 10");
        Assert.Contains("GAME OVER", Show());
        Assert.DoesNotContain("NEW HIGHSCORE!", Show());
        // The lower score leaves the best of 9 in place.
        Assert.Equal(9, Main.getHighscoreResult(0));
    }

    [Fact]
    public void ExitAndQuitEndTheProgramAndMistakesAreAnswered()
    {
        Start();
        // An unknown command prints Help and keeps the program running, so the result is true.
        Assert.True(Host.Run("fly away"));
        Assert.Contains(Host.Help, Log);
        // A button that is not on screen gets a message, and the result is still true.
        Assert.True(Host.Run("click Retry"));
        Assert.Contains("There is no Retry on the screen.", Log);
        // Exit ends the program, so Start is called again before quit is tested.
        Assert.False(Host.Run("click Exit"));
        Start();
        Assert.False(Host.Run("quit"));
    }
}
