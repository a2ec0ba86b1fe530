/*
 * Value type that groups a position, a heading rotation and a separate roll rotation, all set
 * together by its constructor.
 */
using UnityEngine;

public struct CoinTailState
{
    public Vector3 position;
    public Quaternion rotation;
    public Quaternion rollRotation;

    public CoinTailState(Vector3 position, Quaternion rotation, Quaternion rollRotation) 
    {
        this.position = position;
        this.rotation = rotation;
        this.rollRotation = rollRotation;
    }
}
