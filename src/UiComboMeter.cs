/*
 * Combo meter widget: activate shows or hides its text and slider and drives animator states,
 * setCombo updates the count and timer, and finalScore shows the earned bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiComboMeter : MonoBehaviour {
    public Text comboText;
    public Slider comboSlider;
    public Text scoreText;
    public Animator animator;

	// Use this for initialization
	void Start () {
	}

	public void activate(bool b)
    {
        comboText.gameObject.SetActive(b);
        comboSlider.gameObject.SetActive(b);
        // Enabling fires the EnableCombo trigger and sets DoingCombo; disabling only clears
        // DoingCombo.
        if (b)
        {
            animator.SetTrigger("EnableCombo");
            animator.SetBool("DoingCombo", true);
        }
        else
        {
            animator.SetBool("DoingCombo", false);
        }

    }
    public void setCombo(float combo, float comboTimer, int comboCount)
    {
        comboText.text = "X" + comboCount;
        comboSlider.value = comboTimer;
    }
	// Update is called once per frame
	void Update () {

    }

    public void finalScore(int score)
    {

        // A score of 120 displays as "+120!" before the ComboDone trigger plays.
        scoreText.text = "+" + score + "!";
        animator.SetTrigger("ComboDone");
    }
}
