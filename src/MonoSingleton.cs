/*
 * Publishes the instance whose Awake ran last as the static Instance.
 */
using UnityEngine;
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{

    public static T Instance
    {
        get;
        private set;
    }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
