/*
 * Controls the player object each physics step. It reads accelerometer, on-screen joystick or
 * InControl input, scales it for ice, sensitivity and play state, caps force and velocity, then
 * moves the camera, points the zombie finder at the nearest living zombie and polls pause on OUYA
 * and Fire TV. Collisions flag ice contact for the next step and play a trampoline sound. On a
 * DeathObj, state becomes 100, the player is replaced by its broken prefab and nearby rigidbodies
 * are pushed away.
 */
using UnityEngine;

public class PlayerScript : BaseGO {
    private GameObject playerShadowHolder;
    private GameObject zombieFinder;
    public float multiplier = 10;
    public float multiplier_mobile = 10;
	public float multiplier_ice;
    public float maxforce = 10;
    public float maxvel = 5;
    public float maxvel_total = 10;
    public float cameraCatchupSpeed = 0.1f;
    public Vector3 cameraOffset = Vector3.zero;
    public float cameraTilt;
    public float camrotMult = 0.5f;
    public float camrotCatchup = 0.1f;
    private Vector3 camTiltOffset = Vector3.zero;

    public GameObject brokenPrefab;
    public float radius = 5.0F;
    public float power = 10.0F;

    private float waitTime = 0;
	private bool isOnIce = false;
    private bool cameraFirstTime;
	private PlayerActions playerActions;
	private Joystick joystick;


	Vector3 FixAcceleration(Vector3 acc) {
		// Rotates raw accelerometer input by the calibration quaternion from preferences before it
		// becomes force.
		return PreferencesScript.inputCalibrationQuaternion * acc;
	}

	void SetupIncontrol() {
		playerActions = new PlayerActions();
	}

	void Start() {
		SetupIncontrol();
        cameraFirstTime = true;
        zombieFinder = null;
        playerShadowHolder = null;
		isOnIce = false;
	}

    void UpdateShadowHolder() {
        Projector proj = GetComponentInChildren<Projector>();
        if (proj != null) {
            proj.transform.position = this.transform.position;
            proj.transform.rotation = Quaternion.LookRotation(Vector3.down);
        }
    }

