using UnityEngine;

/// <summary>
/// Trails a Leader: it is placed on the poses the leader hands it and is never moved by physics.
/// </summary>
public class Follower : MonoBehaviour
{
    public void Reset()
    {
        var body = GetComponent<Rigidbody>();

        if (body != null)
        {
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
            body.isKinematic = true;
        }
    }

    public void SetPosRot(PosRot posRot)
    {
        transform.position = posRot.pos;
        transform.rotation = posRot.rot;
    }
}
