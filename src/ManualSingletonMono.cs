using UnityEngine;

/// <summary>
/// Singleton set by the object placed in the scene; null until that object wakes.
/// </summary>
public class ManualSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance { get; private set; }

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
