using UnityEngine;

/// <summary>
/// Base of the scene's managers. instance is the scene's T, looked up when first asked for, so it
/// does not depend on the order in which Awake and Start run; a destroyed one gives way to the live
/// one.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
