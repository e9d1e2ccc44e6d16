/*
 * Extension helpers that list a GameObject's direct children and merge the renderer bounds of the
 * object and its descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    public static List<GameObject> GetChildren(this GameObject parent)
    {
        List<GameObject> returned = new List<GameObject>();
        // Iterating a Transform yields direct children only, not grandchildren.
        foreach (Transform child in parent.transform)
        {
            returned.Add(child.gameObject);
        }

        return returned;
    }

    public static Bounds GetChildsBounds(this GameObject gameObject)
    {
        var bounds = new Bounds(Vector3.zero, Vector3.zero);
        // first turns true at the first renderer, which seeds the box so the origin stays out;
        // with no renderers, a zero box at the origin comes back.
        bool first = false;
        foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
        {
            if (first)
                bounds.Encapsulate(renderer.bounds);
            else
            {
                bounds = renderer.bounds;
                first = true;
            }
        }
        return bounds;
    }
}
