/*
 * One entry in the skin list. On enable it reads whether its id is unlocked and styles itself as
 * unlocked or as locked with a progress bar. If it is the equipped skin, it re-equips itself.
 * Equipping first clears every checkmark in the skin window, then equips the knight and records
 * the id, so only one entry shows as equipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSkinObject : MonoBehaviour {

    public Button equipButton;
    public int id;
    public Image equipped;
    public bool unlocked;
    public Text title;
    public Image showcase;
    public string name;
    public Slider progressBar;
    public Text progressValue;

    /// <summary>
    /// Used as the goal: the bar's maximum and the percentage divisor.
    /// </summary>
    public int progressDone;

	// Use this for initialization
	void Start () {
        // The click listener is added once at Start; enables don't add more.
        equipButton.onClick.AddListener(() => { equip(); });
    }

    void OnEnable()
    {
        unlocked = Singleton<MainManager>.Instance.unlockedSkins.Contains(id);
        Debug.Log("HEJ");
        initSkinUI();
    }

    public void initSkin()
    {
    }

    public void initSkinUI()
    {

        if (unlocked)
        {
            title.color = Color.white;
            title.text = name;
            // Skin id 3's preview is tinted black instead of white.
            if (id == 3) {
                showcase.color = Color.black;
            }
            else
            {
                showcase.color = Color.white;
            }
            equipButton.enabled = true;
            progressBar.gameObject.SetActive(false);
            progressBar.value = Singleton<MainManager>.Instance.totalArchersKilled;
        }
        else
        {
            title.color = Color.gray;
            title.text = "LOCKED";
            showcase.color = new Color(0,0,0,0.22f);
            equipButton.enabled = false;
            progressBar.gameObject.SetActive(true);
            // With a goal of 50 and progress 20, the label reads "40.0%"; a goal of 0 gives an
            // Infinity or NaN label.
            progressBar.maxValue = progressDone;
            int progress = Singleton<MainManager>.Instance.getSkinProgress(id);
            progressBar.value = progress;
            float percentage =  (float)progress / progressDone * 100f;
            progressValue.text = percentage.ToString("F1") + "%";
        }
        // The currently equipped skin re-marks itself after each re-enable.
        if (Singleton<MainManager>.Instance.equippedSkin == id)
        {
            equip();
        }
    }

    private void equip()
    {
        // A locked entry only logs; nothing is equipped.
        if (unlocked)
        {
            Singleton<UIManager>.Instance.skinWindow.unequipAll();
            Singleton<MainManager>.Instance.knight.equipSkin(id);
            Singleton<MainManager>.Instance.equippedSkin = id;
            equipped.gameObject.SetActive(true);
        }
        Debug.Log("EQUIPPING SKIN:    " + id);
    }

    public void unequip()
    {
        equipped.gameObject.SetActive(false);
    }

    public void refreshSkins()
    {
        // Brings this entry's checkmark in line with MainManager.equippedSkin.
        if (Singleton<MainManager>.Instance.equippedSkin == id)
        {
            equip();
        }
        else
        {
            unequip();
        }
    }

    // Update is called once per frame
    void Update () {

    }
}
