/*
 * Drives the game through scripted commands and checks what the sign-in, achievement, leaderboard,
 * store, ad and rating code writes to Log and what Show reports on screen. Each test starts the
 * game with Start or StartRun, then moves it on with Run commands or by setting Spawn and Main
 * fields directly before DieWith ends the run. Paid purchases go straight to ProcessPurchase
 * through Paid, while purchases made through the store buttons are expected to be declined.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Purchasing;
using Xunit;

// Game services, store, ads and rating, on the stand-ins of the services.
public class ServiceTests : GameTest
{
    /// <summary>
    /// Log line for an ad being shown; the tests check for it being present and being absent.
    /// </summary>
    const string Ad = "Advertisement: an ad is shown";

    /// <summary>
    /// Counts non-overlapping matches of part in text. Escape makes characters such as '.', '(' or
    /// '&lt;' match literally, so log lines and product ids count as plain text. Example:
    /// Count("a.a.a", "a.") is 2.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    // A paid purchase, as the store would report it: in tests only.
    static void Paid(string id)
    {
        // Builds a non-consumable product for id and hands it to ProcessPurchase as a completed
        // payment, without pressing any buy button.
        Main.IAPManager.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.NonConsumable))));
        // One frame lets the game react to the purchase before pop-ups or saved state are checked.
        Run("frames 1");
    }

    // The run ends on the knight's death, with the score raised to at least that first.
    static void DieWith(float score)
    {
        // Setting the score before death lets a test choose the final score band, such as the ad
        // or rating threshold, without running that far.
        Spawn.score = score;
        Assert.True(Until(() => Dead));
        // Sixty frames give the game over screen time to appear before callers read Show.
        Run("frames 60");
    }

    [Fact]
    public void SignInAtStartAchievementsAndScoresReachTheServiceAndItsButtonsPrintThem()
    {
        Start(9);
        Assert.Contains("PlayGames: signed in", Log);
        // Eight clicks on the logo unlock the secret skin achievement.
        Run(Enumerable.Repeat("click Logo", 8).ToArray());
        Assert.Contains("achievement unlocked: ACHIEVEMENT_ID_SECRET_SKIN", Log);
        Run("click Start", "click StartWorld0", "click TutorialTap");
        // Running past x 55 puts the best score in the 55..200 range and past the score-50
        // achievement.
        Assert.True(Play(() => Knight.transform.position.x > 55));
        Assert.True(Until(() => Dead));
        int best = Main.getHighscoreResult(0);
        Assert.InRange(best, 55, 200);
        Assert.Contains("achievement unlocked: ACHIEVEMENT_ID_SKIN_1", Log);
        Assert.Contains("achievement unlocked: <ACHIEVEMENT_ID_WORLD0_SCORE_50>", Log);
        // The leaderboard must receive exactly the stored best score.
        Assert.Contains("new best score on LEADERBOARD_DISTANCE_ID: " + best, Log);
        Run("frames 10", "click Home", "click Achievements", "click Scores", "click Start", "click ScoresWorld0");
        Assert.Contains("achievements completed: ACHIEVEMENT_ID_SECRET_SKIN, ACHIEVEMENT_ID_SKIN_1, <ACHIEVEMENT_ID_WORLD0_SCORE_50>", Log);
        // Two lines are expected, one from the Scores button on the home screen and one from
        // ScoresWorld0 after Start.
        Assert.Equal(2, Count(Log, "leaderboard LEADERBOARD_DISTANCE_ID, your best: " + best));
    }

    [Fact]
    public void WithTheSaveDeletedTheNextStartRestoresTheSkinsOfCompletedAchievements()
    {
        StartRun(2);
        // The total is set just below a round figure, so the few meters of this run push it over
        // and unlock skin 2's achievement.
        Main.totalMetersRun = 4999;
        DieWith(0);
        Assert.Contains("achievement unlocked: ACHIEVEMENT_ID_SKIN_2", Log);
        // Deleting the save wipes local progress, so after the restart skin 2 can only come back
        // through the completed achievements.
        File.Delete(Path.Combine(dir, "scoreInfo.dat"));

        Start(3);
        // Zero meters proves the save was really gone, and skins 0 and 2 prove the skin was
        // restored anyway.
        Assert.Equal(0, Main.totalMetersRun);
        Assert.Equal(new[] { 0, 2 }, Main.unlockedSkins.OrderBy(s => s));
        Run("click Skins");
        Assert.Contains("SkinTitle2: VIKING", Show());
    }

    [Fact]
    public void TheStoreKnowsEachProductAndAnswersUnpaidSoNothingUnlocksAndRestoreIsNotSupported()
    {
        StartRun(2);
        DieWith(0);
        // Each BuySkin press follows a drag that scrolls the list to another paid skin. NoAds is
        // pressed once from game over and once from skin select, which gives the two failure lines
        // below.
        Run("click GameOverNoAds", "click Retry", "drag -1210", "frames 60", "click BuySkin", "drag -210", "frames 60", "click BuySkin",
            "drag -410", "frames 60", "click BuySkin", "click SkinSelectBack", "click NoAds");
        // Restore is called directly because no button is pressed for it here.
        Main.IAPManager.RestorePurchases();

        Assert.Equal(2, Count(Log, "OnPurchaseFailed: FAIL. Product: '" + Purchaser.kProductDisableAds + "', PurchaseFailureReason: PaymentDeclined"));
        // Every skin with a non-empty buyID must have been offered and declined, so the drags
        // above have to reach all of them.
        foreach (Skin skin in Main.skinCollection.Where(s => s.buyID != ""))
        {
            Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + skin.buyID + "', PurchaseFailureReason: PaymentDeclined", Log);
        }
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Log);
        // After every decline, only the default skin 0 is owned and ads stay on.
        Assert.Equal(new[] { 0 }, Main.unlockedSkins);
        Assert.True(Main.adsEnabled);
        Assert.Contains("[NoAds]", Show());
    }

    [Fact]
    public void APaidSkinUnlocksWithThePopUpAndIsSaved()
    {
        Start();
        Paid(Main.skinCollection[7].buyID);
        Assert.Contains("UnlockPopupText: You unlocked a new skin: DEATH!", Show());
        // A second Start reloads from the save, so skin 7 still being unlocked proves it was
        // written.
        Start();
        Assert.Contains(7, Main.unlockedSkins);
    }

    [Fact]
    public void PaidDisableAdsHidesBothAdButtonsShowsNoMoreAdsAndIsSaved()
    {
        StartRun(2);
        Paid(Purchaser.kProductDisableAds);
        Assert.Contains("InfoText: Purchase successful, disabling ads. Thank you for your support!", Show());
        // This death moves the round from 5 to 6, where an ad or the Christmas pop-up would
        // otherwise come, so their absence shows that ads are off.
        Spawn.round = 5;
        DieWith(100);
        Assert.Equal(6, Spawn.round);
        Assert.Contains("GAME OVER", Show());
        // Matching "NoAds]" without the opening bracket covers both [GameOverNoAds] and [NoAds].
        Assert.DoesNotContain("NoAds]", Show());
        Assert.DoesNotContain("ChristmasAdText", Show());
        Assert.DoesNotContain(Ad, Log);

        Start();
        Assert.False(Main.adsEnabled);
        Assert.DoesNotContain("NoAds]", Show());
    }

    [Fact]
    public void EverySixthRoundOverSeventyPointsShowsAnAdOrTheChristmasPopUp()
    {
        StartRun(2);
        // Going from round 4 to 5 shows no ad; the next death reaches round 6, which must show
        // one.
        Spawn.round = 4;
        DieWith(100);
        Assert.Equal(5, Spawn.round);
        Assert.DoesNotContain(Ad, Log);
        Assert.DoesNotContain("ChristmasAdText", Show());
        Run("click Retry", "click UseSkin");
        DieWith(100);
        Assert.Equal(6, Spawn.round);
        // The test accepts either outcome.
        Assert.True(Log.Contains(Ad) || Show().Contains("ChristmasAdText: Merry Christmas!"));
    }

    [Fact]
    public void ANewHighScoreOverOneHundredFiftyLogsTheRatingEvent()
    {
        StartRun(2);
        Spawn.enemykillCount = 10;
        DieWith(200);
        Assert.Contains("NEW HIGHSCORE!", Show());
        // The check lets the best end up to 20 above the score that was set.
        Assert.InRange(Main.getHighscoreResult(0), 200, 220);
        // Exactly one rating event, from the new high score above 150.
        Assert.Equal(1, Count(Log, "UniRate: event"));
        Run("click Retry", "click UseSkin");
        Spawn.enemykillCount = 10;
        // 160 is above 150 but below the best of at least 200, so there is no new high score and
        // no second rating event.
        DieWith(160);
        Assert.DoesNotContain("NEW HIGHSCORE!", Show());
        Assert.Equal(1, Count(Log, "UniRate: event"));
    }
}
