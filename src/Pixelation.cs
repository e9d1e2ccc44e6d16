/*
 * Widens a render texture by the screen's rounded aspect ratio, up to a power of two, and draws it
 * full-screen.
 */
using UnityEngine;

public class Pixelation : MonoBehaviour 
{
    public RenderTexture renderTexture;

	// Use this for initialization
	void Start() 
    {
		// This is rounded to an integer. On a 1920x1080 screen, 1.78 rounds to 2, so a width of
		// 256 becomes 512.
		int ratio = Mathf.RoundToInt((float)Screen.width / Screen.height);
		renderTexture.width = NearestSuperiorPowerOf2(Mathf.RoundToInt(renderTexture.width * ratio));
		Debug.Log("(Pixelation)(Start)renderTexture.width: " + renderTexture.width);
    }

    
    void OnGUI()
	{
		GUI.depth = 20;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), renderTexture);
	}

	private int NearestSuperiorPowerOf2(int n)
	{
		return (int)Mathf.Pow(2, Mathf.Ceil(Mathf.Log(n) / Mathf.Log(2)));
	}
}
