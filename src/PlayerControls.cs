using UnityEngine;
using System.Collections;

//This script defines all the rules to control the PLayer Car and its behaviour
public class PlayerControls : MonoBehaviour
{
    //Player General Variables
    public int PlayerLife = 100; //Max health
    /// <summary>
    /// Speed scales only the tilt-driven sideways movement; it has no effect during the intro.
    /// </summary>
    public float Speed = 1.0f; //Horizontal Speed

    //References to Prefabs and Game Objects to show and hide depeding on user's options
    public Camera GameCamera;
    public Transform StartPosition, GamePlayPosition;
    public Transform ExplosionPrefab;
    public GameObject ShadowTexture;
    public ParticleEmitter Engine, SecondEngine;
    public AnimationCurve Curve;

    //Private Variables
    private Vector3 PlayerOriginPos, hitPosition;
    private float totalSteps, step;
    private float halfScreenWidth;
    private float AnimationTimer;
    private float invulnerableTimer;
    /// <summary>
    /// Both the collider re-enable in Update and the Blink coroutine use this value, so the car
    /// stops blinking about when it can be hit again.
    /// </summary>
    private const float INVULNERABLE_MAX_TIME = 6.0f;

    //Flags
    private bool carDestroyed;
    private bool carOnIntro;
    private bool dead;
    private bool restartCar;
    private bool changeToSlowAnimation;

    public float Oscillation = 0.02f; //Offset when the car is moving
    /// <summary>
    /// With 100 health, four back hits (4 × 25) or ten side hits (10 × 10) reach zero; three back
    /// plus three side hits give 105.
    /// </summary>
    public int DamageAmountBack = 25; //Damage when hitting enemy car from back
		public int DamageAmountSide = 10; //Damage when hitting enemy car from side
		
    //Private references
    private Rigidbody PlayerRigidbody; //Physics component
    private Animator[] wheelAnimator; //Animation component

    //Notifications
    private IntNotification receiveHitMessage;
    private Vector3Notification receiveDamageParticle;

