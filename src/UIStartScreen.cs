/*
 * Start screen whose ad button follows MainManager.adsEnabled on Start and on each enable, and
 * whose audio on/off icons are switched through toggleAudio.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStartScreen : MonoBehaviour {
    public Button StartBtn;
    public Button ScoreBtn;
    public Image audioOn;
    public Image audioOff;
    public Button adBtn;

    // Use this for initialization
    void Start () 
    {
        disableAdsBtn();
    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable()
    {
        Debug.Log("Enabled start");
        disableAdsBtn();
    }
    public void disableAdsBtn()
    {
        adBtn.gameObject.SetActive(Singleton<MainManager>.Instance.adsEnabled);
    }

    public void toggleAudio(bool audio)
    {
        // Exactly one of the two icons is visible for any value.
        audioOn.gameObject.SetActive(audio);
        audioOff.gameObject.SetActive(!audio);
    }
}
