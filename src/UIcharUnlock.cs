/*
 * Fills the locked-skin panel with the skin's text and its unlock progress, read from MainManager
 * and shown as a bar and a "done/goal" label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIcharUnlock : MonoBehaviour
{
    public bool unlocked;
    public Text infoText;
    public Slider progressBar;
    public Text progressValue;
    public int progressDone;
    public Text titleText;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setUnlock(Skin skin)
    {
        this.progressDone = Singleton<MainManager>.Instance.getSkinProgress(skin.id);
        // The float cast gives 3 of 10 as 0.3 rather than integer 0; a goal of 0 yields Infinity
        // or NaN.
        progressBar.value =(float)progressDone/skin.goalToUnlock;
        infoText.text = skin.description + " " + skin.unlockDescription;
        progressValue.text = progressDone.ToString() + "/" + skin.goalToUnlock.ToString();
        titleText.text = skin.skinName;
    }
}
