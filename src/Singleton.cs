using UnityEngine;

/// <summary>
/// Gives one shared instance of T: the one in the scene, or one created on a new GameObject when
/// the scene has none.
/// </summary>
public static class Singleton<T> where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();

                if (instance == null)
                {
                    Debug.LogFormat("Singleton::Creating::{0}", typeof(T).Name);
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }

            return instance;
        }
    }
}
