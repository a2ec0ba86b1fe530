/*
 * Forwards Unity's 2D collision and trigger callbacks on this object to static events, passing
 * this object first and the other object second. Because the events are static, one subscription
 * hears every instance in the scene, and subscribers tell sources apart by the first argument.
 */
using System;
using UnityEngine;

public class ColliderTriggerReporter2D : MonoBehaviour
{
    /// <summary>
    /// Empty default delegates let the callbacks raise these with no subscribers.
    /// </summary>
    public static event Action<GameObject, GameObject> CollisionEnterEvent = delegate { };
    public static event Action<GameObject, GameObject> CollisionExitEvent = delegate { };

    public static event Action<GameObject, GameObject> TriggerEnterEvent = delegate { };
    public static event Action<GameObject, GameObject> TriggerExitEvent = delegate { };
    public static event Action<GameObject, GameObject> TriggerStayEvent = delegate { };

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Collision callbacks report the other collider's object, and trigger callbacks report the
        // other object directly.
        CollisionEnterEvent(this.gameObject, col.collider.gameObject);
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        CollisionExitEvent(this.gameObject, col.collider.gameObject);
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        TriggerExitEvent(this.gameObject, col.gameObject);
    }
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        TriggerEnterEvent(this.gameObject, col.gameObject);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        TriggerStayEvent(this.gameObject, col.gameObject);
    }

}
