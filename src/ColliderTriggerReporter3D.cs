/*
 * Rebroadcasts Unity's 3D collision and trigger callbacks on this object as static events, passing
 * the reporting GameObject and the other collision or collider, so a listener can subscribe once
 * and hear from every instance.
 */
using System;
using UnityEngine;

public class ColliderTriggerReporter3D : MonoBehaviour
{
    /// <summary>
    /// Each event starts with an empty delegate, so raising it needs no null check even when
    /// nothing has subscribed.
    /// </summary>
    public static event Action<GameObject, Collision> CollisionEnterEvent = delegate { };
    public static event Action<GameObject, Collision> CollisionExitEvent = delegate { };
    public static event Action<GameObject, Collider> TriggerEnterEvent = delegate { };
    public static event Action<GameObject, Collider> TriggerExitEvent = delegate { };
    public static event Action<GameObject, Collider> TriggerStayEvent = delegate { };

    void OnCollisionEnter(Collision col)
    {
        CollisionEnterEvent(gameObject, col);
    }

    void OnCollisionExit(Collision col)
    {
        CollisionExitEvent(gameObject, col);
    }

    void OnTriggerExit(Collider col)
    {
        TriggerExitEvent(gameObject, col);
    }

    void OnTriggerEnter(Collider col)
    {
        TriggerEnterEvent(gameObject, col);
    }

    void OnTriggerStay(Collider col)
    {
        TriggerStayEvent(gameObject, col);
    }
}
