/*
 * Popup that shows a message. On each enable the exit button is disabled and a coroutine
 * re-enables it one second later; exit hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiInfo : MonoBehaviour {

    public Button exitBtn;
    public Text text;
	// Use this for initialization
	void Start () {
		
	}

    public void setText(string textInfo)
    {
        text.text = textInfo;
    }

    void OnEnable()
    {
        // The exit button stays off for the first second so the popup cannot be closed right away.
        exitBtn.enabled = false;
        StartCoroutine(exitCountdown(1));
        Debug.Log("SHOULD REMOVE");
    }

    public void exit()
    {
        transform.gameObject.SetActive(false);
    }

    private IEnumerator exitCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        exitBtn.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
