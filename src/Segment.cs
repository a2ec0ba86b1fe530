using UnityEngine;


public class Segment : MonoBehaviour
{
    public Transform StartPos;
    public Transform EndPos;
}

/// <summary>
/// Cubic Bezier that is sampled by arc length, so equal steps of the input move equal distances
/// along the curve.
/// </summary>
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
        // aa, bb and cc are the cubic's polynomial coefficients, so B(t) = aa·t³ + bb·t² + cc·t +
        // a.
        this.aa = new Vector3((-a.x + (3f * (b.x - c.x)) + d.x), (-a.y + (3f * (b.y - c.y)) + d.y), (-a.z + (3f * (b.z - c.z)) + d.z));
        this.bb = new Vector3((3f * (a.x + c.x) - 6f * b.x), (3f * (a.y + c.y) - 6f * b.y), (3f * (a.z + c.z) - 6f * b.z));
        this.cc = new Vector3((3f * (b.x - a.x)), (3f * (b.y - a.y)), (3f * (b.z - a.z)));
        // For example, precision 0.05 gives 20 samples, and arcLengths holds 21 cumulative lengths
        // starting at 0.
        this.len = 1f / precision;
        this.arcLengths = new float[((int)this.len+1)];
        this.arcLengths[0] = (float)0;

        Vector3 prev = a;

        float arcLengthCnt = 0f;

        for (int i = 1; i <= this.len; i++)
        {
            Vector3 B = this.bezierPoint(((float)i * precision));
            arcLengthCnt += (prev - B).magnitude;
            this.arcLengths[i] = arcLengthCnt;
            prev = B;
        }
        this.length = arcLengthCnt;
    }

    /// <summary>
    /// Turns a fraction of the total length into a curve parameter. It binary-searches the
    /// cumulative lengths, then interpolates linearly between samples.
    /// </summary>
    private float map(float u)
    {
        // For example, u = 0.5 on a curve of length 10 targets a cumulative length of 5.
        float targetLength = u * this.arcLengths[(int)this.len];
        int low = 0;
        int high = (int)this.len;
        int index = 0;
        while (low < high)
        {
            index = low + (int)((high - low) / 2);
            if (this.arcLengths[index] < targetLength)
            {
                low = index + 1;
            }
            else
            {
                high = index;
            }
        }

        if (this.arcLengths [index] > targetLength) {
            index--;	
        }

        if (index < 0) {
            index = 0;	
        }

        return ((float) index + (targetLength - this.arcLengths[index]) / (this.arcLengths[index + 1] - this.arcLengths[index])) / this.len;
    }

    private Vector3 bezierPoint(float t)
    {
        // Horner form of the polynomial set up in the constructor.
        return ((this.aa * t + this.bb) * t + this.cc) * t + this.a;
    }

    public Vector3 point(float t)
    {
        return this.bezierPoint(this.map(t));
    }

}
