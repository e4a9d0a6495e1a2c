/*
 * Pushes an enemy car toward -z by applying enemyDir as an acceleration each physics step, with
 * its z set to -FinalSpeed. FinalSpeed comes from one of several modes. Normal cruise uses
 * EditableSpeed, which steps up after each OnSpeedUp. A touch boost ramps toward MaxSpeedLimiter.
 * A back hit eases toward backHitSpeed and then toward sideHitSpeed. Player destruction eases the
 * speed to zero. Listeners follow the enable state, so a deactivated enemy receives no
 * notifications, and reaching z ≤ -5 deactivates it.
 */
using UnityEngine;
public class EnemyBehaviour : MonoBehaviour
{
	public const float SMOOTH_STOP = 0.02f;
	public const float TIME_THRESHOLD = 1;
	public const float TIME_TO_STOP = 0.5f;

	public float EditableTouchSpeed;
	public float MaxSpeed;
	public float FinalSpeed;

	public GameObject ShadowTexture;

	private RaycastHit hit;
	private Vector3 lastEnemyPos;
	private Vector3 enemyDir;
	private float timeForStop;
	private float timeForNormalize;
	private float timeForSpeed;
	private float timeForMaxSpeed;
	private float touchStartSpeed;
	private bool touchedScreen;
	private bool CanIncrementSpeed;
	private bool playerDestroyed;
	private bool playerHitBack;
	private bool returnToNormal;

	public float EditableSpeed = 10.0f;
	public float Speed = 10.0f;
	public float SpeedIncrement = 5.0f;
	public float MaxSpeedLimiter = 25.0f;
	private float backHitSpeed = 5.0f;
	private float sideHitSpeed = 10.0f;

	void Start ()
	{
		MaxSpeed = MaxSpeedLimiter;
		timeForSpeed = 0;
		timeForMaxSpeed = 0;

		// enemyDir is recomputed at the end of every FixedUpdate, so this Start value only covers
		// the first step.
		enemyDir = new Vector3(0, 0, -FinalSpeed);
		CanIncrementSpeed = false;

		lastEnemyPos = transform.position;
	}

