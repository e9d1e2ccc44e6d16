using UnityEngine;

public class ParallaxElem : MonoBehaviour
{

    public Camera parallaxCamera;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }
}
