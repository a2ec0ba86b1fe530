using UnityEngine;

/// <summary>
/// Base of a scene-loaded manager: Awake makes the object the shared Instance, then runs Init.
/// </summary>
public class SingletonLoad<T> : MonoBehaviour where T : SingletonLoad<T>
{
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        Debug.LogFormat("SingletonLoad::Loading::{0}", typeof(T).Name);

        Instance = (T)this;
        Init();
    }

    public virtual void Init()
    {
    }
}
