/*
 * Central singleton that switches the game's top-level panels by activating and deactivating their
 * GameObjects. It forwards score and combo values to their widgets and opens info, unlock and
 * seasonal popups. It also shows Play Games leaderboards and achievements. The game-over, start
 * and world-select paths each leave a fixed set of panels visible.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class UIManager : Singleton<UIManager> 
{
    public UIGameOver gameOverScreen;
    public UIScore score;
    public UIStartScreen startScreen;
    public GameObject tutorialScreen;
    public UiSkinWindow skinWindow;
    public UiComboMeter comboMeter;
    public CharSelectScr skinSelect;
    public UiLoadingScreen loadingScreen;
    public UiWorldselectScreen worldSelect;

    public UiInfo uiInfo;
    public UiInfo unlockInfo;
    public UiInfo christmasAd;

    public Knight knight;

    /// <summary>
    /// Counts presses toward the secret skin; returnToStart and displayLeaderboard reset it to
    /// zero.
    /// </summary>
    private int btnSecret = 0;

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void displayCorrectUnlock(int id)
    {
        
        // Ids 0–9 each show their own unlock message; any other id shows none but still refreshes
        // the carousel below.
        switch (id)
        {
            case 0:
                displayUnlock("You unlocked a new skin: STANDARD!");
                break;
            case 1:
                displayUnlock("You unlocked a new skin: IMGUR!");
                break;
            case 2:
                displayUnlock("You unlocked a new skin: VIKING!");
                break;
            case 3:
                displayUnlock("You unlocked a new skin: SHADOW!");
                break;
            case 4:
                displayUnlock("You unlocked a new skin: DARK KNIGHT!");
                break;
            case 5:
                displayUnlock("You unlocked a new skin: PIRATE!");
                break;
            case 6:
                displayUnlock("You unlocked a new skin: FIRE KNIGHT!");
                break;
            case 7:
                displayUnlock("You unlocked a new skin: DEATH!");
                break;
            case 8:
                displayUnlock("You unlocked a new skin: ORC GRUNT!");
                break;
            case 9:
                displayUnlock("You unlocked a new skin: ICE KNIGHT!");
                break;
        }
        // The remembered selection goes back to the first carousel item, and every item rechecks
        // its availability so the newly unlocked skin shows at once.
        skinSelect.prevSelCharSkin = skinSelect.scrollChars.characters[0];
        foreach (UICharSelectItem item in skinSelect.scrollChars.characters)
        {
            item.setAvailable();
        }
        
    }

    public void displayInfo(string text)
    {
        uiInfo.gameObject.SetActive(true);
        uiInfo.setText(text);
    }

    public void displayChristmasAd()
    {
        christmasAd.gameObject.SetActive(true);
    }

    public void displayUnlock(string text)
    {
        unlockInfo.gameObject.SetActive(true);
        unlockInfo.setText(text);
    }

    public void SecretSkinActivation(int id)
    {
        // The first seven calls only count; the eighth and each later call, until the next reset,
        // unlock the skin.
        if (btnSecret >= 7)
        {
            Singleton<MainManager>.Instance.unlockSecretskin(id);
        } else { btnSecret++; }
    }

    public void setScore(int score)
    {
        this.score.setScore(score);
    }

    /// <summary>
    /// Shows the game-over and skin-select panels and hides the score, start and world-select
    /// panels; the combo meter is left as it is.
    /// </summary>
    public void gameOver(int finalScore, bool highScoreorNot)
    {
        gameOverScreen.gameObject.SetActive(true);
        gameOverScreen.activate(finalScore);
        gameOverScreen.highscoreOrNot(highScoreorNot);
        skinSelect.gameObject.SetActive(true);
        score.gameObject.SetActive(false);
        startScreen.gameObject.SetActive(false);
        worldSelect.gameObject.SetActive(false);
    }
    /// <summary>
    /// Restores the in-game HUD (score and combo meter) and hides the menus.
    /// </summary>
    public void gameOverFalse()
    {
        score.gameObject.SetActive(true);
        comboMeter.gameObject.SetActive(true);
        gameOverScreen.gameObject.SetActive(false);
        startScreen.gameObject.SetActive(false);
        worldSelect.gameObject.SetActive(false);
    }

    public void returnToStart()
    {
        btnSecret = 0;
        startScreen.gameObject.SetActive(true);
        gameOverScreen.gameObject.SetActive(false);
        score.gameObject.SetActive(false);
        comboMeter.gameObject.SetActive(false);
        skinSelect.gameObject.SetActive(false);
        worldSelect.gameObject.SetActive(false);
        // The in-game music is stopped before the menu music starts, so the two tracks don't
        // overlap.
        Singleton<SpawnManager>.Instance.musicInGame.Stop();
        Singleton<SpawnManager>.Instance.musicMenu.Play();

    }
    
    public void displayLeaderboard(int leaderboardID)
    {
        btnSecret = 0;
        // 1 and 2 pick the mid and hard boards, and any other value, including 0, picks the
        // default board; UiWorldObject passes its world index here.
        if (leaderboardID == 1)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_MID_DISTANCE_ID");
        }
        else if(leaderboardID == 2)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_HARD_DISTANCE_ID");
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DISTANCE_ID");
        }
    }

    public void displayAchievements()
    {
        Social.ShowAchievementsUI();
    }
    public void setTut(bool tut)
    {
        tutorialScreen.SetActive(tut);
    }
    public void setSkinSelect()
    {
        skinSelect.gameObject.SetActive(true);
    }
    
    public void ToggleAudo(bool audio)
    {
        startScreen.toggleAudio(audio);
    }

    public void activateWindow(UiWindow window)
    {
        window.gameObject.SetActive(true);
    }

    public void displayComboUi(float combo, float comboTimer, int comboCount)
    {
        // The combo value is passed on reduced by one; the timer and count go through unchanged.
        comboMeter.setCombo(combo-1,comboTimer,comboCount);
    }

    public void loadingScr()
    {
        loadingScreen.gameObject.SetActive(true);
    }

    public void setWorldSelect()
    {
        startScreen.gameObject.SetActive(false);
        worldSelect.gameObject.SetActive(true);
    }
}
