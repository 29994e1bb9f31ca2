/*
 * Component singleton of a scene: Awake makes this the Instance, then calls OnAwake.
 */
using UnityEngine;

public class MonoReference<T> : MonoBehaviour where T : MonoReference<T>
{
    public static T Instance { get; private set; }

    void Awake()
    {
        Instance = (T)this;
        OnAwake();
    }

    public virtual void OnAwake()
    {
    }
}
