/*
 * A sprite button that eases toward a pressed look on mouse down and back to its starting look on
 * release or exit. A release over it also sends the method name to the target object. Update lerps
 * position, scale and colour every frame toward targetProperties, which Tween sets.
 */
using System;
using UnityEngine;


[RequireComponent(typeof(BoxCollider2D), typeof(SpriteRenderer))]
public class UIButton2 : MonoBehaviour
{
    public GameObject target;
    public string method;

    public ButtonProperties tweenProperties;
    public float tweenSpeed = 20f;

    private ButtonProperties defaultProperties;
    private ButtonProperties targetProperties;
    private SpriteRenderer spriteRenderer;

    private void Update()
    {
        // The factor tweenSpeed*deltaTime covers a fixed share of the remaining gap each frame,
        // about a third at speed 20 and 60 fps. Lerp clamps the factor at 1, so at 0.05s frames
        // the button snaps.
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetProperties.Position, tweenSpeed * Time.deltaTime);
        transform.localScale = Vector3.Lerp(transform.localScale, targetProperties.Scale, tweenSpeed * Time.deltaTime);
        spriteRenderer.color = Color.Lerp(spriteRenderer.color, targetProperties.Color, tweenSpeed * Time.deltaTime);
    }

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // This is captured before any tween moves the transform, so the rest pose is the one set
        // in the editor.
        defaultProperties = new ButtonProperties()
        {
            Scale = transform.localScale,
            Color = spriteRenderer.color,
            Position = transform.localPosition
        };

        targetProperties = new ButtonProperties();
        Tween(false);
    }

    private void OnMouseDown()
    {
        Tween(true);
    }

    private void OnMouseUpAsButton()
    {
        Tween(false);

        // DontRequireReceiver means a target with no such method is ignored without error.
        if (target != null && !string.IsNullOrEmpty(method))
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    private void OnMouseExit()
    {
        Tween(false);
    }

    private void Tween(bool activate)
    {
        if (activate)
        {
            targetProperties.Scale = tweenProperties.Scale;
            // The pressed position is an offset added to the rest position, while the pressed
            // scale and colour are absolute values.
            targetProperties.Position = defaultProperties.Position + tweenProperties.Position;
            targetProperties.Color = tweenProperties.Color;
        }
        else
        {
            targetProperties.Scale = defaultProperties.Scale;
            targetProperties.Color = defaultProperties.Color;
            targetProperties.Position = defaultProperties.Position;
        }
    }

    [Serializable]
    public class ButtonProperties
    {
        public Vector3 Scale = Vector3.one;
        public Vector3 Position = Vector3.zero;
        public Color Color = Color.white;
    }
}
