using UnityEngine;
using UnityEngine.UI;

public class UIcharUse : MonoBehaviour {
    public Text infoText;
    public Text titleText;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void setUnlock(Skin skin)
    {
        infoText.text = skin.description;
        titleText.text = skin.skinName;
    }
}