	void OnEnable ()
	{
		ShadowTexture.SetActive (true);
		NotificationCenter.defaultCenter.addListener (OnTouchedScreen, NotificationType.OnTouchedScreen);
		NotificationCenter.defaultCenter.addListener (OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener (OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener (OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
	}

	void OnDisable ()
	{
		NotificationCenter.defaultCenter.removeListener (OnTouchedScreen, NotificationType.OnTouchedScreen);
		NotificationCenter.defaultCenter.removeListener (OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener (OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener (OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
	}

	void LateUpdate()
	{
		Vector3 currPos = transform.position;
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		// This raycasts forward over the distance moved since the last clear check. A Player hit
		// snaps z to 5. lastEnemyPos advances only when the ray hits nothing, so after any hit the
		// next check spans from the older position.
		float distance = Vector3.Distance(lastEnemyPos, currPos);
		if( distance > 0)
		{
			if (Physics.Raycast(currPos, direction, out hit, distance))
			{
				if (hit.transform.tag == "Player")
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, 5.0f);
				}
			}
			else
			{
				lastEnemyPos = currPos;
			}
		}

	}

	void FixedUpdate ()
	{
		if(!playerDestroyed)
		{
			// ForceMode.Acceleration ignores the rigidbody's mass.
			transform.rigidbody.AddForce(enemyDir, ForceMode.Acceleration);

			if (!playerHitBack && !returnToNormal)
			{
				if (touchedScreen)
				{
					// The ceiling is raised once Speed reaches it. For example, Speed 25 with an
					// increment of 5 gives a ceiling of 30.
					if (Speed >= MaxSpeedLimiter)
					{
						MaxSpeedLimiter = Speed + SpeedIncrement;
					}
					
					// Raising MaxSpeed zeroes the timer, so the ramp restarts from the current
					// FinalSpeed at the check below.
					if (MaxSpeedLimiter > MaxSpeed)
					{
						MaxSpeed = MaxSpeedLimiter;
						timeForMaxSpeed = 0;
					}
					
					if (timeForMaxSpeed == 0)
					{
						touchStartSpeed = FinalSpeed;
					}
					timeForMaxSpeed += Time.deltaTime;
					
					if (timeForMaxSpeed < TIME_THRESHOLD)
					{
						// Ramps over one second from the speed at the ramp's start to the ceiling, e.g.
						// 10 to 25 at t = 0.5 gives 17.5.
						EditableTouchSpeed = Mathf.Lerp(touchStartSpeed, MaxSpeedLimiter, timeForMaxSpeed);
					}
					else
					{
						// After one second MaxSpeed takes the ramp's last computed value.
						MaxSpeed = EditableTouchSpeed;
					}
				}
				else
				{
					timeForMaxSpeed = 0;
					EditableTouchSpeed = 0;
				}
				
				if (CanIncrementSpeed)
				{
					if (!touchedScreen)
					{
						// Without touch the step is spread over one second. For example, Speed 10
						// with an increment of 5 gives 12 at 0.4 s, and at 1 s Speed becomes 15
						// and the flag clears.
						timeForSpeed += Time.deltaTime;
						
						if (timeForSpeed < TIME_THRESHOLD)
						{
							EditableSpeed = Mathf.Lerp(Speed, Speed + SpeedIncrement, timeForSpeed);
						}
						else
						{
							Speed += SpeedIncrement;
							timeForSpeed = 0;
							CanIncrementSpeed = false;
						}
					}
					else
					{
						// While touching, the step is applied at once to both speeds.
						EditableSpeed += SpeedIncrement;
						Speed += SpeedIncrement;
						CanIncrementSpeed = false;
					}
				}
				
				if(touchedScreen)
				{
					FinalSpeed = EditableTouchSpeed;
				}
				else
				{
					FinalSpeed = EditableSpeed;
				}
				
			}
			else if(!returnToNormal)
			{
				// The timer advances 0.02 per physics step rather than per second, so the slowdown
				// ends after 50 steps. The velocity is also set directly to the current direction.
				timeForStop += SMOOTH_STOP;
				
				if(timeForStop < TIME_THRESHOLD)
				{
					FinalSpeed = Mathf.Lerp(FinalSpeed, backHitSpeed, timeForStop);
					transform.rigidbody.velocity = enemyDir;
				}
				else if(timeForStop >= TIME_THRESHOLD)
				{
					// The handoff to returnToNormal starts the blend toward sideHitSpeed. When
					// that blend finishes, returnToNormal is cleared and cruise control resumes.
					playerHitBack = false;
					returnToNormal = true;
					timeForStop = 0.0f;
				}
			}
			else if(!playerHitBack)
			{
				timeForNormalize += SMOOTH_STOP;
				
				if(timeForNormalize < TIME_THRESHOLD)
				{
					FinalSpeed = Mathf.Lerp(FinalSpeed, sideHitSpeed, timeForNormalize);
				}
				else
				{
					timeForNormalize = 0;
					returnToNormal = false;
				}
			}
		}
		else
		{
			transform.rigidbody.velocity = enemyDir;
			// Inside FixedUpdate, deltaTime is the fixed step, so the timer reaches TIME_TO_STOP
			// only after 25 seconds. Until then each step lerps FinalSpeed toward 0.
			timeForStop += Time.deltaTime * SMOOTH_STOP;
			
			if(timeForStop < TIME_TO_STOP)
			{
				FinalSpeed = Mathf.Lerp(FinalSpeed, 0, timeForStop);
			}
		}

		// The value is negated so that a positive FinalSpeed moves the car toward -z.
		enemyDir.z = -FinalSpeed;

		if(transform.position.z <= -5)
		{
			OnBecameInvisible();
		}
	}

	/// <summary>
	/// Unity calls this when the renderer leaves every camera, and FixedUpdate also calls it at z ≤
	/// -5. Either way velocities are zeroed and the object is deactivated.
	/// </summary>
	void OnBecameInvisible ()
	{
		transform.rigidbody.velocity = Vector3.zero;
		transform.rigidbody.angularVelocity = Vector3.zero;
		this.gameObject.SetActive(false);
	}

	public void Destroyed()
	{
		ShadowTexture.SetActive(false);
		transform.Rotate (Vector3.up, 0.0f, Space.Self);
		// Freeing the constraints, enabling gravity and applying a (150,150,0) impulse throws the
		// car up and to +x.
		transform.rigidbody.constraints = RigidbodyConstraints.None;
		transform.rigidbody.isKinematic = false;
		transform.rigidbody.useGravity = true;
		transform.rigidbody.AddForce(new Vector3(150, 150, 0), ForceMode.Impulse);
	}

	public void ForceSide ()
	{
		// An 80-unit impulse pushes the car toward +x.
		transform.rigidbody.AddForce (new Vector3 (80,0,0), ForceMode.Impulse);
	}

	#region Property Controllers
	/* ***************** Property Notifications ***************** */
	public bool PlayerIsDead
	{
		get { return playerDestroyed; }
		set{ playerDestroyed = value; }
	}

	public bool TouchedScreen
	{
		get { return touchedScreen; }
		set{ touchedScreen = value; }
	}
	/* *************** END Property Notifications *************** */
	#endregion

	void OnTouchedScreen(Notification note)
	{
		BoolNotification newNote = note as BoolNotification;
		touchedScreen = newNote.varBool;
	}

	void OnSpeedUp(Notification note)
	{
		// The notification must be a FloatNotification. Its value becomes the step size, raises
		// both hit target speeds, and arms one increment that FixedUpdate applies.
		FloatNotification newNote = note as FloatNotification;
		SpeedIncrement = newNote.varFloat;

		backHitSpeed += SpeedIncrement;
		sideHitSpeed += SpeedIncrement;
		CanIncrementSpeed = true;
	}

	void OnPlayerDestroyed(Notification note)
	{
		playerDestroyed = true;
	}

	void OnPlayerHitFromBack(Notification note)
	{
		// Back hits are ignored after destruction and while the post-hit blend is running.
		if(!playerDestroyed && !returnToNormal)
		{
			playerHitBack = true;
		}
	}
}
