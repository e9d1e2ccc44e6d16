/*
 * Keeps a white Text invisible for half a second after each enable, then pulses its alpha with a
 * sine wave.
 */
using UnityEngine;
using UnityEngine.UI;

public class textFade : MonoBehaviour {

    Text text;
    float time;

    void Start()
    {
        text = transform.GetComponent<Text>();
        this.time = 0;
    }

    void OnEnable()
    {
        this.time = 0;
    }

    void Update()
    {
        this.time += Time.deltaTime;
        // Alpha is (sin(4·(t - 0.5)) + 1)/2, which ranges from 0 to 1 and repeats about every 1.57
        // seconds.
        if (this.time > 0.5f)
            text.color = new Color(1f, 1f, 1f, (Mathf.Sin((this.time - 0.5f) * 4f) + 1) * 0.5f);
        else
        {
            text.color = new Color(1, 1, 1, 0);
        }
    }
}