    //Use this for initialization
    void Start ()
    {
        hitPosition = Vector3.zero;
        totalSteps = 0;
        // Captured once at Start, so a later screen resize does not change the tilt movement or
        // rotation scale.
        halfScreenWidth = Screen.width * 0.5f;

        AnimationTimer = 0;
        carDestroyed = false;
        carOnIntro = true;
        dead = false;
        changeToSlowAnimation = false;

        // Both notification objects are built once and reused; their fields are overwritten just
        // before each post, so listeners must not keep the object and expect its values to stay.
        receiveDamageParticle = new Vector3Notification (NotificationType.OnPlayerReceiveDamage, hitPosition);
        receiveHitMessage = new IntNotification (NotificationType.OnPlayerHitFromBack, 0); //Create an object to send to subscribers
        PlayerRigidbody = this.gameObject.GetComponent<Rigidbody> (); //We get a reference to the Physics component attached to the player
        wheelAnimator = this.gameObject.GetComponentsInChildren<Animator> ();

        // Paired with the removals in OnDestroy so the center does not call back into a destroyed
        // object.
        NotificationCenter.defaultCenter.addListener (OnTouchedScreen, NotificationType.OnTouchedScreen); //We're going to use this notification
        NotificationCenter.defaultCenter.addListener (OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
    }

    //Function to set at any moment
    public void Init()
    {
        // Init is not called from Start and must run before the intro. Otherwise step stays 0, the
        // intro never finishes, and OnIntroDone is never posted. PlayerOriginPos is also the point
        // a restart returns to.
        PlayerOriginPos = GamePlayPosition.position;
        this.transform.position = StartPosition.position;

        // step turns distance into curve input per second. With 3 units between the two points,
        // step is 0.5 and the curve is read at 1 after 2 seconds. The two points must differ, or
        // step becomes infinite.
        step = 1.5f / Vector3.Distance (PlayerOriginPos, StartPosition.position);
    }

    void OnDestroy()
    {
        NotificationCenter.defaultCenter.removeListener (OnTouchedScreen, NotificationType.OnTouchedScreen); //We're going to use this notification
        NotificationCenter.defaultCenter.removeListener (OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
    }

    //Update is called once per frame
    void Update ()
    {
        if (!carDestroyed) 
        {
            //We move the car at stage with strategical movements
            if (carOnIntro) 
            {
                // The intro ends only when Curve's value reaches 1, so a curve that peaks below 1
                // keeps the car in the intro forever.
                totalSteps += (step * Time.deltaTime);

                //we start the journey
                float sinTime = Curve.Evaluate (totalSteps);

                //we get the point
                this.transform.position = Vector3.Lerp (StartPosition.position, PlayerOriginPos, sinTime);
                // Rocks the car by writing the raw z component, sin(time × 3) × Oscillation, which
                // stays within ±0.02 with the default.
                this.transform.rotation = new Quaternion (this.transform.rotation.x, this.transform.rotation.y, Mathf.Sin (Time.time * 3) * Oscillation, this.transform.rotation.w);

                //if we have finished
                if (sinTime >= 1) 
                {
                    //Send a notification to the game manager to let him know he can create new enemies
                    Notification note = new Notification (NotificationType.OnIntroDone);
                    // Posted once, because carOnIntro is cleared right after and a restart does
                    // not replay the intro.
                    NotificationCenter.defaultCenter.postNotification (note);

                    carOnIntro = false; //The flag is false, we don't need next time we enter to this function
                }
            } 
            else 
            {
                //If the user is pressing left or right
                if (Input.acceleration.x > 0.004f || Input.acceleration.x < -0.004f) 
                {
                    //We move the player in the horizontal axis
											this.transform.position -= new Vector3 ((this.transform.position.x - halfScreenWidth * 0.02f) * Speed * Input.acceleration.x * Time.deltaTime, 0, 0);
                    //We check if the player is not going too far to the left or right edge
                    if (Input.acceleration.x < 0.5f && Input.acceleration.x > -0.5f) 
                    {
                        //Rotation movement
                        this.transform.rotation = new Quaternion (this.transform.rotation.x, Input.acceleration.x * (halfScreenWidth * 0.001f) + (Mathf.Sin (Time.time * 3) * Oscillation), this.transform.rotation.z, this.transform.rotation.w);
                    }
                }

								//Check car is always inside screen
								float minX = -3.5f;
								// Tilt movement has no bound of its own, so this clamp keeps x
								// within ±3.5 world units every frame. The sideways step above is
								// (x − halfScreenWidth × 0.02) × Speed × tilt × deltaTime. For
								// example, width 1080, x 0, Speed 1, tilt 0.1 and a 16 ms frame
								// give −10.8 × 0.1 × 0.016 ≈ −0.017, which is subtracted, so the
								// car moves 0.017 to the right.
								float maxX = 3.5f;

								this.transform.position = new Vector3( Mathf.Clamp (this.transform.position.x, minX, maxX), this.transform.position.y, this.transform.position.z);


							// The collider was disabled in OnPressedPlayAgain and comes back only
							// after 6 s of frames counted here, so no hits register while the car
							// blinks.
							if (restartCar) 
                {
                    invulnerableTimer += Time.deltaTime;
                    if (invulnerableTimer >= INVULNERABLE_MAX_TIME) 
                    {
                        invulnerableTimer = 0;
                        this.transform.collider.enabled = true;
                        restartCar = false;
                    }
                }
								
								// Wheels keep the "hitEnemy" state for just over 2 seconds after a
								// back hit; another back hit inside that window does not restart
								// the count.
								if (changeToSlowAnimation) 
                {          
                    AnimationTimer += Time.deltaTime;
                    if (AnimationTimer > 2)
                    {
                        changeToSlowAnimation = false;
                        AnimationTimer = 0;
                        
                        foreach (Animator wheel in wheelAnimator)
                        {
                            wheel.SetBool ("hitEnemy", false);
                        }
                    }
                }
            }
        }
    }

    //This function is called by the GameManager as soon as the player has touched the screen for the first time
    //This function, as it's  subscribed to the Notification Center, only ask for the notification and, based on it, toggles the engine on/off
    private void OnTouchedScreen(Notification note)
    {
        // The OnTouchedScreen note must be a BoolNotification; as returns null for any other type,
        // and the next line then throws.
        BoolNotification castedNote = note as BoolNotification;
        if (castedNote.varBool) 
        {
            Engine.emit = true;
            // SecondEngine is optional, while Engine is required here and in Destroyed.
            if (SecondEngine != null) 
                SecondEngine.emit = true;
        } 
        else 
        {
            Engine.emit = false;
            if (SecondEngine != null)
                SecondEngine.emit = false;
        }
    }

    //OnCollision detection
    void OnCollisionEnter (Collision collision)
    {
        //Check if the enemy is colliding with the player's car and the player's ship has been destroyed
        if (collision.gameObject.tag == "Enemy" && dead && !carDestroyed) 
        {
            Destroyed (collision.gameObject); //Call the function that destroys the ship
        }

        //Check if the enemy is colliding with the player's car, so if the player's ship has been already destroyed we do not do anything
        else if (collision.gameObject.tag == "Enemy" && !carDestroyed ) 
        {
            //We check all the contact points to get the one where the particle effect will appear in that particular one
            foreach (ContactPoint contact in collision.contacts) 
            {
                // Only the last contact point is kept for the damage particle, while the back or
                // side test below uses the first contact's normal.
                hitPosition = contact.point;
            }

            //Send the notification with the hit position
            receiveDamageParticle.varVector3 = hitPosition;
            NotificationCenter.defaultCenter.postNotification (receiveDamageParticle);

            // A normal pointing against world forward (negative dot product) counts as a hit from
            // the back.
            Vector3 hitPlane = collision.contacts [0].normal; //We check the normal of the contact
            // Every Enemy-tagged object needs an EnemyBehaviour; GetComponent returns null
            // otherwise, and ForceSide throws.
            EnemyBehaviour enemyBehaviour = collision.gameObject.GetComponent<EnemyBehaviour> (); //We get the enemy behaviour

            enemyBehaviour.ForceSide(); //We force that player moves to side movement

            //We check the normal and check if the enemy is hitting the player from the back or not. This is for adding small problems to the user and make the game more challenging
            if (Vector3.Dot (hitPlane, Vector3.forward) < 0) 
            {
                foreach (Animator wheel in wheelAnimator)
                {
                    wheel.SetBool ("hitEnemy", true);
                }
                
                // Starts the 2-second wheel timer that Update checks.
                changeToSlowAnimation = true;

                //Afterwards, call the function that will check health left
                ReceiveDamage (DamageAmountBack, NotificationType.OnPlayerHitFromBack, collision.gameObject);
            } 
            else 
            {
                //Afterwards, call the function that will check health left
                ReceiveDamage (DamageAmountSide, NotificationType.OnPlayerHitFromSide, collision.gameObject);
            }
        }
    }

    private void ReceiveDamage (int damage, NotificationType type, GameObject enemy)
    {
        //Prepare the notification and send it. This notification will call the PlayerHUD when someone has hit the player and show the physical text
        receiveHitMessage.varInt = damage;
        // One message object carries both hit kinds, and its type tells listeners whether the hit
        // came from the back or the side.
        receiveHitMessage.type = type;
        NotificationCenter.defaultCenter.postNotification (receiveHitMessage);

        //Remove damage
        PlayerLife -= damage;

        //Check if the health is below 0 and so the player has been destroyed
        if (PlayerLife <= 0) 
        {
            dead = true; //We set this flag for not destroying the player when gets low into health. We wait actually until next hit to destroy the car to make the gameplay more realistic
            // Destroyed runs on the same hit that takes health to 0 or below. Health can go
            // negative, e.g. 5 − 25 = −20.
            Destroyed (enemy); //Call the function that destroys the ship
        }
    }

    //Funciton that destroys the player. The ligic is to totally disable the player, show the particle effects, stop the sound and notify that the player has been destroyed
    private void Destroyed(GameObject enemy)
    {
        ShadowTexture.SetActive (false);

        // Set before the physics changes so OnCollisionEnter and Update ignore the car from here
        // on.
        carDestroyed = true; //We set the flag to avoid receiving more hits
        foreach (Animator wheel in wheelAnimator) 
        {
            wheel.SetBool ("Dead", true);
        }

        Engine.emit = false; //We disable the engine
        if (SecondEngine != null)
            SecondEngine.emit = false;

        EnemyBehaviour enemyBehaviour = enemy.GetComponent<EnemyBehaviour> ();
        enemyBehaviour.Destroyed ();

        this.transform.Rotate (Vector3.up, 0, Space.Self);

        PlayerRigidbody.constraints = RigidbodyConstraints.None; //We free the ship
        // Only this second assignment stays. Z position is frozen while rotation and X/Y movement
        // are free, so the impulse below can throw and tumble the car.
        PlayerRigidbody.constraints = RigidbodyConstraints.FreezePositionZ; //We set that the ship can not move along the z axis
                
        PlayerRigidbody.useGravity = true; //We enable gravity so it can fall
        // Impulse of 150 upward and 150 toward +X; the Rigidbody's mass decides how far the car
        // flies.
        PlayerRigidbody.AddForce (new Vector3 (150.0f, 150.0f, 0), ForceMode.Impulse); //We add a force to it
        Instantiate (ExplosionPrefab, transform.position, transform.rotation); //We show the explosion particle
        // The engine sound stops here and restarts in OnPressedPlayAgain.
        audio.Stop();

        //Send the notification to the GameManager to start playing the particle
        Notification note = new Notification (NotificationType.OnPlayerDestroyed);
        NotificationCenter.defaultCenter.postNotification (note);
    }
		
    //This function is subscribed to the notificationCenter and will send the notification when the user pressed "Play Again" from the player dead modal. It will restart everything and send a message to the handler to generate enemies again.
    private void OnPressedPlayAgain(Notification note)
    {
        carDestroyed = false;
        dead = false;

        // The collider goes off first so enemies pass through during the 6 s of invulnerability;
        // Update turns it back on.
        this.transform.collider.enabled = false;
        restartCar = true;

        // Hard-coded 100, so restart health does not follow a changed PlayerLife default in the
        // Inspector.
        PlayerLife = 100; //Max health
        // FreezeAll also holds the car still against the gravity enabled in Destroyed, which stays
        // on.
        PlayerRigidbody.constraints = RigidbodyConstraints.FreezeAll; //To avoid that it rotates when hits
        this.transform.rotation = Quaternion.identity;
        // Returns to the point saved in Init; the intro is not replayed.
        this.transform.position = PlayerOriginPos;
        ShadowTexture.SetActive (true);
        foreach (Animator wheel in wheelAnimator)
        {
            wheel.SetBool ("Dead", false);
        }
        audio.Play();
        // Started by name, so Blink must keep that name, and stopping it would need the same
        // string.
        StartCoroutine ("Blink", INVULNERABLE_MAX_TIME);
    }

    /// <summary>
    /// Each cycle is 0.2 s hidden then 0.2 s shown, so 6 s gives 15 cycles. The end check happens
    /// only after the shown phase, so the car always ends visible.
    /// </summary>
    IEnumerator Blink (float duration) {
        float endTime = Time.time + duration;

        while (Time.time < endTime) {
            // Renderers are gathered again each cycle, so children added during the blink also
            // flash.
            Renderer[] rendererers = this.gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < rendererers.Length; ++i) {
                rendererers[i].enabled = false;
            }
        
            yield return new WaitForSeconds(0.2f);

            for (int i = 0; i < rendererers.Length; ++i) {
                rendererers[i].enabled = true;
            }
        
            yield return new WaitForSeconds(0.2f);
        }
    }
}
