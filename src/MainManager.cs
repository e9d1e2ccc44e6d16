/*
 * Central singleton that keeps player progress, settings and lifetime stats, saves them to a
 * binary file in persistentDataPath and reloads them on Awake. loadData reads the file and pushes
 * the values into the knight, SpawnManager, the audio sources and this manager's own lists; if no
 * file exists, it first writes defaults through saveStateInit. addStats adds per-run stats to the
 * totals, unlocks skins once thresholds are crossed and reports achievements through
 * OnlineManager. unlockSkin, unlockSecretskin and disableAds save at once, while restoreSkin only
 * changes memory. saveState and setHighscoreResult act only when their string argument matches a
 * fixed value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Linq;
using System;

/// <summary>
/// Snapshot written and read by BinaryFormatter; the initializers give a fresh save skin 0, world 0
/// and three zero highscores.
/// </summary>
[System.Serializable]
class ScoreData
{
    public int score = 0;
    public bool soundOption = true;
    public bool musicOption = true;
    public bool hasPlayed = false;
    public bool imgurSkinUnlocked = false;
    public bool adsEnabled = true;
    public int equippedSkin = 0;
    public List<int> skins = new List<int> { 0 };
    public List<int> worlds = new List<int> { 0 };
    /// <summary>
    /// Index 0 holds the main game's highscore and later indices hold the other worlds'.
    /// </summary>
    public List<int> worldHS = new List<int> { 0, 0, 0 };


    public int totalArchersKilled = 0;
    public int totalRounds = 0;
    public int totalMetersRun = 0;
    public int totalDashes = 0;
    public int totalJumps = 0;
    public int totalDeaths = 0;
    public int totalScore = 0;

}
public class MainManager : Singleton<MainManager>
{
    public AudioListener audio;
    /// <summary>
    /// When false, setAudio() mutes every sound effect source and the knight's animator audio.
    /// </summary>
    public bool audioSettingBool;
    public bool musicSettingBool;
    public bool graphicsSettingBool;
    public Knight knight;
    public UIManager ui;
    public Purchaser IAPManager;
    /// <summary>
    /// Holds variable data for all skins
    /// </summary>
    public List<Skin> skinCollection;
    /// <summary>
    /// Skins and worlds that have been unlocked
    /// </summary>
    public List<int> unlockedSkins = new List<int>();
    public List<int> unlockedWorlds = new List<int>();
    /// <summary>
    /// List with the highscores, first element i always the main game, other entries depend on number of worlds
    /// </summary>
    private List<int> worldHighscores = new List<int> { 0, 0, 0 };
    public int equippedSkin;

    public int totalArchersKilled;
    public int totalRounds;
    public int totalMetersRun;
    public int totalDashes;
    public int totalJumps;
    public int totalDeaths;
    public int totalScore;

    public bool adsEnabled;

    public List<AudioSource> soundEffects;
    public List<AudioSource> music;

    /// <summary>
    /// Ids at or past Count return 0 instead of throwing; with three entries, id 3 gives 0.
    /// </summary>
    public int getHighscoreResult(int id)
    {
        if (id < worldHighscores.Count())
        {
            return worldHighscores[id]; //id 0 is always main game
        }
        else
        {
            return 0; //something went wrong
        }
    }

    /// <summary>
    /// Writes only when the string matches the fixed value and otherwise ignores the call silently;
    /// the new score reaches disk only on the next saveState.
    /// </summary>
    public void setHighscoreResult(int id, int score, String protString)
    {
        if (protString == "jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok2")
        {
            worldHighscores[id] = score; //id 0 is always main game
        }
    }

    private void Awake()
    {
        // Turning vSync off lets targetFrameRate take effect, since Unity ignores it while
        // vSyncCount is nonzero.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        // loadData uses knight, ui-free paths and SpawnManager.Instance, so knight and
        // SpawnManager must be usable when this Awake runs.
        loadData();

        // Skin 0 is always owned after loading, whatever the save held.
        if (!unlockedSkins.Contains(0))
        {
            unlockedSkins.Add(0);
        }
    }

    /// <summary>
    /// Adds this run's counts to the running totals, then checks each unlock threshold against the
    /// new totals; if totalArchersKilled goes from 98 to 101, skin 3 unlocks, which saves and shows
    /// the unlock UI.
    /// </summary>
    public void addStats(int archers, int rounds, int run, int dashes, int jumps, int deaths, int score)
    {
        totalArchersKilled = totalArchersKilled + archers;
        totalRounds = totalRounds + rounds;
        totalMetersRun = totalMetersRun + run;
        totalDashes = totalDashes + dashes;
        totalJumps = totalJumps + jumps;
        totalDeaths = totalDeaths + deaths;
        totalScore = totalScore + score;

        if (totalArchersKilled >= 100 && !unlockedSkins.Contains(3))
        {
            unlockSkin(3);
        }
        // More than 99999 means a lifetime score of at least 100000.
        if (totalScore > 99999 && !unlockedSkins.Contains(4))
        {
            unlockSkin(4);
        }
        if (totalDashes >= 15000 && !unlockedSkins.Contains(5))
        {
            unlockSkin(5);
            Debug.Log("UNLOCKED PIRATE");
        }
        if (totalMetersRun >= 5000 && !unlockedSkins.Contains(2))
        {
            unlockSkin(2);
            Debug.Log("UNLOCKED VIKING");
        }
        // No Contains check here, but unlockSkin ignores owned ids, so skin 8 is still added and
        // saved only once.
        if (worldHighscores[1] > 1500)
        {
            unlockSkin(8);
            Debug.Log("UNLOCKED ORC");
        }

        // Every owned skin from 1 to 9 is reported on each call, not just new ones; skin 0 and
        // other ids are skipped.
        foreach (int s in unlockedSkins)
        {
            switch (s)
            {
                case 1:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_1");
                    break;
                case 2:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_2");
                    break;
                case 3:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_3");
                    break;
                case 4:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_4");
                    break;
                case 5:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_5");
                    break;
                case 6:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_6");
                    break;
                case 7:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_7");
                    break;
                case 8:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_8");
                    break;
                case 9:
                    Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SKIN_9");
                    break;
                default:
                    break;
            }
        }
        // The world thresholds mean at least 250 in the main game and at least 500 in world 1.
        if (worldHighscores[0] > 249)
        {
            Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_WORLD_SCORE_1");
        }
        if (worldHighscores[1] > 499)
        {
            Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_WORLD_SCORE_2");
        }

    }

    /// <summary>
    /// Returns the stat that addStats compares for each skin: meters for 2, archers for 3, total
    /// score for 4, dashes for 5 and the world-1 highscore for 8. Skin 0 returns 1, while skins 1,
    /// 6, 7, 9 and unknown ids return 0.
    /// </summary>
    public int getSkinProgress(int id)
    {
        int p = 0;
        switch (id)
        {
            case 0:
                p = 1;
                break;
            case 1:
                p = 0;
                break;
            case 2:
                p = totalMetersRun;
                break;
            case 3:
                p = totalArchersKilled;
                break;
            case 4:
                p = totalScore;
                break;
            case 5:
                p = totalDashes;
                break;
            case 6:
                p = 0;
                break;
            case 7:
                p = 0;
                break;
            case 8:
                p = worldHighscores[1];
                break;
            case 9:
                p = 0;
                break;
        }
        return p;
    }

    /// <summary>
    /// The achievement is reported on every call, even for an owned skin; the add, save and unlock
    /// display happen only the first time.
    /// </summary>
    public void unlockSecretskin(int id)
    {
        Singleton<OnlineManager>.Instance.SubmitAchievementProgress("ACHIEVEMENT_ID_SECRET_SKIN");
        if (!unlockedSkins.Contains(id))
        {
            unlockedSkins.Add(id);
            saveState("jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok");
            ui.displayCorrectUnlock(id);
        }
    }

    /// <summary>
    /// Owned ids are ignored, so a skin is saved and announced once.
    /// </summary>
    public void unlockSkin(int id)
    {
        if (!unlockedSkins.Contains(id))
        {
            unlockedSkins.Add(id);
            saveState("jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok");
            ui.displayCorrectUnlock(id);
        }
    }

    /// <summary>
    /// Adds the skin without saving or showing UI; it reaches disk with the next saveState.
    /// </summary>
    public void restoreSkin(int id)
    {
        if (!unlockedSkins.Contains(id))
        {
            unlockedSkins.Add(id);
        }
    }

    /// <summary>
    /// Saves before touching the UI, so the flag persists even if a screen reference is missing.
    /// </summary>
    public void disableAds()
    {
        Debug.Log("Should disable ads");
        adsEnabled = false;
        saveState("jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok");
        ui.gameOverScreen.disableAdsBtn();
        ui.startScreen.disableAdsBtn();
    }

    /// <summary>
    /// Slows time to a tenth for p real seconds; realtimeSinceStartup is used because scaled time
    /// runs ten times slower. With p=2 that is 2 real seconds, about 0.2 seconds of game time, and
    /// timeScale ends at 1 whatever it was before.
    /// </summary>
    public IEnumerator Pause(int p)
    {
        Debug.Log("TIME STOP");
        Time.timeScale = 0.1f;
        float pauseEndTime = Time.realtimeSinceStartup + p;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            // Yielding 0 waits one frame before checking the clock again.
            yield return 0;
        }
        Time.timeScale = 1;
    }

    public void exit()
    {
        Application.Quit();
    }

    public void setAudio()
    {
        foreach (AudioSource audioS in soundEffects)
        {
            audioS.mute = !audioSettingBool;
        }
        knight.spriteAnimator.GetComponent<AudioSource>().mute = !audioSettingBool;
    }

    /// <summary>
    /// Mutes each music source when musicSettingBool is false.
    /// </summary>
    public void setMusic()
    {
        foreach (AudioSource musicS in music)
        {
            musicS.mute = !musicSettingBool;
        }
    }

    /// <summary>
    /// AudioListener.volume is the global master volume, so turning it to 0 also silences music;
    /// this overload doesn't touch the per-source mute flags that setAudio() sets.
    /// </summary>
    public void setAudio(bool audioSetting)
    {
        if (audioSetting)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
        audioSettingBool = audioSetting;
        ui.ToggleAudo(audioSettingBool);

    }

    /// <summary>
    /// Builds a ScoreData from current memory, with the high score and hasPlayed taken from
    /// SpawnManager, and serializes it over any existing save; a wrong check string only logs and
    /// writes nothing.
    /// </summary>
    public void saveState(string check)
    {
        if (check == "jido7901212eupy8dwjnioXOJIODAWUHBIdawjopwdaok")
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/scoreInfo.dat");

            ScoreData data = new ScoreData();
            data.score = SpawnManager.Instance.HighScore;
            data.hasPlayed = SpawnManager.Instance.hasPlayed;
            // The lists are assigned, not copied, before serialization.
            data.skins = unlockedSkins;
            data.worlds = unlockedWorlds;
            data.worldHS = worldHighscores;
            data.soundOption = audioSettingBool;
            data.musicOption = musicSettingBool;
            data.equippedSkin = equippedSkin;
            data.totalArchersKilled = totalArchersKilled;
            data.totalRounds = totalRounds;
            data.totalMetersRun = totalMetersRun;
            data.totalDashes = totalDashes;
            data.totalJumps = totalJumps;
            data.totalDeaths = totalDeaths;
            data.totalScore = totalScore;
            data.adsEnabled = adsEnabled;


            formatter.Serialize(file, data);
            file.Close();
            Debug.Log("SAVED GAME STATE");
        }
        else
        {
            Debug.Log("FALSE CHECK");
        }

    }

    /// <summary>
    /// Writes a default save without changing the fields in memory; loadData then reads it back to
    /// apply those defaults.
    /// </summary>
    public void saveStateInit()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/scoreInfo.dat");

        ScoreData data = new ScoreData(); //Setting all to default values
        data.score = 0;
        data.hasPlayed = false;
        data.skins = new List<int>();
        data.skins.Add(0);
        data.worlds = new List<int>();
        data.worlds.Add(0);
        data.worldHS = new List<int> { 0, 0, 0 };
        data.soundOption = true;
        data.musicOption = true;
        data.equippedSkin = 0;
        data.totalArchersKilled = 0;
        data.totalRounds = 0;
        data.totalMetersRun = 0;
        data.totalDashes = 0;
        data.totalJumps = 0;
        data.totalDeaths = 0;
        data.totalScore = 0;
        data.adsEnabled = true;

        formatter.Serialize(file, data);
        file.Close();

    }

    /// <summary>
    /// Reads the save and applies it: high score to SpawnManager, skin to the knight, mute flags
    /// through setAudio() and setMusic(), then totals, skins, worlds, highscores and the ads flag.
    /// </summary>
    public void loadData()
    {
        if (File.Exists(Application.persistentDataPath + "/scoreInfo.dat"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/scoreInfo.dat", FileMode.Open);
            Debug.Log(Application.persistentDataPath);
            ScoreData data = (ScoreData)formatter.Deserialize(file);

            file.Close();

            Singleton<SpawnManager>.Instance.HighScore = data.score;
            knight.equipSkin(data.equippedSkin);
            equippedSkin = 0; //reset
            equippedSkin = data.equippedSkin;
            audioSettingBool = data.soundOption;
            musicSettingBool = data.musicOption;
            // This calls the parameterless overload, so AudioListener.volume stays as it is here.
            setAudio();
            setMusic();
            totalArchersKilled = data.totalArchersKilled;
            totalRounds = data.totalRounds;
            totalMetersRun = data.totalMetersRun;
            totalDashes = data.totalDashes;
            totalJumps = data.totalJumps;
            totalDeaths = data.totalDeaths;
            totalScore = data.totalScore;

            // Starts from {0}, and a non-empty saved list replaces it; an empty saved list leaves
            // {0}.
            unlockedSkins = new List<int>() { 0 };
            if (data.skins.Count > 0)
            {
                unlockedSkins = new List<int>();
                unlockedSkins.AddRange(data.skins);
                Debug.Log(data.skins.Count());

            }
            // A null saved list gives an empty list, with no world 0, unlike the ScoreData
            // default.
            unlockedWorlds = new List<int>();
            if (data.worlds != null)
            {
                unlockedWorlds.AddRange(data.worlds);
            }
            worldHighscores = new List<int> { 0, 0, 0 };
            if (data.worldHS != null)
            {
                // Lists of fewer than three entries are dropped; a saved {120, 0} becomes {0, 0,
                // 0}.
                if (data.worldHS.Count > 2)
                {
                    worldHighscores = new List<int>();
                    worldHighscores.AddRange(data.worldHS);
                }
                else
                {
                    worldHighscores = new List<int> { 0, 0, 0 };
                }

            }
            else
            {
                worldHighscores = new List<int> { 0, 0, 0 };
            }
            // Raises the main-game entry to the saved high score when it is lower; a score of 300
            // with {0, 0, 0} gives {300, 0, 0}.
            if (worldHighscores.ElementAt(0) < data.score) //special case if the new version just introduced worldHighscores
            {
                Debug.Log("SETTING WORLD SCORE TO OLD HS");
                worldHighscores[0] = data.score;
            }
            adsEnabled = data.adsEnabled;
            // The saved flag grants skin 1; the log line needs skinCollection to hold at least two
            // entries, or ElementAt throws.
            if (data.imgurSkinUnlocked)
            {
                Debug.Log(skinCollection.ElementAt(1));
                if (!unlockedSkins.Contains(1))
                {
                    unlockedSkins.Add(1);
                }
            }
            Debug.Log(data.score + "  is saved data, you now have  " + Singleton<SpawnManager>.Instance.HighScore);
        }
        else
        {
            // Writes defaults and loads again; the second call finds the file that was just
            // created.
            saveStateInit();
            loadData();
        }
    }

    /// <summary>
    /// The callback runs when the platform returns achievements and acts only on completed ones.
    /// Skins 1 to 8 are restored in memory without saving or UI, while skin 9 goes through
    /// unlockSkin, which saves and shows the unlock.
    /// </summary>
    public void loadSkinsFromAchievements()
    {
        UnityEngine.Social.Active.LoadAchievements(achievements =>
        {
            if (achievements.Length > 0)
            {
                foreach (UnityEngine.SocialPlatforms.IAchievement a in achievements.Where(a => a.completed == true))
                {
                    switch (a.id)
                    {
                        case "ACHIEVEMENT_ID_SKIN_1":
                            restoreSkin(1);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_2":
                            restoreSkin(2);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_3":
                            restoreSkin(3);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_4":
                            restoreSkin(4);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_5":
                            restoreSkin(5);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_6":
                            restoreSkin(6);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_7":
                            restoreSkin(7);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_8":
                            restoreSkin(8);
                            break;
                        case "ACHIEVEMENT_ID_SKIN_9":
                            unlockSkin(9);
                            break;
                        default:
                            break;
                    }

                }
            }
            else
                Debug.Log("No achievements returned");
        });
    }
}
