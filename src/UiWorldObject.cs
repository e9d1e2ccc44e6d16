/*
 * World tile on the world-select screen. On each enable, tile n is locked unless world n-1's high
 * score reaches 250·n. The tile shows the locked or unlocked view and the progress and high-score
 * text. Unlocked tiles wire their start button to SpawnManager.setWorld and their high-score
 * button to that world's leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiWorldObject : MonoBehaviour {
    public Text title;
    public GameObject lockedState;
    public GameObject unlockedState;
    public Button highScoreButton;
    public Button startButton;
    public int index;
    public bool lockstate;
    public Text highScore;
    public Text scoreToUnlock;

    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
        if (index > 0)
        {
            // e.g. index 2 needs a world 1 high score of at least 500; 480 shows "480 / 500" and
            // stays locked.
            lockstate = (Singleton<MainManager>.Instance.getHighscoreResult(index - 1) < 250 * index);
            scoreToUnlock.text = Singleton<MainManager>.Instance.getHighscoreResult(index - 1) + " / " + (250*index);
        }
        else
        {
            // The first world is always unlocked.
            lockstate = false;
            scoreToUnlock.text = "0";
        }
        lockedState.SetActive(lockstate);
        unlockedState.SetActive(!lockstate);
        if (!lockstate) {
            // Listeners are replaced on each enable so clicks don't stack. The lambdas read the
            // index field when clicked.
            startButton.onClick.RemoveAllListeners();
            startButton.onClick.AddListener(() => { Singleton<SpawnManager>.Instance.setWorld(index); });
            highScoreButton.onClick.RemoveAllListeners();
            highScoreButton.onClick.AddListener(() => { Singleton<UIManager>.Instance.displayLeaderboard(index); });
        }
        highScoreButton.gameObject.SetActive(!lockstate);
        highScore.text = Singleton<MainManager>.Instance.getHighscoreResult(index) + "";


    }

    // Update is called once per frame
    void Update() {
		
	}
}
