/*
 * Shows one character in the select scroll: each frame it scales the character by its distance
 * from the canvas middle, and on start and each enable it tints its image by whether its index is
 * unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharSelectItem : MonoBehaviour {

	public Transform charGO;

	public RectTransform parent;    
	public RectTransform rectTransform;
	public RectTransform canvas;

    public Image showcase;

    public int index;
    public bool isSelected;
    bool isUnlocked;


	// Use this for initialization
	void Start () {
		parent = transform.parent.GetComponent<RectTransform>();
		rectTransform = transform.GetComponent<RectTransform>();
		canvas = Singleton<UIManager>.Instance.GetComponent<RectTransform>();
        setAvailable();
	}

    void OnEnable(){
        setAvailable();
    }

	// Update is called once per frame
	void Update () {
		// d is the gap between half the canvas width and the item's x plus its parent's; scale is
		// 0.35 + 0.15/(d/500 + 0.3), so d 0 gives 0.85 and d 500 about 0.47.
		float multiplier = 0.35f + 0.15f / (((Mathf.Abs(canvas.rect.width / 2 - parent.anchoredPosition.x - rectTransform.anchoredPosition.x))/500) + 0.3f);
		charGO.localScale = new Vector3 (multiplier, multiplier, multiplier);

        if(multiplier > 1.05f && !isSelected){
           isSelected = true;
           Debug.Log("NEW CHAR SELECTED");
        }else if(multiplier < 1.05){
            isSelected = false;
        }
	}

    public void setUsable(bool isUsable){
        // Only the flag changes; the colour is set by setAvailable.
        isUnlocked = isUsable;
    }

    public void setAvailable(){
        // Locked items drop to 22% alpha, and index 3 is tinted black instead of white in both
        // states.
        isUnlocked = Singleton<MainManager>.Instance.unlockedSkins.Contains(this.index);
        if (isUnlocked)
        {
            if(index == 3)
            {
                this.showcase.color = Color.black;
            }
            else
            {
                this.showcase.color = Color.white;
            }                    

		}else{
            if(index == 3)
            {
                this.showcase.color = new Color(0, 0, 0, 0.22f);
            }
            else
            {
                this.showcase.color = new Color(1, 1, 1, 0.22f);
            }
		}
    }



}
