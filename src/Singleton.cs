using UnityEngine;

/// <summary>
/// Base for the scene's one-of-a-kind behaviours: Instance finds the scene's T and keeps it,
/// and finds it again once that object has been destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
