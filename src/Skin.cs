using UnityEngine;

[System.Serializable]
public class Skin : MonoBehaviour {
    public UiSkinObject uiObject;
    public int id;
	public string skinName;
	public string description;	
	public string unlockDescription;
    public UnlockFactor howToGetIt;
    public int goalToUnlock;
    public string buyID;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public enum UnlockFactor
    {
        defaultUnlocked,
        buyable,
        unlockable
    }

}
