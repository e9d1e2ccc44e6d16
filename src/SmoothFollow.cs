/*
 * Each LateUpdate, even in edit mode, eases this object toward the target's x and z at a fixed
 * height, offset by cameraOffset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 cameraOffset;
    public float followSpeed = 2f;
    public float height = 0f;
    [HideInInspector]
    public new Transform transform;

    void Awake()
    {
        transform = this.gameObject.transform;
    }

    void LateUpdate()
    {
        var targetPosition = new Vector3(target.position.x, height, target.position.z);
        float deltaTime = Application.isEditor && !Application.isPlaying ? 1f / 60f : Time.deltaTime;
        // With the default followSpeed of 2 at 1/60 s per frame, the object covers about 3% of the
        // remaining distance each frame.
        transform.position = Vector3.Lerp(transform.position, targetPosition - cameraOffset, followSpeed * deltaTime);
    }
}
