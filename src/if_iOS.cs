using UnityEngine;

public class if_iOS : MonoBehaviour {

	// Use this for initialization
	void Start () {
#if !UNITY_IOS
        gameObject.SetActive(false);
#endif
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
