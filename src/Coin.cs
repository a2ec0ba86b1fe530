/*
 * Drives a single player coin through a level with Rigidbody physics. While alive is set,
 * FixedUpdate turns the joystick's x value into a smoothed yaw, sets the body's velocity from the
 * current forward speed, spins the graphics to match, and lets any boost decay back to
 * CoinForwardSpeed; it also fades Enemy obstacles the coin has passed. Update plays turning and
 * rolling sounds. Trigger contacts dispatch finish line, segment and collectable handling. An
 * Enemy collision kills the coin, shoves it and raises Died after a delay. Awake must run before
 * Reset or ResetForwardSpeed, which divide by the OriginalForwardSpeed it captures.
 */
using UnityEngine;
using System;
using HyperCasual.Extensions;
using HyperCasual.Data;
using CoinRush;
using CoinRush.Components;
using CoinRush.Skins;
using CoinRush.Components.SegmentComponents;
using MoreMountains.NiceVibrations;
using CoinRush.Logging;
using HyperCasual.Core;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class Coin : MonoBehaviour
{
    public Rigidbody Body;
    public Transform VisibilityMarker;
    public Material FadedObstacleMaterial;

    /// <summary>
    /// Smoothing rate per second for the heading; it is multiplied by the fixed step and clamped to
    /// 1, so a very large value makes the heading snap to the target.
    /// </summary>
    public float AngleLerp;

    public Transform      body;
    public Transform      graphics;
    public Transform      FollowTarget;

    public GameObject MaterialAndMeshHolder;
    public GameObject TrailRenderer;

    public float MaxAngle = 90.0f;
    public float CoinRotateSpeed = 100.0f;
    public float CoinForwardSpeed = 10.0f;
    public float DecelDragFactor = 0.05f;

    public float currentGraphicAngle;

    /// <summary>
    /// Starts true; Jump clears it and CheckIfCoinHasLanded sets it again, so the landing sound
    /// plays once per jump.
    /// </summary>
    private bool coinIsLanded = true;

    public float MaxYvel = 5.0f;

    public float TimeUntilDeath = 0.5f;
    public float DeathVel = 2000.0f;

    public bool alive = false;

    /// <summary>
    /// targetRatio is the steering input and currentRatio its smoothed value; yaw is currentRatio
    /// times MaxAngle, so 0.5 with the default 90 gives 45 degrees.
    /// </summary>
    public float targetRatio;
    public float currentRatio;

    private float currentForwardSpeed;
    /// <summary>
    /// Degrees of graphic roll per unit of forward speed per second; with the defaults 100 / 10 =
    /// 10, so at speed 10 the graphics turn 100 degrees per second. It stays zero until Reset or
    /// ResetForwardSpeed sets it.
    /// </summary>
    private float coinRotateSpeedFactor;

    /// <summary>
    /// Makes StopCoinSound act only once until Reset clears it.
    /// </summary>
    private bool coinFailed = false;

    public Accelerator currentAccelerator;
    private float turningSoundTime = 0.0f;

    private float turningSoundTimeMax = 2f;
    /// <summary>
    /// Latch for the turning sound: it is cleared when the sound plays and set again only once the
    /// yaw is back within 10 degrees of straight, so holding a turn does not replay it.
    /// </summary>
    private bool shouldTurn = true;

    public static Coin Instance { get; private set; }
    public float OriginalForwardSpeed { get; private set; }

    public event EventHandler Died;
    public event EventHandler ChangedSkin;
    public event EventHandler CoinLanded;
    public event EventHandler Falling;

    public event EventHandler ReachedFinishLine;
    public event EventHandler<ValueArgs<GameObject>> CollidedWithObstacle;
    public event EventHandler<ValueArgs<Segment>> EnteringSegment;
    public event EventHandler<ValueArgs<Segment>> LeavingSegment;

    /// <summary>
    /// Empty default delegates let these be invoked with no subscribers.
    /// </summary>
    public event Action<CollectableCoin> CoinCollected = delegate { };

    public event Action<bool> Reseting = delegate { };

    private void Awake()
    {
        Body = GetComponent<Rigidbody>();
        // Captured before anything can change CoinForwardSpeed, giving Reset and ResetForwardSpeed
        // a fixed baseline.
        OriginalForwardSpeed = CoinForwardSpeed;
        Instance = this;
    }

    public void SetNewModelAndMaterial()
    {
        Material coinMaterial = SkinsState.instance.skinsData.GetCurrentMaterial();
        Mesh coinMesh = SkinsState.instance.skinsData.GetCurrentMesh();

        MaterialAndMeshHolder.GetComponent<MeshFilter>().mesh = coinMesh;
        MaterialAndMeshHolder.GetComponent<MeshRenderer>().material = coinMaterial;

        this.Raise(ChangedSkin);
    }

    public void SetCoinAlive(bool value)
    {
        alive = value;
    }

    public void ResetForwardSpeed()
    {
        CoinForwardSpeed = OriginalForwardSpeed;
        currentForwardSpeed = OriginalForwardSpeed;
        coinRotateSpeedFactor = CoinRotateSpeed / OriginalForwardSpeed;
    }

    /// <summary>
    /// Clears motion, steering and sound state but leaves alive and the transform alone; callers
    /// pair it with ResetTransform and Activate. FreezeRotation undoes the free rotation that
    /// HitObstacle allows.
    /// </summary>
    public void Reset()
    {
        Debug.Log("Coin::Resetting::Physics");

        Body.velocity = Vector3.zero;
        Body.angularVelocity = Vector3.zero;
        Body.constraints = RigidbodyConstraints.FreezeRotation;

        coinRotateSpeedFactor = CoinRotateSpeed / OriginalForwardSpeed;

        currentRatio = 0;
        targetRatio = 0;

        coinFailed = false;

        ToggleTrailRenderer(true);
    }
    

    public void ResetTransform(Vector3 position)
    {
        Debug.Log("Coin::Resetting::Transform");
        transform.position = position;
        transform.rotation = Quaternion.identity;
    }

    public void Activate()
    {
        Debug.Log("Coin::Activating");
        alive = true;
    }

    private void FixedUpdate()
    {
        FixedUpdateStep();
        FadePassedObstacles();
    }

    /// <summary>
    /// Casts one ray backward from VisibilityMarker. If the first thing hit is an Enemy not yet
    /// marked with FadedObstacle, each child renderer gets its own copy of FadedObstacleMaterial,
    /// tinted with its old colour at alpha 0.2.
    /// </summary>
    private void FadePassedObstacles()
    {
        if (!alive)
            return;

        Ray ray = new Ray(VisibilityMarker.position, Vector3.back);
        RaycastHit hit;

        if (!Physics.Raycast(ray, out hit))
            return;

        Collider collider = hit.collider;

        if (!collider.CompareTag("Enemy"))
            return;

        // The FadedObstacle marker stops an obstacle from being faded again on later steps.
        if (collider.GetComponent<FadedObstacle>() != null)
            return;

        var renderers = collider.GetComponentsInChildren<Renderer>();

        foreach(var renderer in renderers)
        {
            Debug.LogFormat("Fading::{0}", renderer.name);

            collider.gameObject.AddComponent<FadedObstacle>();
            var materialColor = renderer.sharedMaterial.color.SetAlpha(0.2f);

            // A fresh material with copied shader and properties keeps the colour change off the
            // shared FadedObstacleMaterial and off other obstacles.
            var fadedMaterialInstance = new Material(FadedObstacleMaterial.shader);
            fadedMaterialInstance.CopyPropertiesFromMaterial(FadedObstacleMaterial);
            renderer.material = fadedMaterialInstance;
            renderer.material.SetColor("_Color", materialColor);
        }
    }

    private void Update()
    {
        // With more than one active screen, the sound and ground checks are skipped.
        if (LevelInterfaceManager.Instance.activeScreens.Count > 1)
            return;

        turningSoundTime += Time.deltaTime;

        // eulerAngles.y lies in 0 to 360, so this window means turned more than 25 degrees either
        // way; a yaw of -45 reads as 315 and counts.
        if (transform.rotation.eulerAngles.y > 25f && transform.rotation.eulerAngles.y < 335f)
        {
            if (shouldTurn)
            {
                SingletonLoad<SoundManager>.Instance.PlayRandomSound("CoinTurn", 2);
                SingletonLoad<SoundManager>.Instance.SetSourcePitch(0.5f);
                turningSoundTime = 0.0f;
                shouldTurn = false;
            }
        }
        else
        {
            SingletonLoad<SoundManager>.Instance.SetSourcePitch(1.0f);
        }

        if(transform.rotation.eulerAngles.y > 350f ||
            transform.rotation.eulerAngles.y < 10f)
        {
            shouldTurn = true;
        }

        CheckIfAliveOnGround();
    }

    /// <summary>
    /// Stops the roll sound when the HUD is hidden. Otherwise, if a downward ray finds something
    /// and the source is idle, it restarts the roll loop; the idle check covers any clip on that
    /// source, not only CoinRoll.
    /// </summary>
    public void CheckIfAliveOnGround()
    {
        if (LevelInterfaceManager.Instance.activeScreens.Count > 1)
            return;

        if (!alive)
            return;

        if (!LevelInterfaceManager.Instance.LevelHud.activeSelf)
        {
            if (SingletonLoad<SoundManager>.Instance.GetAudioSource().isPlaying)
                SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");

            return;
        }

        Ray ray = new Ray(transform.position, Vector3.down);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit) && alive && !SingletonLoad<SoundManager>.Instance.GetAudioSource().isPlaying)
        {
            SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
        }
    }

    private void FixedUpdateStep()
    {
        if (!alive)
            return;

        // The target only changes while pressing, so releasing the stick keeps the last heading.
        if (InputListener.mouseDown && Joystick.Instance.Connected)
            targetRatio = Joystick.Instance.MoveVecNormal.x;

        // Exponential approach to the target: with AngleLerp 5 and a 0.02 s step the factor is
        // 0.1, so going from 0 toward 1 the ratio reads 0.1, 0.19, 0.271.
        currentRatio += (targetRatio - currentRatio) * Mathf.Clamp01(AngleLerp * Time.fixedDeltaTime);
        transform.rotation = Quaternion.Euler(0, currentRatio * MaxAngle, 0);

        Vector3 newVel = transform.forward * currentForwardSpeed;

        // Horizontal velocity comes from heading and speed; vertical velocity is kept from physics
        // but clamped to plus or minus MaxYvel, which bounds jumps and falls.
        newVel.y = Mathf.Clamp(Body.velocity.y, -MaxYvel, MaxYvel);
        Body.velocity = newVel;

        RotateGraphics();
        // Speed is recomputed after it is used, so an accelerator change takes effect on the next
        // step.
        currentForwardSpeed = CalculateForwardSpeed();
    }

    public void RotateGraphics()
    {
        currentGraphicAngle += coinRotateSpeedFactor * currentForwardSpeed * Time.fixedDeltaTime;
        currentGraphicAngle = (currentGraphicAngle > 360) ? currentGraphicAngle - 360 : currentGraphicAngle;
        graphics.localEulerAngles = new Vector3(currentGraphicAngle, 0, 0);
    }

    /// <summary>
    /// An accelerator sets speed outright. Without one, a boosted speed loses DecelDragFactor of
    /// itself each step, 20 becoming 19 then 18.05, and once at or below CoinForwardSpeed this
    /// returns that base value.
    /// </summary>
    private float CalculateForwardSpeed()
    {
        if (currentAccelerator != null)
            return currentAccelerator.ForwardSpeed;
        else if (currentForwardSpeed > CoinForwardSpeed)
            return currentForwardSpeed - DecelDragFactor * currentForwardSpeed;
        else
            return CoinForwardSpeed;
    }

    /// <summary>
    /// Each handler returns early unless the collider carries its component.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        HandleFinishLine(other);
        HandleStartSegment(other);
        HandleEndSegment(other);
        HandleCollectable(other);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Enemy"))
            HitObstacle(collision.gameObject);
    }

    /// <summary>
    /// Acts only while alive, so only the first hit counts. It frees rotation and drag so the body
    /// tumbles, pushes it along the line from the coin toward the obstacle, and schedules Fall
    /// after TimeUntilDeath seconds.
    /// </summary>
    public void HitObstacle(GameObject entity)
    {
        if (alive)
        {
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            SingletonLoad<SoundManager>.Instance.PlayRandomSound("HitObstacle", 4);
            CameraController.Instance.StartShakeCamera(1.0f, 2);
            Body.drag = 0;
            Body.constraints = RigidbodyConstraints.None;
            alive = false;
            SendDeltaEvent.LogObstacleInfo(entity.name);

            Vector3 dir = (entity.transform.position - transform.position).normalized;

            Body.AddForce(dir * DeathVel);
            Invoke("Fall", TimeUntilDeath);

            this.Raise(CollidedWithObstacle, new ValueArgs<GameObject>(entity));

            SingletonLoad<SoundManager>.Instance.PlayVibration(HapticTypes.Failure);

        }
    }

    /// <summary>
    /// Ends the run with no physics change, raising Died and then Falling at once.
    /// </summary>
    public void SetFreeFalling()
    {
        Debug.Log("Coin::Free Falling");
        alive = false;
        SendDeltaEvent.LogObstacleInfo(string.Empty);
        this.Raise(Died);
        this.Raise(Falling);
    }

    public void StopCoinSound()
    {
        if (!coinFailed)
        {
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            coinFailed = true;
        }
    }

    public void Fall()
    {
        Debug.Log("Coin::Fall");
        // Removes every pending Invoke on this component.
        CancelInvoke();
        this.Raise(Died);
    }

    public void Fall2()
    {
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("FallGround");
    }

    public void RegisterEntered()
    {
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("LevelFinished");
    }

    /// <summary>
    /// Passing null drops the override, letting CalculateForwardSpeed decay speed back to
    /// CoinForwardSpeed.
    /// </summary>
    public void SetAccelerator(Accelerator accelerator = null)
    {
        currentAccelerator = accelerator;
    }

    public void CheckIfCoinHasLanded(Accelerator accelerator = null)
    {
        if (!coinIsLanded)
        {
            coinIsLanded = true;
            SingletonLoad<SoundManager>.Instance.PlayRandomSound("Land", 3);
            SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
        }
    }

    public void Jump()
    {
        SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("Jump");
        coinIsLanded = false;
    }

    /// <summary>
    /// Segment triggers disable their own collider so each fires once; GetComponentInParent also
    /// checks the trigger's own object.
    /// </summary>
    private void HandleEndSegment(Collider other)
    {
        SegmentEnd segmentEnd = other.GetComponent<SegmentEnd>();

        if (segmentEnd == null)
            return;

        var parentSegment = other.GetComponentInParent<Segment>();

        if (parentSegment == null)
            return;

        Debug.LogFormat("Coin::Leaving Segment::{0}", parentSegment.name);
        other.enabled = false;
        this.Raise(LeavingSegment, new ValueArgs<Segment>(parentSegment));
    }

    private void HandleStartSegment(Collider other)
    {
        SegmentStart segmentStart = other.GetComponent<SegmentStart>();

        if (segmentStart == null)
            return;

        var parentSegment = other.GetComponentInParent<Segment>();

        if (parentSegment == null)
            return;

        Debug.LogFormat("Coin::Entering Segment::{0}", parentSegment.name);
        other.enabled = false;
        this.Raise(EnteringSegment, new ValueArgs<Segment>(parentSegment));
    }

    /// <summary>
    /// Clearing alive stops FixedUpdateStep from driving the body.
    /// </summary>
    private void HandleFinishLine(Collider other)
    {
        var finishLine = other.GetComponent<FinishLine>();

        if (finishLine == null)
            return;

        alive = false;
        this.Raise(ReachedFinishLine);
    }

    /// <summary>
    /// Hands the collectable to CoinCollected listeners; this method itself neither removes nor
    /// disables it.
    /// </summary>
    private void HandleCollectable(Collider other)
    {
        CollectableCoin coin = other.GetComponent<CollectableCoin>();

        if (coin == null)
            return;

        CoinCollected(coin);
        SingletonLoad<SoundManager>.Instance.PlayVibration(HapticTypes.MediumImpact);
    }

    public void ToggleTrailRenderer(bool value)
    {
        TrailRenderer.SetActive(value);
    }

    public void RaiseCoinLanded()
    {
        this.Raise(CoinLanded);
    }

    public Vector3 GetCurrentVelocity()
    {
        return Body.velocity;
    }
}
