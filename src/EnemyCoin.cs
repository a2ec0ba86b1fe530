/*
 * Controls an enemy that stays kinematic until Coin.Instance's follow target comes within a
 * randomised distance behind it in z, and after that it moves with physics. Init captures the
 * local start pose and the rigidbody drag once. Reset runs on every enable and restores them, so a
 * reused object starts fresh. While active, each physics step pushes it along its forward axis,
 * spins the graphic, and steers by lerping yaw toward the target or along a sine slalom.
 * HitObstacle drops drag and constraints and stops all further movement logic, and a Leader on the
 * same object is activated together with it.
 */
using UnityEngine;

public class EnemyCoin : MonoBehaviour
{
    public enum MovementType { Pursue, Slalom }
   
    public MovementType movementType;

    public float LerpFactor = 0.4f;
    public float normalDrag = 10f;
    public float PushForce = 20f;
    public float ActivationDistance = 50f;
    public float MinPersueDistance = 3f;
    private Vector3 startPos;
    private Quaternion startRotation;
    private Rigidbody rb;
    public bool alive;
    public float ActivateDistanceMod;
    private float actualActivationDistance;

    Quaternion desiredRotation = Quaternion.identity;

    public float RotateSpeed = 20f;
    public Transform Graphic;
    public float currentAngle;

    public float SlalomRate = 4f;
    public float SlalomAngle = 60f;

    private bool initialized;
    private bool hit;
    private float activationTime;

    private void OnEnable()
    {
        Reset();
    }

    private void FixedUpdate()
    {
        FixedUpdateStep();
    }

    public void Init()
    {
        initialized = true;
        startPos = transform.localPosition;
        startRotation = transform.localRotation;
        rb = GetComponent<Rigidbody>();

        normalDrag = rb.drag;
        rb.isKinematic = true;
    }

    public void Reset()
    {
        if(!initialized)
        {
            Init();
        }

        transform.localPosition = startPos;
        transform.localRotation = startRotation;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.drag = normalDrag;

        alive = false;
        hit = false;
        // Each reset rolls a new activation distance: the base plus
        // Utils.RandomMod(ActivateDistanceMod).
        actualActivationDistance = ActivationDistance + Utils.RandomMod(ActivateDistanceMod);
        rb.constraints = RigidbodyConstraints.FreezeRotationX;
    }

    public void FixedUpdateStep()
    {
        if (hit || !Coin.Instance.alive)
        {
            return;
        }

        if (!alive)
        {
            if (transform.position.z - Coin.Instance.FollowTarget.position.z < actualActivationDistance)
            {
                Activate();
            }
        }
        else // if active
        {
            Vector3 pushVector = transform.forward * PushForce;
            
            pushVector.y = rb.velocity.y; // dont hide external forces
            rb.velocity = pushVector;

            currentAngle += RotateSpeed * Time.fixedDeltaTime;
            Graphic.localEulerAngles = new Vector3(currentAngle, 0, 0);

            // Steering only updates while the enemy is more than MinPersueDistance ahead of the
            // target in z. Closer than that, it keeps its current heading.
            if (transform.position.z - Coin.Instance.FollowTarget.position.z > MinPersueDistance)
            {
                if(movementType == MovementType.Pursue)
                {
                    float Angle = Vector3.SignedAngle(Vector3.forward, Coin.Instance.FollowTarget.position - transform.position, Vector3.up);
                    desiredRotation = Quaternion.Euler(0, Angle, 0);
                }
                else if (movementType == MovementType.Slalom)
                {
                    // Yaw swings around 180 degrees by up to SlalomAngle. With the defaults, 60 *
                    // sin(elapsed * 4) completes a cycle about every 1.57 s.
                    desiredRotation = Quaternion.Euler(0, 180f + SlalomAngle * Mathf.Sin((Time.time - activationTime) * SlalomRate), 0);
                }

                transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, LerpFactor * Time.fixedDeltaTime);
            }
        }        
    }

    private void Activate()
    {
        alive = true;
        activationTime = Time.time;
        rb.isKinematic = false;

        Leader leader = GetComponent<Leader>();
        if(leader != null)
        {
            leader.Activate();
        }
    }

    public void HitObstacle(GameObject obs)
    {
        if(alive)
        {
            // With zero drag and no constraints, physics can tumble the body freely, and setting
            // hit makes FixedUpdateStep return early from now on.
            rb.drag = 0f;
            rb.constraints = RigidbodyConstraints.None;
            hit = true;
        }
    }



    private void OnDisable()
    {
        rb.isKinematic = true;
    }
}
