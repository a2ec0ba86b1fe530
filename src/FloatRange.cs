/*
 * A serializable min/max pair of floats that can pick random values, clamp, interpolate and map
 * values to a 0–1 ratio, clamp vector lengths, blend two ranges and add ranges together.
 */
using System;
using UnityEngine;


[Serializable]
public class FloatRange
{
	public float min;
	public float max;

	public float Delta
	{
		get { return max - min; }
	}


	public float Random
	{
		get { return UnityEngine.Random.Range(min, max); }
	}


	public FloatRange(float minValue = 0, float maxValue = 0)
	{
		min = minValue;
		max = maxValue;
	}


	/// <summary>
	/// Blends the two ranges end by end, e.g. (0,10) and (4,20) at 0.5 give (2,15); value is
	/// clamped to 0–1 by Lerp.
	/// </summary>
	public static FloatRange CrossLerp(FloatRange range1, FloatRange range2, float value)
	{
		var minRange = new FloatRange(range1.min, range2.min);
		var maxRange = new FloatRange(range1.max, range2.max);

		return new FloatRange(minRange.Lerp(value), maxRange.Lerp(value));
	}


	public float Clamp(float value)
	{
		if (value <= min)
		{
			return min;
		}
		else if (value >= max)
		{
			return max;
		}

		return value;
	}


	/// <summary>
	/// Inputs outside 0–1 are clamped, so the result never leaves the span between min and max.
	/// </summary>
	public float Lerp(float value)
	{
		return min + ((max - min) * Mathf.Clamp01(value));
	}


	/// <summary>
	/// Inverse of Lerp: with (10,20), a value of 15 gives 0.5, and values outside the range clamp
	/// to 0 or 1.
	/// </summary>
	public float GetRatio(float value)
	{
		return Mathf.Clamp01((value - min) / (max - min));
	}


	/// <summary>
	/// Only the length changes, not the direction; a zero vector stays zero because its normalized
	/// form is zero.
	/// </summary>
	public Vector3 ClampVelocity(Vector3 vector)
	{
		if (vector.magnitude > max)
		{
			vector = vector.normalized * max;
		}
		else if (vector.magnitude < min)
		{
			vector = vector.normalized * min;
		}

		return vector;
	}


	public static FloatRange operator +(FloatRange lhs, FloatRange rhs)
	{
		return new FloatRange(lhs.min + rhs.min, lhs.max + rhs.max);
	}
}
