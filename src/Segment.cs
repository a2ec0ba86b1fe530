/*
 * Prepares track segments and provides a cubic Bezier curve that is walked by arc length.
 * AddMarkers tags gate triggers with marker components, and UpdateScheme swaps floor and obstacle
 * materials; both return the segment for chaining. LTBezier builds a table of cumulative lengths
 * at fixed steps, and point maps a fraction of the total length back to a curve parameter.
 */
using UnityEngine;


public class Segment : MonoBehaviour
{
    public Transform StartPos;
    public Transform EndPos;

    /// <summary>
    /// Marks the trigger colliders at StartPos and EndPos, the gates the coin rolls through, with
    /// SegmentStart and SegmentEnd. A gate without a trigger gets a wide one across the track.
    /// </summary>
    public Segment AddMarkers()
    {
        void AddMarker<T>(Transform gate) where T : Component
        {
            if (gate == null)
            {
                Debug.LogWarningFormat("Segment::Adding Markers::{0}::Missing Gate", name);
                return;
            }

            bool marked = false;

            // Includes inactive children. Non-trigger colliders are skipped, and a trigger that
            // already has T does not get a second one.
            foreach (var collider in gate.GetComponentsInChildren<Collider>(true))
            {
                if (!collider.isTrigger)
                    continue;

                if (collider.GetComponent<T>() == null)
                    collider.gameObject.AddComponent<T>();

                marked = true;
            }

            if (!marked)
            {
                // The fallback trigger sits on the gate itself: 40 × 20 local units and 0.5 deep
                // along z.
                BoxCollider trigger = gate.gameObject.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                trigger.size = new Vector3(40f, 20f, 0.5f);

                gate.gameObject.AddComponent<T>();
            }
        }

        AddMarker<CoinRush.Components.SegmentStart>(StartPos);
        AddMarker<CoinRush.Components.SegmentEnd>(EndPos);

        return this;
    }

    /// <summary>
    /// Floor renderers (under SegmentFloor) take the scheme's floor material and obstacle
    /// renderers (under objects tagged "Enemy") its obstacle material.
    /// </summary>
    public Segment UpdateScheme(CoinRush.Data.ColorSchemeData scheme)
    {
        if (scheme == null)
        {
            Debug.LogWarningFormat("Segment::Updating Scheme::{0}::No Scheme", name);
            return this;
        }

        if (scheme.FloorMaterial != null)
        {
            foreach (var floor in GetComponentsInChildren<CoinRush.Components.SegmentFloor>(true))
            {
                foreach (var renderer in floor.GetComponentsInChildren<Renderer>(true))
                    renderer.material = scheme.FloorMaterial;
            }
        }

        if (scheme.ObstacleMaterial != null)
        {
            // Includes the root itself, so a root tagged Enemy recolours every renderer in the
            // segment.
            foreach (var child in GetComponentsInChildren<Transform>(true))
            {
                if (!child.CompareTag("Enemy"))
                    continue;

                foreach (var renderer in child.GetComponentsInChildren<Renderer>(true))
                    renderer.material = scheme.ObstacleMaterial;
            }
        }

        return this;
    }
}

public class LTBezier
{
    public float length;

    private Vector3 a;
    private Vector3 aa;
    private Vector3 bb;
    private Vector3 cc;
    private float len;
    private float[] arcLengths;


    public LTBezier(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float precision)
    {
        this.a = a;
        // These are the coefficients of P(t) = aa·t³ + bb·t² + cc·t + a, the expanded Bernstein
        // form.
        this.aa = new Vector3((-a.x + (3f * (b.x - c.x)) + d.x), (-a.y + (3f * (b.y - c.y)) + d.y), (-a.z + (3f * (b.z - c.z)) + d.z));
        this.bb = new Vector3((3f * (a.x + c.x) - 6f * b.x), (3f * (a.y + c.y) - 6f * b.y), (3f * (a.z + c.z) - 6f * b.z));
        this.cc = new Vector3((3f * (b.x - a.x)), (3f * (b.y - a.y)), (3f * (b.z - a.z)));
        // Precision 0.05 gives 20 steps and 21 table entries; arcLengths[i] is the summed chord
        // length up to t = i × 0.05.
        this.len = 1f / precision;
        this.arcLengths = new float[((int)this.len+1)];
        this.arcLengths[0] = 0f;

        Vector3 prev = a;

        float arcLengthCnt = 0f;

        for (int i = 1; i <= this.len; i++)
        {
            Vector3 B = this.bezierPoint(i * precision);
            arcLengthCnt += (prev - B).magnitude;
            this.arcLengths[i] = arcLengthCnt;
            prev = B;
        }
        this.length = arcLengthCnt;
    }

    private float map(float u)
    {
        // Finds the two samples around u × total length and interpolates between them. With
        // arcLengths {0,1,3} and len 2, u = 0.5 gives target 1.5, index 1, and t = (1 + 0.5/2)/2 =
        // 0.625.
        float targetLength = u * this.arcLengths[(int)this.len];
        int low = 0;
        int high = (int)this.len;
        int index = 0;
        while (low < high)
        {
            index = low + (high - low) / 2;
            if (this.arcLengths[index] < targetLength)
            {
                low = index + 1;
            }
            else
            {
                high = index;
            }
        }

        // index holds the last midpoint rather than low, so it steps back one when it overshoots
        // the target; a negative u would push it below 0, so it is clamped.
        if (this.arcLengths [index] > targetLength) {
            index--;	
        }

        if (index < 0) {
            index = 0;	
        }

        return (index + (targetLength - this.arcLengths[index]) / (this.arcLengths[index + 1] - this.arcLengths[index])) / this.len;
    }

    private Vector3 bezierPoint(float t)
    {
        return ((this.aa * t + this.bb) * t + this.cc) * t + this.a;
    }

    /// <summary>
    /// Here t is a fraction of arc length from 0 to 1, not the raw curve parameter.
    /// </summary>
    public Vector3 point(float t)
    {
        return this.bezierPoint(this.map(t));
    }

}
