/*
 * Each frame sets this UI element's width to the text's preferred width and keeps the height at
 * 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitToObject : MonoBehaviour
{

    private RectTransform rect;
    public Text sizeFit;
    void Start()
    {
        rect = transform.GetComponent<RectTransform>();
    }

    void Update()
    {
        rect.sizeDelta = new Vector2(sizeFit.preferredWidth, 60);
    }
}
