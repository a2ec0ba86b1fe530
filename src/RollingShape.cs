/*
 * Rigidbody obstacle that stays idle until the player coin comes close along z, then spins
 * continuously around its own right axis. Reset restores the start pose and physics state, and is
 * called on every enable.
 */
using UnityEngine;

public class RollingShape : MonoBehaviour
{
    public float ActivationDistance = 40;
    
    public Vector3 RollDirection = new Vector3(-1, 0, 0);

    public float RollPower = 100;

    public float LerpFactor = 0.4f;

    public float MinPersueDistance = 5;

    public float vel = 4;
    
    private Vector3 startPos;
    
    private Quaternion startRotation;

    private Rigidbody rb;

    private float normalDrag;

    private bool alive;

    private bool hit;

    public float ActivateDistanceMod = 0;
    
    private Quaternion desiredRotation;

    private bool initialized;

    private void OnEnable()
    {
        Reset();
    }
    
    private void FixedUpdate()
    {
        FixedUpdateStep();
    }

    private void Init()
    {
        initialized = true;
        
        startPos = transform.localPosition;
        
        startRotation = transform.localRotation;

        rb = GetComponent<Rigidbody>();

        normalDrag = rb.drag;
        
    }

    public void Reset()
    {
        // The start pose is captured lazily on the first Reset, so it records the position and
        // rotation the object had when first enabled.
        if (!initialized)
        {
            Init();
        }

        transform.localPosition = startPos;
        
        transform.localRotation = startRotation;
        
        rb.velocity = Vector3.zero;

        rb.angularVelocity = Vector3.zero;

        rb.drag = normalDrag;

        // Clearing alive makes the shape wait for the activation distance again.
        alive = false;

        hit = false;
    }

    public void FixedUpdateStep()
    {
        // Nothing happens while the player coin is dead, so the shape neither activates nor keeps
        // its spin refreshed.
        if (!Coin.Instance.alive)
        {            
            return;
        }

        if (!alive)
        {
            // Shape at z 130 and coin at z 95 give 35, below the default 40, so it activates; a
            // negative gap (coin already past) also activates. Rolling starts on the following
            // step because of the return.
            if (transform.position.z - Coin.Instance.transform.position.z < ActivationDistance)
            {
                alive = true;
            }
            
            return;
        }

        // Angular velocity is overwritten every physics step, so it stays at RollPower along the
        // current right axis regardless of collisions.
        rb.angularVelocity = transform.right * RollPower;

    }
}
