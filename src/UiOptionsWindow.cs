/*
 * Options window that, on each enable, loads the sound and music toggles and the lifetime stats
 * from MainManager. Its setters write the chosen flag back to MainManager and call its matching
 * apply method.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiOptionsWindow : UiWindow {

    public Toggle soundSwitch;
    public Toggle musicSwitch;
    public Text rounds;
    public Text archers;
    public Text distance;
    public Text jumps;
    public Text dashes;
    public Text score;
	// Use this for initialization
	protected override void Start () {
		// UiWindow's own Start still runs.
		base.Start();
	}

    /// <summary>
    /// Values are read on every enable, so the stats shown are current each time the window opens.
    /// </summary>
    void OnEnable()
    {
        soundSwitch.isOn = Singleton<MainManager>.Instance.audioSettingBool;
        musicSwitch.isOn = Singleton<MainManager>.Instance.musicSettingBool;
        rounds.text = Singleton<MainManager>.Instance.totalDeaths.ToString();
        archers.text = Singleton<MainManager>.Instance.totalArchersKilled.ToString();
        distance.text = Singleton<MainManager>.Instance.totalMetersRun.ToString();
        jumps.text = Singleton<MainManager>.Instance.totalJumps.ToString();
        dashes.text = Singleton<MainManager>.Instance.totalDashes.ToString();
        score.text = Singleton<MainManager>.Instance.totalScore.ToString();
    }

    public void setSounds(bool soundSetting)
    {
        // The flag is stored on MainManager first, then setAudio is called to apply it.
        Singleton<MainManager>.Instance.audioSettingBool = soundSetting;
        Singleton<MainManager>.Instance.setAudio();
    }

    public void setMusic(bool musicSetting)
    {
        // Same order as for sound: store the flag, then call setMusic.
        Singleton<MainManager>.Instance.musicSettingBool = musicSetting;
        Singleton<MainManager>.Instance.setMusic();
    }


    // Update is called once per frame
    void Update () {
		
	}
}