    void UpdateZombieFinder() {
        // okay, hook up finder if we can find it
        if (zombieFinder == null) {
            zombieFinder = GameObject.Find("ZombieFinderObj");

            if (zombieFinder == null) {
                return;
            }
        }

        // get zombie
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        GameObject nearestZombie = null;
        // Sentinel distance, so any living zombie closer than this replaces it.
        float lastZombieDist = 9999999f;

        foreach (GameObject go in zombies) {
            var zscr = go.GetComponent<ZombieScript>();
            // Each Zombie-tagged object must carry a ZombieScript; dead zombies are skipped.
            if (!zscr.IsAlive()) { continue; }
            var dist = (go.transform.position - gameObject.transform.position).magnitude;
            if (dist < lastZombieDist) {
                lastZombieDist = dist;
                nearestZombie = go;
            }
        }


        // Hidden first, so it stays off when no zombie is alive or the nearest one is within 3
        // units.
        zombieFinder.SetActive(false);
        if (nearestZombie == null) {
            return;
        }

        // zombie is too close to the player, so lets not display it
        if (lastZombieDist < 3) {
            return;
        }


        // show and place the zombie finder
        zombieFinder.SetActive(true);


        var zpos = this.gameObject.transform.position;
        zpos.y += 0.1f;
        zombieFinder.transform.position = zpos;

        // now do the rotation
        var dir = nearestZombie.transform.position - this.gameObject.transform.position;
        // Flattened to the ground plane to keep the marker level; if the zombie were straight
        // above or below, dir would be zero and LookRotation would log a warning and return
        // identity.
        dir.y = 0;

        zombieFinder.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);

    }

	Joystick GetJoystick() {

		GameObject joystickGO = GameObject.Find("RightJoystick");
		if (joystickGO == null) {
			return null;
		}

		return joystickGO.GetComponent<Joystick>();
	}

	void FixedUpdate() {
		float inMultiplier = multiplier;

		var thisGO = this.gameObject;

		if (this.state == 1) {
			return;
		}

		float forceX = Input.GetAxisRaw("Horizontal");
		float forceY = Input.GetAxisRaw("Vertical");

		// fix accelerometer
		Vector3 accVec = FixAcceleration(Input.acceleration);
		// The accelerometer replaces the axis values read above, and the later branches replace it
		// in turn: the on-screen joystick for Joypad control, then the InControl move action on
		// OUYA or Fire TV, with the last match winning.
		forceX = accVec.x * multiplier_mobile;
		forceY = accVec.y * multiplier_mobile;

		if (PreferencesScript.controlMethod == PreferencesScript.ControlMethod.Joypad) {
			joystick = GetJoystick();
			
			if (joystick != null) {
				Debug.Log(joystick.position.ToString());
				forceX = joystick.position.x;
				forceY = joystick.position.y;
			}
		}

        if (SKUHelper.IsOUYA()) {
            forceX = playerActions.moveAction.X;
            forceY = playerActions.moveAction.Y;
        }

        if (SKUHelper.IsFireTV()) {
            forceX = playerActions.moveAction.X;
            forceY = playerActions.moveAction.Y;
        }

 		// is the player on ice?
        if (this.isOnIce) {
            // isOnIce is set by OnCollisionStay and cleared here, so ice scaling lasts only while
            // contact keeps being reported between steps.
            inMultiplier = multiplier_ice;
            isOnIce = false;
        }

        // adjust from preferences
		var sensitivity = TNUtils.ScaleTo(0.5f, 1.5f, 0, 1, PreferencesScript.sensitivity);
		inMultiplier *= sensitivity;
        
		// if not in playfield, then zero them
		if (!LevelControllerScript.IsInPlay()) {
            inMultiplier = 0;
		}

		// Out of play the multiplier is 0, so every input gives zero force.
		forceX *= inMultiplier;
        forceY *= inMultiplier;

		Vector3 force = new Vector3(forceX,0,forceY);
		// Caps the length, not each axis: with maxforce 10, a force of (8,0,8) has length about
		// 11.3 and becomes about (7.07,0,7.07).
		if (force.magnitude > maxforce) {
			force.Normalize();
			force *= maxforce;
		}

		var curvel = thisGO.GetComponent<Rigidbody>().velocity.magnitude;
        // Input adds force only below maxvel, and any speed above maxvel_total is clamped to that
        // length with its direction kept.
        if (curvel < maxvel) {
			thisGO.GetComponent<Rigidbody>().AddForce(new Vector3(force.x * Time.deltaTime, 0, force.z * Time.deltaTime), ForceMode.Force);
        }

		var curvel2 = thisGO.GetComponent<Rigidbody>().velocity.magnitude;
        if (curvel2 > maxvel_total) {
			Vector3 normalizedVel = thisGO.GetComponent<Rigidbody>().velocity;
            normalizedVel.Normalize();
            normalizedVel *= maxvel_total;
			
			thisGO.GetComponent<Rigidbody>().velocity = normalizedVel;
        }


        // ------ Moving the camera
        GameObject cameraGO = GameObject.Find("GameCamera");

		// The first step snaps the camera two units above the target, and later steps close
		// cameraCatchupSpeed of the remaining gap; 0.1 moves it 10% of the way.
		var playerPosInCamSpace = thisGO.GetComponent<Rigidbody>().position + cameraOffset;

        if (cameraFirstTime) {
            cameraFirstTime = false;
            cameraGO.transform.position = playerPosInCamSpace + Vector3.up * 2;
        } else { 
            cameraGO.transform.position = Vector3.Lerp(cameraGO.transform.position, playerPosInCamSpace, cameraCatchupSpeed);
        }

		float tiltX = forceX * camrotMult;
		float tiltZ = forceY * camrotMult;

        camTiltOffset = Vector3.zero;

        // camTiltOffset is reset just above, so the camera pitch is 90 + cameraTilt degrees with
        // no roll.
        cameraGO.transform.rotation = Quaternion.Euler(new Vector3(90 + cameraTilt + camTiltOffset.x, 0, camTiltOffset.z));
        
        UpdateZombieFinder();
        UpdateShadowHolder();
	

        if (SKUHelper.IsFireTV()) {
            // WasPressed reports the press on the update when the button went down, not while it
            // is held.
            if (playerActions.pauseAction.WasPressed) {

                HUDControllerScript.script.PausePressed();
            }
        }

        if (SKUHelper.IsOUYA()) {

            if (playerActions.pauseAction.WasPressed) {

                HUDControllerScript.script.PausePressed();
            }
        }
    }

    void LateUpdate() {
        UpdateShadowHolder();
    }



    void OnCollisionStay(Collision collision) {
        if (collision.gameObject.tag == "Slidey") {
            this.isOnIce = true;
        }
    }
	//----------------------------------------------------------------------
	void OnCollisionEnter(Collision collision)
	{
		// am I dead already?
		if ( state >= 100 ) {
			return;
		}

		if (!LevelControllerScript.IsInPlay()) {
			return;
		}
       
        // player is going into a trampoline
		if (collision.gameObject.tag == "Trampoline") {
			AudioHolderScript.OneShotAt("sfx_trampoline", this.gameObject.transform.position);
		}

		if (collision.gameObject.tag == "DeathObj")
		{
			// Set before Destroy so any further collision this frame returns at the guard at the
			// top.
			state = 100;
			LevelControllerScript.Inst().SetState(1,"You Died!");

			var go_broken = (GameObject)GameObject.Instantiate(brokenPrefab, this.gameObject.transform.position, this.gameObject.transform.rotation);			
			AudioHolderScript.OneShotAt("sfx_rock_smash", transform.position);
			// Destroy takes effect after this frame, so the code below still runs; the blast is
			// centred on the broken copy.
			Object.Destroy(gameObject);

			var pos = go_broken.transform.position;
			// Every collider within radius that has a rigidbody is pushed, and 3.0 is the upwards
			// modifier that lifts the push point.
			Collider[] colliders = Physics.OverlapSphere(pos, radius);
			foreach (Collider hit in colliders) {
				if (hit && hit.GetComponent<Rigidbody>()) {
					hit.GetComponent<Rigidbody>().AddExplosionForce(power, pos, radius, 3.0F);
				}
			}
		}
	}
}
