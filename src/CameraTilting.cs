using System;
using UnityEngine;

[Serializable]
public class CameraTilting
	: MonoBehaviour
{
	public Transform rotPoint;
	public Transform cameraLocator;
	[NonSerialized]
	public static float ballPosZ;
	[NonSerialized]
	static float shakeTimer;
	[NonSerialized]
	static float shakeInvDuration;
	[NonSerialized]
	static float shakeAmount;
	[NonSerialized]
	static float shakeSpeed;
	/// <summary>
	/// Horizontal x offset for this frame, used as the target x in both views.
	/// </summary>
	private float shaker;
	public bool goalView;
	[NonSerialized]
	public static CameraTilting instance;
	private bool paused;
	public virtual void Start()
	{
		// The first instance to start stays the shared instance; later ones do not replace it.
		if (!instance)
		{
			instance = this;
		}
	}

	public CameraTilting() : base()
	{
		this.goalView = true;
	}

	static CameraTilting()
	{
	}

	public virtual void OnEnable()
	{
		CameraTilting.shakeTimer = 0;
		this.goalView = true;
	}

	public virtual bool AmIShaking()
	{
		return this.shaker != 0;
	}

	public virtual void Pause(bool val)
	{
		this.paused = val;
	}

	public virtual void Update()
	{
		if (paused)
		{
			return;
		}
		float yOffset = -1f;
		if (StateManager.instance.narrowScreen)
		{
			yOffset = 0;
		}
		float yVal = cameraLocator.position.y + yOffset+ Mathf.Cos(ballPosZ);
		// As the timer falls from 1 to 0 the sine completes shakeSpeed full cycles, while
		// amplitude shrinks with the timer, so the shake fades out.
		this.shaker = Mathf.Sin(shakeTimer * shakeSpeed * 3.14159f * 2f) * shakeTimer * shakeAmount;
		// More than one ball in play forces the goal view even after GameView was called.
		if (this.goalView || GameState.ballSpawner.ballsInPlay > 1)
		{
			this.GoalView();
		}
		else
		{
			// Easing by deltaTime times 5 moves the camera part of the way toward the target each
			// frame instead of snapping.
			this.transform.position = Vector3.Lerp(base.transform.position, new Vector3(this.shaker, yVal, ballPosZ * 1.4f), Time.deltaTime * 5);
		}
		Vector3 turn = this.rotPoint.TransformDirection(Vector3.forward);
		Vector3 tilt = this.rotPoint.position - this.transform.position;
		// Aims at rotPoint with rotPoint's forward as the up vector, so the camera rolls as
		// rotPoint rotates.
		this.transform.rotation = Quaternion.LookRotation(tilt, turn);
		// Clamping at 0 stops the shake, making shaker 0 and AmIShaking false.
		shakeTimer = Mathf.Max(shakeTimer - Time.deltaTime * shakeInvDuration, 0);
	}

	public virtual void GameView()
	{
		this.goalView = false;
	}

	public virtual void GoalView()
	{
		if (!this.goalView)
		{
			this.goalView = true;
		}
		float yOffset = 0;
		if (StateManager.instance.narrowScreen)
		{
			yOffset = 1f;
		}
		float yVal = cameraLocator.position.y + 0.12f+yOffset;
		// With no ball in play a higher fixed height is used and the narrow-screen offset is
		// dropped.
		if (GameState.ballSpawner.ballsInPlay < 1)
		{
			yVal = cameraLocator.position.y + 1.3f;
		}
		this.transform.position = Vector3.Lerp(base.transform.position, new Vector3(this.shaker, yVal, 0), Time.deltaTime * 5);
	}

	public static void  Shake(float duration, float amount, float speed)
	{
		CameraTilting.shakeTimer = 1f;
		CameraTilting.shakeInvDuration = 1f / duration;
		CameraTilting.shakeAmount = amount;
		CameraTilting.shakeSpeed = speed;
	}

	public virtual void Main()
	{
	}
}
