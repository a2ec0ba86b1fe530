/*
 * Animates a transform's local position, rotation and scale between set endpoints along an
 * AnimationCurve once the follow target of Coin.Instance comes within a randomized distance along
 * z. Reset runs on every enable. It draws new random offsets, a dud flag and a start ratio, sets
 * the object to the pose for that ratio, and restores the child collider states captured in Awake.
 * FixedUpdate polls the distance, and Activate then starts a Timer component whose ratio drives
 * the curve on each step. The timer's completion event finishes a non-repeating move at the end
 * pose.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mover : MonoBehaviour
{
    private bool initialized;

    private Vector3 startPos;
    private Vector3 startRot;
    private Vector3 startScale;

    private Vector3 currentStartPos;
    private Vector3 currentStartRot;
    private Vector3 currentStartScale;

    private float currentActivationDistance;

    private bool active;
    private bool complete;

    public Vector3 RotMod;
    public Vector3 PosMod;
    public Vector3 ScaleMod;

    public Vector3 MoveStartPos;
    public Vector3 MoveEndPos;
    public Vector3 StartRotation;
    public Vector3 EndRotation;
    public Vector3 StartScale;
    public Vector3 EndScale;

    public float ActivationDistance = 6.0f;
    public float ActivationDistMod;

    public AnimationCurve Curve;
    public bool moving;
    public bool Repeat;

    public float MoveDuration;
    public float MoveDurationMod;

    public bool Reverse;

    private Timer timer;

    public float DudChance;
    public bool IsDud;

    public float StartRatio;
    public float StartRatioMod;

    public bool DisableColliderOnActivation;

	private float currentStartRatio;

	/// <summary>
	/// Captured once in Awake, so the enabled flags kept are those at Awake time; Reset writes them
	/// back and activation may turn all of them off.
	/// </summary>
	public List<ColliderState> ColliderStates { get; private set; }

	public class ColliderState
	{
		public Collider Target;
		public bool InitialEnabled;

		public ColliderState(Collider target, bool enabled)
        {
			Target = target;
			InitialEnabled = enabled;
		}
	}

    public void Awake()
    {
		ColliderStates = GenerateColliderStates();
	}

    private void OnEnable()
    {
        Reset();
    }

    private void FixedUpdate()
    {
        UpdateFixedStep();
    }

    /// <summary>
    /// Runs once per component: it records the authored local pose as the base that random offsets
    /// are added to, and adds the Timer that later drives the motion.
    /// </summary>
    private void Init()
    {
        initialized = true;
        startPos = transform.localPosition;
        startRot = transform.localEulerAngles;
        startScale = transform.localScale;

        timer = gameObject.AddComponent<Timer>();
        timer.TimerComplete += Timer_TimerComplete;
    }

    /// <summary>
    /// With Repeat set nothing changes here and the move stays active; otherwise it snaps to ratio
    /// 1, and complete stops further distance checks until the next Reset.
    /// </summary>
    private void Timer_TimerComplete()
    {
        if (active)
        {
            if (!Repeat)
            {
                complete = true;
                active = false;
                SetPosition(1);
            }
        }
    }

    public void Activate()
    {
        active = true;

        // Duration is jittered by up to MoveDurationMod either way, so a duration of 2 with a mod
        // of 0.5 gives a value from 1.5 to 2.5.
        timer.Reset(MoveDuration + Random.Range(-MoveDurationMod, MoveDurationMod), currentStartRatio, Repeat);

        AttemptDisableCollider();
    }

    private void UpdateFixedStep()
    {
        if (!initialized)
        {
            return;
        }

        if (active)
        {
            SetPosition(Curve.Evaluate(timer.Ratio()));
        }
        else if (!complete)
        {
            // True whenever this object's world z is less than the activation distance ahead of
            // the target, including once it is behind; a dud never activates and keeps its start
            // pose.
            if (transform.position.z - Coin.Instance.FollowTarget.position.z < currentActivationDistance && !IsDud)
            {
                Activate();
            }
        }
    }

    public void Reset()
    {
        // Rolled again on every Reset, so a DudChance of 0.25 makes about one reset in four a dud.
        IsDud = Random.value < DudChance;
        if (!initialized)
        {
            Init();
        }
        currentStartPos = startPos + new Vector3(Utils.RandomMod(PosMod.x), Utils.RandomMod(PosMod.y), Utils.RandomMod(PosMod.z));
        currentStartRot = startRot + new Vector3(Utils.RandomMod(RotMod.x), Utils.RandomMod(RotMod.y), Utils.RandomMod(RotMod.z));
        currentStartScale = startScale + new Vector3(Utils.RandomMod(ScaleMod.x), Utils.RandomMod(ScaleMod.y), Utils.RandomMod(ScaleMod.z));
        currentActivationDistance = ActivationDistance + Utils.RandomMod(ActivationDistMod);
        active = false;
        complete = false;
        currentStartRatio = StartRatio + Utils.RandomMod(StartRatioMod);
        // The initial pose is the curve evaluated at the randomized start ratio, not at ratio 0.
        SetPosition(Curve.Evaluate(currentStartRatio));

        foreach(var state in ColliderStates)
        {
			state.Target.enabled = state.InitialEnabled;
        }
    }

    private void SetPosition(float ratio)
    {
        // if we want to reverse, invert 0 - 1
        if (Reverse)
        {
            // The flip happens after the curve is evaluated, so a curve value of 0.2 places the
            // object 0.8 of the way from start to end.
            ratio = 1 - ratio;
        }
        // Each channel adds the lerped offset to its randomized base; Vector3.Lerp clamps the
        // ratio to 0..1, so curve overshoot has no effect.
        transform.localPosition = currentStartPos + Vector3.Lerp(MoveStartPos, MoveEndPos, ratio);
        transform.localRotation = Quaternion.Euler(currentStartRot + Vector3.Lerp(StartRotation, EndRotation, ratio));
        transform.localScale = currentStartScale + Vector3.Lerp(StartScale, EndScale, ratio);
    }

    private void AttemptDisableCollider()
    {
        if (!DisableColliderOnActivation)
        {
            return;
        }

        foreach(var state in ColliderStates)
        {
			state.Target.enabled = false;
		}
    }

    /// <summary>
    /// Child objects that are inactive are skipped, because GetComponentsInChildren is called
    /// without includeInactive.
    /// </summary>
    private List<ColliderState> GenerateColliderStates()
    {
        var result = new List<ColliderState>();

        var colliders = GetComponentsInChildren<Collider>();

        foreach(var collider in colliders)
        {
			result.Add(new ColliderState(collider, collider.enabled));
		}

        return result;
	}
}
