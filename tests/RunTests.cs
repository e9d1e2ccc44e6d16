/*
 * Checks the knight's moves and fights in runs started through the shared base. A test picks a
 * seed whose course is known, places enemies where it wants them with Place, then feeds keys, taps
 * and frame counts through Run and reads the knight, its CharacterController2D and the spawner's
 * score and kill count. The positions and frame numbers asserted follow from the course each seed
 * produces, so a change to spawning or movement shifts them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The run's moves and fights, through the start command and the scene of example/.
public class RunTests : GameTest
{
    static CharacterController2D Body { get { return Knight.GetComponent<CharacterController2D>(); } }

    static T Place<T>(float x, float y) where T : Enemy
    {
        worldSpawner w = Spawn.selectedWorld;
        // Plain Enemy is taken from secondaryEnemyPool and any subclass, such as
        // EnemyShootingArrow, from enemyPool; the copy is placed at the given point.
        return (typeof(T) == typeof(Enemy) ? w.secondaryEnemyPool : w.enemyPool).spawnRandomGo(new Vector2(x, y)).GetComponent<T>();
    }

    // Seed 2 runs on flat ground into the first tower (x 9.5 to 10.5, 2 high): a jump at frame 90 and a
    // dash 14 frames later carry the knight over it and through what stands on it.
    static void JumpAndDashOverTheFirstTower(string dash)
    {
        Run("frames 90", "key Space", "frames 14", dash);
    }

    [Fact]
    public void JumpsFromTheGroundOnceInTheAirAndOffAWallAndCountsThem()
    {
        StartRun(6);
        // axis 1 holds right, running the knight into a wall, where it slides: over 30 frames it
        // sinks by at most 0.2.
        Run("axis 1");
        Assert.True(Until(() => Body.isWalled));
        float y = Knight.transform.position.y;
        Run("frames 30");
        Assert.InRange(Knight.transform.position.y, y - 0.2f, y);
        Run("key Space");
        // A wall jump goes up and back; landing afterwards shows it was not counted in
        // amountJumps.
        Assert.True(Body.velocity.y > 10 && Body.velocity.x < 0);
        Assert.True(Until(() => Body.isGrounded) && Knight.transform.position.x > 3.5f && !Dead);
        Assert.Equal(0, Knight.amountJumps);

        Run("key Space", "frames 10");
        Assert.True(Body.velocity.y > 0 && Knight.amountJumps == 1);
        // A tap on the left jumps too: it is the one air jump, above 14 upward and counted as the
        // second.
        Run("frames 10", "tap left");
        Assert.True(Body.velocity.y > 14 && Knight.amountJumps == 2);
        Run("frames 10", "key Space");
        // A further press in the air neither lifts nor counts.
        Assert.True(Body.velocity.y < 14 && Knight.amountJumps == 2);
    }

    /// <summary>
    /// Its Awake records its object; added to the kill's points popup template, last ends up as the
    /// popup a kill produces.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public static GameObject last;
        void Awake() { last = gameObject; }
    }

    [Fact]
    public void DashingThroughEnemiesKillsThemScoresAndBuildsACombo()
    {
        StartRun(2);
        EnemyShootingArrow first = Place<EnemyShootingArrow>(10, 2);
        Place<EnemyShootingArrow>(22.48f, 2);
        first.pointsGainSprite.AddComponent<Probe>();
        JumpAndDashOverTheFirstTower("tap right");
        // A right tap dashes: the knight is immune and moves faster than 90.
        Assert.True(Knight.immune && Body.velocity.x > 90);
        Run("frames 1");
        Assert.Equal(1, Spawn.enemykillCount);
        // Score is distance plus 20 for each kill, so one kill gives x + 20.
        Assert.Equal(Knight.transform.position.x + 20, Spawn.score, 3);
        Assert.True(Knight.audioKill.isPlaying && Knight.flash.values.ContainsKey("Flash"));
        Assert.True(Probe.last.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.DoesNotContain("ComboText", Show());
        Run("frames 10");
        Assert.True(first.gameObject.activeSelf && first.state == EnemyShootingArrow.ShootState.Waiting);

        // A left tap jumps, then LeftControl dashes again.
        Run("frames 15", "tap left", "frames 6", "key LeftControl");
        Assert.True(Until(() => Spawn.enemykillCount == 2, 5));
        Assert.False(first.gameObject.activeSelf);
        Run("frames 1");
        Assert.Contains("ComboText: X2", Show());
        Assert.True(Play(() => Ui.comboMeter.scoreText.text != ""));
        Assert.Contains("ComboScore: +2!", Show());
        // Two kills give 40 and the cashed combo adds 2, so x + 42.
        Assert.Equal(Knight.transform.position.x + 42, Spawn.score, 3);
        Assert.Equal(2, Knight.amountDashes);
        // By now the points popup has been destroyed.
        Assert.True(Probe.last == null);
    }

    [Fact]
    public void ArchersAimAndShootArrowsThatFallAndVanishShieldersSwingAndWhatIsLeftBehindGoes()
    {
        StartRun(2);
        EnemyShootingArrow archer = Place<EnemyShootingArrow>(11.2f, 0), behind = Place<EnemyShootingArrow>(-5.95f, 0);
        Enemy shielder = Place<Enemy>(8.5f, 0);
        // The archer is Ready at first and starts aiming once the knight is between x 1.2 and 2.
        Assert.Equal(EnemyShootingArrow.ShootState.Ready, archer.state);
        Assert.True(Until(() => archer.state == EnemyShootingArrow.ShootState.Aiming));
        Assert.InRange(Knight.transform.position.x, 1.2f, 2);
        Assert.True(Until(() => Knight.transform.position.x > 7.2f));
        Assert.True(shielder.GetComponent<Animator>().values.ContainsKey("Attack"));
        Run("key F");

        Rigidbody2D arrow = null;
        Assert.True(Until(() => (arrow = archer.currentArrow.GetComponent<Rigidbody2D>()) != null));
        // DeltaAngle gives the bow's angle in -180 to 180; it must aim downward between 20 and 55
        // degrees.
        Assert.InRange(Mathf.DeltaAngle(0, archer.bow.transform.eulerAngles.z), -55, -20);
        Vector2 v = arrow.velocity;
        Run("frames 1");
        // The arrow flies left and up, and one frame later its vertical speed has dropped by
        // 9.81/60.
        Assert.True(v.x < 0 && v.y > 0 && Math.Abs(arrow.velocity.y - v.y + 9.81f / 60) < 0.01f);
        // The arrow's left side points along its velocity.
        Assert.True(Vector3.Dot(arrow.transform.rotation * Vector3.left, ((Vector3)arrow.velocity).normalized) > 0.999f);
        Assert.True(Until(() => !arrow.gameObject.activeSelf, 10));
        // It is gone within 10 frames, between x 10 and 11.
        Assert.InRange(arrow.transform.position.x, 10, 11);

        // The archer placed behind the knight, at -5.95, is removed together with its arrow.
        Assert.True(Until(() => !behind.gameObject.activeSelf));
        Assert.False(behind.currentArrow.gameObject.activeInHierarchy);
        Assert.True(archer.gameObject.activeSelf);
    }

    // With every enemy of both pools in play, the towers that the spawner puts up next get new copies.
    [Fact]
    public void WithEveryPooledEnemyInPlayTheSpawnerAddsCopies()
    {
        StartRun(2);
        worldSpawner w = Spawn.selectedWorld;
        int archers = w.enemyPool.instantiatedGos.Count, shielders = w.secondaryEnemyPool.instantiatedGos.Count;
        // Parks copies at x 200 until neither pool has an inactive one left.
        while (w.enemyPool.instantiatedGos.Any(g => !g.activeSelf) || w.secondaryEnemyPool.instantiatedGos.Any(g => !g.activeSelf))
        {
            Place<EnemyShootingArrow>(200, 0);
            Place<Enemy>(200, 0);
        }
        // Plays until both pools have grown past their starting counts.
        Assert.True(Play(() => w.enemyPool.instantiatedGos.Count > archers && w.secondaryEnemyPool.instantiatedGos.Count > shielders));
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void AnArrowAnEnemyOrAKillZoneEndsTheRun()
    {
        StartRun(2);
        EnemyShootingArrow archer = Place<EnemyShootingArrow>(10, 2);
        // Two jumps put the knight into the arrow of the archer on the tower.
        Run("frames 50", "key Space", "frames 8", "key Space");
        Assert.True(Until(() => Dead, 60));
        Assert.False(archer.currentArrow.transform.GetChild(0).gameObject.activeSelf);
        GameOver();

        StartRun(2);
        // Touching a plain enemy at x 6 kills the knight between x 5.2 and 5.5.
        Place<Enemy>(6, 0);
        Assert.True(Until(() => Dead));
        Assert.InRange(Knight.transform.position.x, 5.2f, 5.5f);
        GameOver();

        StartRun(3);
        // Seed 3's course kills the knight near x 1.6 with no enemy placed.
        Assert.True(Until(() => Dead));
        Assert.InRange(Knight.transform.position.x, 1.5f, 1.8f);
        GameOver();
    }

    static void GameOver()
    {
        // The game over text is up 10 frames after death.
        Run("frames 10");
        Assert.Contains("GAME OVER", Show());
    }

    [Fact]
    public void AGameOverUnlocksTheSkinsWhoseStatisticsReachTheirThresholdsAndSavesThem()
    {
        StartRun(2);
        Main.totalMetersRun = 4991;
        Main.totalArchersKilled = 100;
        // Each statistic sits just short of a skin's threshold, so the run's own game over has to
        // push them over.
        Main.totalScore = 99991;
        Main.totalDashes = 14999;
        Main.setHighscoreResult(1, 1501, "jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok2");
        Assert.DoesNotContain("UnlockPopup", Show());
        Run("key F");
        Assert.True(Until(() => Dead));
        Assert.Empty(new[] { 2, 3, 4, 5, 8 }.Except(Main.unlockedSkins));
        Run("frames 10");
        // Several skins unlock, but the popup names ORC GRUNT.
        Assert.Contains("UnlockPopupText: You unlocked a new skin: ORC GRUNT!", Show());

        // Loading again reads the save, which now holds the unlocked skins and 5000 meters.
        Start(2);
        Assert.Equal(new[] { 0, 2, 3, 4, 5, 8 }, Main.unlockedSkins.OrderBy(s => s));
        Assert.Equal(5000, Main.totalMetersRun);
    }

    [Fact]
    public void WhileDashingTheKnightIsImmuneForAThirdOfASecond()
    {
        StartRun(3);
        // A dash at frame 14 carries the knight past seed 3's kill point near x 1.6.
        Run("frames 14", "key F");
        int dash = Time.frameCount;
        Assert.True(Until(() => Knight.transform.position.x > 3.5f) && !Dead);
        Assert.True(Until(() => !Knight.immune));
        // Immunity ends 20 to 22 frames after the dash, a third of a second at 60 frames a second.
        Assert.InRange(Time.frameCount - dash, 20, 22);

        StartRun(2);
        EnemyShootingArrow archer = Place<EnemyShootingArrow>(6, 0);
        Assert.True(Until(() => Knight.transform.position.x > 4.6f));
        // Dashing into the archer at x 6 kills it and also deactivates its arrow.
        Run("key RightControl", "frames 3");
        Assert.False(Dead);
        Assert.False(archer.currentArrow.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, Spawn.enemykillCount);
    }

    [Fact]
    public void KillsInARowRaiseTheComboUpToItsCapAndAGameOverCashesItIn()
    {
        StartRun(2);
        for (int i = 0; i < 8; i++)
        {
            // Eight archers stand on the tower path from x 11 to 18.
            Place<EnemyShootingArrow>(11 + i, 2);
        }
        JumpAndDashOverTheFirstTower("key F");
        Assert.True(Until(() => Spawn.enemykillCount == 8, 20));
        Run("frames 1");
        // Eight kills in a row leave the combo at 1.15^6, about 2.313.
        Assert.Equal(Math.Pow(1.15, 6), Knight.combo, 3);
        Assert.Contains("ComboText: X8", Show());
        Assert.True(Until(() => Dead));
        // Eight kills give 160 and the combo, cashed in at game over, adds 105.
        Assert.Equal(Knight.transform.position.x + 160 + 105, Spawn.score, 3);
        Run("frames 10");
        Assert.Contains("ComboScore: +105!", Show());
    }
}
