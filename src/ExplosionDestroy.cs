using UnityEngine;

/// <summary>
/// Lets a dead cube's sphere collider act as an explosion that destroys cubes it touches; the
/// magenta cube instead explodes while detonating.
/// </summary>
public class ExplosionDestroy : MonoBehaviour {

	public Net net;						// Reference to the net.

	GameObject targetHit;				// Target that was hit.
	GameManager gameManager;			// Game Manager.
	GameObject scoreUI;					// Score UI.
	GameManager gameManagerScript;		// Reference to the Game Manager script.
	Target targetHitScript, thisTarget;	// Reference to the hit target's Target script and this object's Target script.
	Animator thisTargetAnim;			// Animator component attached to this target.
	Animator scoreTextAnim;				// Score text animator component.
	SphereCollider explosionCollider;	// Explosion collider.


	void Awake () {
		thisTarget = GetComponent<Target>();
		thisTargetAnim = GetComponent<Animator>();
		gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
		gameManagerScript = gameManager.GetComponent<GameManager> ();

		// Difficulty 0 hides the score, so the score UI is only looked up on other difficulties
		// and stays null there.
		if (gameManager.gameDifficulty != 0) {
			scoreUI = GameObject.FindGameObjectWithTag ("ScoreUI");
			scoreTextAnim = scoreUI.GetComponent<Animator> ();
		}

		explosionCollider = gameObject.GetComponent<SphereCollider> ();
	}

	/// <summary>
	/// The magenta cube's collider is left as set elsewhere; all other cubes only collide as an
	/// explosion once dead.
	/// </summary>
	void Update () {
		// Make sure explosion collider does not work on magenta cube.
		if (gameObject.tag != "MagentaCube") {
			if (thisTarget.isDead == true) {
				explosionCollider.enabled = true;
			} else {
				explosionCollider.enabled = false;
			}
		}

	}

	void OnTriggerEnter (Collider other) {
		// Don't destroy the net.
		if (other.tag == "Net") {
			return;
		}
	
		// Make sure magenta cube explosion only destroys cubes that are not magenta.
		if (gameObject.tag == "MagentaCube" && thisTarget.isDead) {
			return;
		}
		
		// Destroy cubes that aren't magenta.
		if (thisTarget.isDead == true && !gameManagerScript.gameOver) {
			targetHit = other.gameObject;
			targetHitScript = other.GetComponent<Target> ();
			gameManagerScript.DestroyTarget (targetHitScript, gameManagerScript.floatyText);
			targetHitScript.isDead = true;
		}
		else if (gameObject.tag == "MagentaCube" && thisTargetAnim.GetBool ("Detonate") && other.tag != "MagentaCube" 
			&& gameObject.GetComponent<SphereCollider> ().enabled) {

			if (gameObject.GetComponent<SphereCollider>() == null) 
				return;
			targetHit = other.gameObject;
			targetHitScript = other.GetComponent<Target> ();
			gameManagerScript.DestroyTarget (targetHitScript, gameManagerScript.floatyText);
			targetHitScript.isDead = true;
		}
	}
}
