/*
 * Makes a tail object trail a followed transform a few physics steps behind, replaying that
 * target's recorded position and rotation plus the player coin's graphics rotation. Initialize
 * must run before SetGhost or GetWidth, because it caches the components and base colour they use.
 * StartFollowing turns on FixedUpdate, which fills a four-slot ring buffer and then eases toward
 * the oldest slot while overwriting that slot with the current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinTail : MonoBehaviour
{
	public Transform coinTailBody;

	private float followSpeed = 30f;
	private int followStatesThreshold = 3;
	private float meshWidth;

	private MeshRenderer coinTailMesh;
	private Collider collider;
	private Rigidbody body;
	private Color materialColor;

	private bool isFollowing;
	private Coin playerCoin;
	private Transform coinToFollow;
	private Vector3 distanceFromPlayer;
	private int statesAssignPoint;
	/// <summary>
	/// Ring buffer of followStatesThreshold + 1 states; statesAssignPoint is the oldest slot, the
	/// next one to read and overwrite.
	/// </summary>
	private List<CoinTailState> storedStates = new List<CoinTailState>();
	private bool isGhost;

	void Start ()
	{
	}

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void Initialize()
	{
		coinTailMesh = coinTailBody.GetComponent<MeshRenderer>();
		meshWidth = coinTailMesh.bounds.extents.z;
		materialColor = coinTailMesh.sharedMaterial.color;
		collider = coinTailBody.GetComponent<Collider>();
		body = coinTailBody.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Sets the tail position.
	/// </summary>
	/// <param name="position">Position.</param>
	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	/// <summary>
	/// Gets the width.
	/// </summary>
	/// <returns>The width.</returns>
	public float GetWidth()
	{
		return meshWidth;
	}

	/// <summary>
	/// Sets the ghost.
	/// </summary>
	/// <param name="toggle">If set to <c>true</c> ghost mode is enabled.</param>
	/// <param name="transparency">Transparency.</param>
	public void SetGhost(bool toggle, float transparency = 1f)
	{
		// Both branches set alpha to transparency, with RGB from the colour cached in Initialize;
		// the change is made on the shared material, so every renderer sharing it changes too.
		if (toggle)
		{
			isGhost = true;
			body.detectCollisions = false;
			body.useGravity = false;
			collider.enabled = false;
			coinTailMesh.sharedMaterial.color = new Color(materialColor.r, materialColor.g, materialColor.b, transparency);
		}
		else
		{
			isGhost = false;
			body.detectCollisions = true;
			body.useGravity = true;
			collider.enabled = true;
			coinTailMesh.sharedMaterial.color = new Color(materialColor.r, materialColor.g, materialColor.b, transparency);
		}
	}

	void FixedUpdate ()
	{
		if (!isFollowing)
			return;


		// Adds one state per step until the buffer holds 4; the step that adds the fourth state
		// also runs the block below.
		if (storedStates.Count <= followStatesThreshold )
		{
			storedStates.Add(new CoinTailState(coinToFollow.position, coinToFollow.rotation, playerCoin.graphics.rotation));
		}

		if (storedStates.Count > followStatesThreshold )
		{
			// Chases the state recorded three steps earlier: step 4 reads slot 0 (recorded on step
			// 1), and step 5 reads slot 1 (recorded on step 2). The blend factor is 30 ×
			// fixedDeltaTime, which is 0.6 with a 0.02 s step.
			transform.position = Vector3.Lerp(transform.position, storedStates[statesAssignPoint].position, followSpeed * Time.fixedDeltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation, storedStates[statesAssignPoint].rotation, followSpeed * Time.fixedDeltaTime);

			coinTailBody.rotation = Quaternion.Lerp (coinTailBody.rotation, storedStates [statesAssignPoint].rollRotation, followSpeed * Time.fixedDeltaTime);

			storedStates[statesAssignPoint] = new CoinTailState(coinToFollow.position, coinToFollow.rotation, playerCoin.graphics.rotation);
			statesAssignPoint++;

			if (statesAssignPoint == storedStates.Count)
				statesAssignPoint = 0;
		}

		// While ghosted, the body is pinned back to the tail's origin on every step.
		if (isGhost)
			coinTailBody.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Starts the following.
	/// </summary>
	/// <param name="coinToFollow">Coin to follow.</param>
	public void StartFollowing(Coin coin, Transform coinToFollow)
	{
		SetPosition(coinToFollow.position);
		this.coinToFollow = coinToFollow;
		playerCoin = coin;

		isFollowing = true;
	}

	/// <summary>
	/// Stops the following.
	/// </summary>
	public void StopFollowing()
	{
		// The next follow refills the buffer before the tail moves again.
		storedStates.Clear();

		isFollowing = false;
	}

	/// <summary>
	/// Restarts the following.
	/// </summary>
	public void RestartFollowing()
	{
		transform.rotation = Quaternion.identity;
		SetPosition(coinToFollow.position);
		coinTailBody.rotation = Quaternion.identity;
		coinTailBody.localPosition = Vector3.zero;
		SetGhost(true, 1f);
		isFollowing = true;
	}
}
