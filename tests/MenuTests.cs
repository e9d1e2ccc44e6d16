/*
 * Checks the menus and windows around a run by sending Host commands and reading the screen text
 * from Host.Show, where labels appear as "Name: text", buttons as "[Name]" with " (disabled)" when
 * off, and toggles as "<Name on>" or "<Name off>". Most tests set saved statistics or highscores
 * directly on MainManager before acting, so a threshold is crossed with little play. Skin tests
 * let a run end first, since the skin select and the unlock popup come up after the knight dies.
 * ScoreKey is passed to setHighscoreResult to record a world's highscore, which decides which
 * worlds the start screen offers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menus and windows around a run, and what is drawn.
public class MenuTests : GameTest
{
    // The key that MainManager.setHighscoreResult accepts (SpawnManager.gameOver passes it).
    const string ScoreKey = "jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok2";

    /// <summary>
    /// Single throws unless exactly one child sits under skinGO, so this also checks that equipping
    /// replaced the old skin object.
    /// </summary>
    static string SkinOnKnight { get { return Knight.skinGO.Cast<Transform>().Single().name; } }

    [Fact]
    public void TheSkinSelectSnapsToASkinAndShowsItsPanelAndOnlyAnUnlockedSkinStarts()
    {
        StartRun();
        // Skin 2, VIKING, needs 5000 meters in all (2500 shows as 50.0% in the skin window), so
        // this run's game over unlocks it.
        Main.totalMetersRun = 5000;
        Assert.True(Until(() => Dead));
        // The list snaps to slots 200 apart: -450 rests at -400, the VIKING slot, and a further
        // -180 gives -580, which snaps to -600, SHADOW.
        Run("frames 10", "drag -450", "frames 60");
        Assert.Equal(-400, Ui.skinSelect.scrollChars.scrollContent.anchoredPosition.x, 0);
        Assert.Contains("UseTitle: VIKING", Show());
        Assert.Contains("UseInfo: A knight in viking armour.", Show());

        Run("drag -180", "frames 60");
        Assert.Contains("UnlockTitle: SHADOW", Show());
        Assert.Contains("UnlockInfo: A knight in shadow armour. Kill 100 archers.", Show());
        Assert.Contains("UnlockValue: " + Main.totalArchersKilled + "/100", Show());
        Assert.Contains("UnlockProgress: ", Show());
        // A locked skin shows its progress and offers no UseSkin; calling StartGame directly still
        // leaves the knight dead.
        Assert.DoesNotContain("[UseSkin]", Show());
        Ui.skinSelect.StartGame();
        Run("frames 1");
        Assert.True(Dead);

        Run("drag -600", "frames 60");
        Assert.Contains("BuyTitle: FIRE KNIGHT", Show());
        Assert.Contains("BuyInfo: A knight in fire knight armour.", Show());
        Assert.Contains("BuyCost: BUY", Show());

        // Dragging 800 returns to VIKING; UseSkin both equips skin 2 and starts a new run.
        Run("drag 800", "frames 60", "click UseSkin");
        Assert.Equal(Knight.playerState.Alive, Knight.state);
        Assert.Equal(2, Main.equippedSkin);
        Assert.Equal("VIKING", SkinOnKnight);
    }

    // The game over that unlocks a skin leaves the scroll's last item on the first skin.
    [Fact]
    public void AGameOverThatUnlocksASkinStillOffersUseOnTheSkinSelect()
    {
        StartRun();
        // One meter short, so the unlock has to come from the distance this run itself adds.
        Main.totalMetersRun = 4999;
        Assert.True(Until(() => Dead));
        Run("frames 10");
        Assert.Contains("You unlocked a new skin: VIKING!", Show());
        Run("click UseSkin");
        Assert.Equal(Knight.playerState.Alive, Knight.state);
    }

    // Retry (or Home) leaves the dead knight's world in play while the spawner starts over at 0.
    [Fact]
    public void WaitingOnTheSkinSelectAfterALongRunRunsNoPoolDry()
    {
        StartRun(9);
        // A condition that never holds makes Play run until death or its frame limit; the next
        // line checks the run got past x 40, so the pools have been through many spawns.
        Assert.False(Play(() => false));
        Assert.True(Knight.transform.position.x > 40);
        Run("frames 10", "click Retry", "frames 120");
        // Exception is searched for in Log, where the game's console output goes during the 120
        // frames spent waiting.
        Assert.DoesNotContain("Exception", Log);
        Run("click UseSkin");
        Assert.Equal(Knight.playerState.Alive, Knight.state);
    }

    [Fact]
    public void TheSkinWindowShowsNamesOrProgressAndEquipsAnUnlockedSkinAlone()
    {
        Start();
        Main.totalMetersRun = 2500;
        // unlockSkin grants SHADOW at once, with no run or game over.
        Main.unlockSkin(3);
        Run("click Skins");
        string screen = Show();
        Assert.Contains("SkinTitle3: SHADOW", screen);
        Assert.Contains("SkinTitle2: LOCKED", screen);
        // 2500 of the 5000 meters skin 2 needs reads as 50.0%, and its Equip button is disabled
        // while locked.
        Assert.Contains("SkinProgressValue2: 50.0%", screen);
        Assert.Contains("[Equip2] (disabled)", screen);
        Assert.Contains("Equipped0: EQUIPPED", screen);

        Run("click Equip3");
        Assert.Contains("Equipped3: EQUIPPED", Show());
        // Exactly one row shows its EQUIPPED marker, so equipping skin 3 cleared skin 0's.
        Assert.Single(Ui.skinWindow.skinUiObjects, o => o.equipped.gameObject.activeSelf);
        Assert.Equal(3, Main.equippedSkin);
        Assert.Equal("SHADOW", SkinOnKnight);
        Run("click SkinWindowExit");
        Assert.DoesNotContain("[SkinWindowExit]", Show());
    }

    [Fact]
    public void TheOptionsMuteSoundsAndMusicShowTheStatisticsAndAreSavedOnClosing()
    {
        Start();
        Main.totalDeaths = 3;
        Main.totalArchersKilled = 9;
        Main.totalMetersRun = 1234;
        Main.totalJumps = 12;
        Main.totalDashes = 7;
        Main.totalScore = 640;
        Run("click Options");
        Assert.Contains("Rounds: 3", Show());
        Assert.Contains("Archers: 9", Show());
        Assert.Contains("Distance: 1234", Show());
        Assert.Contains("Jumps: 12", Show());
        Assert.Contains("Dashes: 7", Show());
        Assert.Contains("TotalScore: 640", Show());
        Assert.Contains("<SoundToggle on>", Show());

        Run("toggle SoundToggle off");
        // The sound toggle mutes every effect source and the knight animator's AudioSource but
        // leaves the music playing.
        Assert.All(Main.soundEffects, a => Assert.True(a.mute));
        Assert.True(Knight.spriteAnimator.GetComponent<AudioSource>().mute);
        Assert.All(Main.music, a => Assert.False(a.mute));
        Run("toggle MusicToggle off");
        Assert.All(Main.music, a => Assert.True(a.mute));
        Run("toggle SoundToggle on");
        Assert.All(Main.soundEffects, a => Assert.False(a.mute));
        Run("click OptionsExit");
        Assert.DoesNotContain("[OptionsExit]", Show());

        // Loading again reads the same save folder, which survives until Dispose, so the mutes and
        // statistics shown come from what closing the options saved.
        Start();
        Assert.All(Main.music, a => Assert.True(a.mute));
        Run("click Options");
        Assert.Contains("<SoundToggle on>", Show());
        Assert.Contains("<MusicToggle off>", Show());
        Assert.Contains("Jumps: 12", Show());
    }

    [Fact]
    public void TheSoundButtonSetsTheListenerVolumeAndItsIcon()
    {
        Start();
        // One button of the pair is shown at a time: clicking it sets AudioListener.volume and
        // swaps in the other.
        Run("click SoundOn");
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("[SoundOff]", Show());
        Assert.DoesNotContain("[SoundOn]", Show());
        Run("click SoundOff");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("[SoundOn]", Show());
        Assert.DoesNotContain("[SoundOff]", Show());
    }

    [Fact]
    public void WorldsUnlockAt250PointsTimesTheirIndexInTheWorldBefore()
    {
        Start();
        // World 1 needs 250 in world 0, so 249 leaves it locked with progress 249 / 250; world 2
        // needs 500 in world 1.
        Main.setHighscoreResult(0, 249, ScoreKey);
        Run("click Start");
        Assert.Contains("ToUnlock1: 249 / 250", Show());
        Assert.DoesNotContain("[StartWorld1]", Show());
        Assert.DoesNotContain("[StartWorld2]", Show());
        Assert.Contains("WorldHighscore0: 249", Show());

        Main.setHighscoreResult(0, 250, ScoreKey);
        Main.setHighscoreResult(1, 499, ScoreKey);
        // Going back and in again rebuilds the world screen from the new highscores.
        Run("click WorldBack", "click Start");
        Assert.Contains("[StartWorld1]", Show());
        Assert.Contains("WorldHighscore1: 499", Show());
        Assert.Contains("ToUnlock2: 499 / 500", Show());
        Assert.DoesNotContain("[StartWorld2]", Show());

        Main.setHighscoreResult(1, 500, ScoreKey);
        Main.setHighscoreResult(2, 77, ScoreKey);
        Run("click WorldBack", "click Start");
        Assert.Contains("[StartWorld2]", Show());
        Assert.Contains("WorldHighscore2: 77", Show());
        Assert.DoesNotContain("LOCKED", Show());
    }

    [Fact]
    public void StartingAnotherWorldShowsTheLoadingScreenAndRunsInThatWorld()
    {
        Start();
        Main.setHighscoreResult(0, 250, ScoreKey);
        worldSpawner world0 = Spawn.selectedWorld;
        Run("click Start", "click StartWorld1");
        // The loading text is still there 20 frames after the click and gone by 30.
        Assert.Contains("LoadingText: LOADING...", Show());
        Run("frames 20");
        Assert.Contains("LOADING...", Show());
        Run("frames 10");
        Assert.DoesNotContain("LOADING...", Show());

        // The first world object is gone once world 1 has loaded, not kept alongside it.
        Assert.True(world0 == null);
        Assert.Equal(1, Spawn.selectedWorldID);
        Assert.Equal(Spawn.worlds[1].towerSpawnDistance, Spawn.selectedWorld.towerSpawnDistance);
        // The background hangs under the camera, which is Main.audio's transform.
        Assert.Equal(Main.audio.transform, Spawn.selectedWorld.cameraBG.transform.parent);
        Run("click TutorialTap", "frames 10");
        Assert.Equal(Knight.playerState.Alive, Knight.state);
        // The new world begins with ground at x 0 and its first tower at x 10.
        Assert.Contains(Spawn.selectedWorld.enviromentPool.instantiatedGos, g => g.activeSelf && g.transform.position.x == 0);
        Assert.Contains(Spawn.selectedWorld.towerPool.instantiatedGos, g => g.activeSelf && g.transform.position.x == 10);
        Assert.True(Spawn.musicInGame.isPlaying);
    }

    [Fact]
    public void TheLogoUnlocksTheSecretSkinWithAPopupWhoseExitWaitsOneSecond()
    {
        Start();
        // Seven clicks on the logo unlock nothing; the eighth unlocks skin 1.
        for (int i = 0; i < 7; i++)
        {
            Run("click Logo");
        }
        Assert.DoesNotContain(1, Main.unlockedSkins);
        Run("click Logo");
        Assert.Contains(1, Main.unlockedSkins);
        Assert.Contains("UnlockPopupText: You unlocked a new skin: IMGUR!", Show());
        Assert.Contains("[UnlockPopupExit] (disabled)", Show());
        // Exit is still disabled after 55 frames and clickable after 65, about one second.
        Run("frames 55");
        Assert.Contains("[UnlockPopupExit] (disabled)", Show());
        Run("frames 10", "click UnlockPopupExit");
        Assert.DoesNotContain("IMGUR!", Show());
    }

    [Fact]
    public void TheCameraFollowsTheKnightAndTheBackgroundWrapsAround()
    {
        StartRun(9);
        Transform cam = Main.audio.transform, bg = Spawn.selectedWorld.cameraBG.transform;
        float before = 0, lowest = 0;
        bool wrapped = false;
        Assert.True(Play(() =>
        {
            // behind is the background's offset from the camera; it falls as the camera moves on,
            // and a rise of more than 15 between frames means the background jumped forward.
            float behind = bg.position.x - cam.position.x;
            wrapped |= behind - before > 15;
            lowest = System.Math.Min(lowest, behind);
            before = behind;
            // The camera stays between 0 and 3 units ahead of the knight throughout.
            Assert.InRange(cam.position.x - Knight.transform.position.x, 0, 3);
            return wrapped;
        }));
        // Before wrapping, the offset sinks to about -20, the spacing of the background's three
        // children.
        Assert.InRange(lowest, -20.1f, -19);
        Assert.Equal(2, cam.position.y, 2);
        Assert.Equal(new[] { -20f, 0, 20 }, bg.Cast<Transform>().Select(t => (float)System.Math.Round(t.position.x - bg.position.x)).OrderBy(x => x));
        Assert.All(bg.Cast<Transform>().Append(bg), t => Assert.Equal(cam.position.z, t.position.z));
    }

    [Fact]
    public void PixelationFpsTextFadeFitToObjectAndIfIosDoTheirPart()
    {
        Start();
        Assert.Equal(1024, Main.audio.GetComponent<Pixelation>().renderTexture.width);
        Text hint = Ui.startScreen.GetComponentsInChildren<Text>().Single(t => t.name == "Hint");
        float low = 1, high = 0;
        // Over 150 frames the hint's alpha must pass through both ends of its fade.
        for (int i = 0; i < 150; i++)
        {
            Run("frames 1");
            low = System.Math.Min(low, hint.color.a);
            high = System.Math.Max(high, hint.color.a);
        }
        Assert.True(low < 0.01f && high > 0.99f);
        Assert.Contains("GUI: 16.7 ms (60 fps)", Show());

        Ui.displayInfo("Play Store is not initialized.");
        Run("frames 1");
        // FitToObject sizes the info box to the text's preferredWidth, with a fixed height of 60.
        Assert.Equal(new Vector2(Ui.uiInfo.text.preferredWidth, 60), ((RectTransform)Ui.uiInfo.GetComponentsInChildren<FitToObject>().Single().transform).sizeDelta);
        Run("click Options");
        // The options screen offers no Restore button here.
        Assert.DoesNotContain("[Restore]", Show());
    }
}
