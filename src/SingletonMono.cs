using UnityEngine;

/// <summary>
/// Singleton MonoBehaviour. The first instance wins; on first use without one in the scene a
/// GameObject named after the type is created and kept across scenes.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    public static T instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
            }
            return s_Instance;
        }
    }

    public static bool IsInstanceValid()
    {
        return s_Instance != null;
    }

    /// <summary>True for managers whose scene object is kept across scenes.</summary>
    protected virtual bool keepAcrossScenes
    {
        get { return false; }
    }

    protected virtual void Awake()
    {
        if (s_Instance != null && s_Instance != this)
        {
            Destroy(this);
            return;
        }
        s_Instance = this as T;
        if (keepAcrossScenes)
        {
            DontDestroyOnLoad(transform.root.gameObject);
        }
    }
}
