/*
 * Shows the game-over panel with the final score and a highscore marker, and shows its ad button
 * only while MainManager.adsEnabled is set; it checks this at Start and on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour {
    public Text scoreValue;
    public GameObject highscore;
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
        disableAdsBtn();
    }
    public void activate(int score)
    {

        scoreValue.text = score.ToString();
    }
    public void highscoreOrNot(bool high)
    {
        highscore.SetActive(high);
    }
    public void disableAdsBtn()
    {
        adBtn.gameObject.SetActive(Singleton<MainManager>.Instance.adsEnabled);
    }
}
