/*
 * Overlap test between two objects using axis-aligned boxes centred on their Bounds children.
 */
using UnityEngine;

public class Thing : MonoBehaviour
{
    public Transform Bounds;

    public bool IsThingInBounds(Thing thing, Vector3 boundsSize)
    {
        // Bounds is created on demand when the thing has none.
        if(Bounds == null)
        {
            Bounds = new GameObject("Bounds").transform;
            Bounds.SetParent(transform, false);
        }

        Bounds.localScale = boundsSize;

        // Each box's full size is its Bounds scale times the owner's scale; the test passes when
        // the centre gap on every axis is below the sum of half sizes, e.g. sizes 2 and 4 at unit
        // scale overlap on x if the centres are less than 3 apart. Touching exactly counts as no
        // overlap, and the other thing must already have a Bounds.
        if (Mathf.Abs(thing.Bounds.position.x - Bounds.position.x) <
            (thing.Bounds.localScale.x * 0.5f * thing.transform.localScale.x + Bounds.localScale.x * 0.5f * transform.localScale.x))
        {
            if (Mathf.Abs(thing.Bounds.position.y - Bounds.position.y) <
                (thing.Bounds.localScale.y * 0.5f * thing.transform.localScale.y + Bounds.localScale.y * 0.5f * transform.localScale.y))
            {
                if (Mathf.Abs(thing.Bounds.position.z - Bounds.position.z) <
                    (thing.Bounds.localScale.z * 0.5f * thing.transform.localScale.z + Bounds.localScale.z * 0.5f * transform.localScale.z))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
