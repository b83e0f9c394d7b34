/*
 * Moves a spawned cube along a vertical arc. Each unpaused frame its position advances by speed,
 * and speed.y is then set to spawnSpeed.y plus gravity times the time since startTimer. While
 * GameManager is paused, the timers are pushed forward every frame, so the arc and the detonation
 * countdown stay frozen, and the Animator is off. MagentaCube objects set "Detonate" once their
 * timer passes. When the game is over, every target is marked dead, which sets "Dead" on its
 * Animator.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	public float minRotateSpeed;
	public float maxRotateSpeed;
	public float spawnSpeedMin;
	public float spawnSpeedMax;

	public int scoreValue;
	public int damageValue;
	public int healValue;
	public int shieldValue;

	public float gravity;

	public Vector3 speed;
    public Vector3 spawnSpeed;

	Vector3 rotateSpeed;

	Animator anim;
	GameObject gameManager;
	TargetSpawning targetSpawningScript;
	GameManager gameManagerScript;
	
	public bool isDead;

	Target thisTarget;

	float startTimer;
    float lifetime;

    float setSpeedValue;

	float magentaDetonateTimer;
	float timeUntilDetonation;

	void Awake() {
		anim 			   = GetComponent<Animator>();

		rotateSpeed.Set (Random.Range (minRotateSpeed, maxRotateSpeed), Random.Range (minRotateSpeed, maxRotateSpeed), Random.Range (minRotateSpeed, maxRotateSpeed));
		spawnSpeed.Set (0, Random.Range (spawnSpeedMin, spawnSpeedMax), 0);
        speed = spawnSpeed;
		
		thisTarget 		   = GetComponent<Target>();
		gameManager        = GameObject.FindGameObjectWithTag ("GameManager");
		gameManagerScript  = gameManager.GetComponent<GameManager>();
		targetSpawningScript = gameManager.GetComponent<TargetSpawning>();

		startTimer         = Time.time;
		
		// The integer form of Random.Range excludes its upper bound, so detonation comes 1 or 2
		// seconds after Awake.
		magentaDetonateTimer     = Time.time + Random.Range (1,3);
	}
	
	void Update () {
		if (gameManagerScript.gameOver) {
			isDead = true;
		}

        // Target behavior while !paused
        if (!gameManagerScript.paused) {
			if (isDead) {
				if (this.gameObject.tag == "MagentaCube") {
					anim.SetBool ("Detonate", false);
				}
				anim.SetBool ("Dead", true);
			}

            lifetime = Time.time - startTimer;
            transform.position += speed * Time.deltaTime;
    		// Position moves by the previous frame's speed before speed.y is recomputed.
    		speed.y = spawnSpeed.y + gravity * lifetime;

			if (this.gameObject.tag == "MagentaCube") {
				MagentaCubeBehavior();
			}
			// This gap is negative before detonation. The paused branch uses it to keep the same
			// remaining wait.
			timeUntilDetonation		= Time.time - magentaDetonateTimer;
			
			anim.enabled = true;
        } else { // Freeze cubes in mid-air when paused
			setSpeedValue   = speed.y;
            // The elapsed time is rebuilt from the frozen speed, and startTimer is moved back by
            // that amount. Example: spawn speed 10, gravity -5 and current speed 0 give a lifetime
            // of 2, so startTimer becomes Time.time - 2 and the arc resumes at the same point.
            lifetime = (speed.y - spawnSpeed.y) / gravity;
			startTimer = -lifetime + Time.time;
            magentaDetonateTimer = -timeUntilDetonation + Time.time;
			
			anim.enabled = false;
		}
		transform.Rotate (rotateSpeed);
	}

	void MagentaCubeBehavior () {
		if (Time.time >= magentaDetonateTimer) {
			anim.SetBool ("Detonate", true);
		}
	}
	
	void DestroyTarget() {
		float pitch = Random.Range (0.95f, 1.05f);
		// The random pitch stays on the shared sound source for every later sound played through
		// it.
		SoundManager.instance.sound.pitch = pitch;
		SoundManager.instance.PlayAudio (SoundManager.instance.pop);
		Destroy(gameObject);
	}
}
