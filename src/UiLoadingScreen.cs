using UnityEngine;

public class UiLoadingScreen : MonoBehaviour {
    private int uptime = 0;

    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
        uptime = 0;
    }

	// Update is called once per frame
	void Update () {
        if (uptime > 25)
        {
            gameObject.SetActive(false);
        }
        uptime++;
    }
}
