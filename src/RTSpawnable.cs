/*
 * Holds a spawned object's left, right and above pieces, which tile refreshes show or hide.
 */
using UnityEngine;
using System;

public class RTSpawnable : MonoBehaviour
{

    public Surrondings surrondings;
    
    [Serializable]
    public class Surrondings
    {
        public GameObject left;
        public GameObject right;
        public GameObject above;
    }

}
