/*
 * Makes a parallax layer that repeats without end. Start moves the child sprites into a Middle
 * Container centered on them and clones that container one width to the left and one to the right.
 * Update shifts the layer against the camera's movement and wraps it back when it drifts more than
 * one width away.
 */
using System.Collections.Generic;
using Dallevex.Generic;
using UnityEngine;

/// <summary>
/// Provides a parallax effect, to be applied to a container with child sprites.
/// </summary>
public class Parallax : MonoBehaviour 
{
    public Camera cam;
    public float parallaxSpeed;
    public float sideCutoff;
    private float spritesWidth;
    private float previousCamPos;
    private float camPos { get { return cam.transform.position.x; } }
    private float lerpSmoothing = 10f;


    // Use this for initialization
    void Start()
    {
        // This replaces any cam set in the inspector with the camera on MainManager's audio
        // object.
        cam = Singleton<MainManager>.Instance.audio.GetComponent<Camera>();
        previousCamPos = cam.transform.position.x;


        //// Adjusting the container to be centered relative to its child sprites.

        Bounds childBounds = gameObject.GetChildsBounds();
        // This is the wrap distance. For example, children 20 wide with a sideCutoff of 0.5 make
        // clones 19.5 apart, so neighbouring copies overlap by 0.5.
        spritesWidth = childBounds.size.x - sideCutoff;

        List<GameObject> children = gameObject.GetChildren();
        var adjustX = transform.position.x - childBounds.center.x;

        GameObject middle = new GameObject("Middle Container");
        middle.transform.parent = transform;
        middle.transform.localPosition = Vector3.zero;
        children.ForEach(c =>
        {
            c.transform.parent = middle.transform;
            c.transform.position = new Vector3(c.transform.position.x + adjustX, c.transform.position.y, c.transform.position.z);
        });

        transform.position = new Vector3(childBounds.center.x, transform.position.y, transform.position.z);


        ////  Setting up a continuous/echo parallax scrolling.

        GameObject left = Instantiate(middle);
        left.name = "Left Container";
        left.transform.parent = this.transform;
        left.transform.position = new Vector3(middle.transform.position.x - spritesWidth, transform.position.y, transform.position.z);
        left.transform.localScale = Vector3.one;

        GameObject right = Instantiate(middle);
        right.name = "Right Container";
        right.transform.parent = this.transform;
        right.transform.position = new Vector3(middle.transform.position.x + spritesWidth, transform.position.y, transform.position.z);
        right.transform.localScale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        float leftEdge = camPos - spritesWidth;
        float rightEdge = camPos + spritesWidth;

        // The layer moves opposite to the camera. A camera moving from 10 to 11 with parallaxSpeed
        // 0.5 gives an xDist of -0.5.
        float xDist = (previousCamPos - camPos) * parallaxSpeed;

        float finalX = transform.position.x + xDist;


        Vector3 finalPos = new Vector3(finalX, transform.position.y, transform.position.z);

        transform.position = finalPos;


        // For example, with camPos 0 and width 20, the layer sits at -23, which is 3 past the left
        // edge at -20. It jumps to -3, a move of exactly one width, which the neighbouring copy
        // hides.
        if (transform.position.x < leftEdge)
        {
            float distFromEdge = leftEdge - transform.position.x;
            transform.position = new Vector3(camPos - distFromEdge, transform.position.y, transform.position.z);
        }
        else if (transform.position.x > rightEdge)
        {
            float distFromEdge = transform.position.x - rightEdge;
            transform.position = new Vector3(camPos + distFromEdge, transform.position.y, transform.position.z);
        }

        previousCamPos = cam.transform.position.x;
    }
}
