/*
 * When a collider enters this trigger, the cube's damageValue times damageMultiplier, cut to an
 * int, is passed to GameManager, except for HurtCube objects. The cube is then destroyed. A
 * BlackCube also drops hp to 1 and fires the screen fader's "Hurt" trigger.
 */
using UnityEngine;

public class Net : MonoBehaviour {
	
	//References
	GameObject gameManager;
	GameManager gameManagerScript;
	GameObject targetCollided;
	Target targetCollidedScript;
	GameObject scoreTextUI;
	Animator scoreTextAnim;
	Animator faderAnim;

	void Awake() {
		gameManager				= GameObject.FindGameObjectWithTag ("GameManager");
		gameManagerScript		= gameManager.GetComponent<GameManager>();
		scoreTextUI				= GameObject.FindGameObjectWithTag ("ScoreUI");
		scoreTextAnim			= scoreTextUI.GetComponent<Animator>();
		faderAnim				= GameObject.FindGameObjectWithTag ("ScreenFader").GetComponent<Animator>();
	}

	void OnTriggerEnter(Collider other) {
		targetCollided				= other.gameObject;
		targetCollidedScript		= targetCollided.GetComponent<Target>();

		if (other.tag != "HurtCube") {
			// The cast drops the fraction: a damageValue of 7 with a multiplier of 0.5 gives 3.
			gameManagerScript.AdjustHealthAndShield ((int)(targetCollidedScript.damageValue * gameManagerScript.damageMultiplier), true);
		}

		if (other.tag == "BlackCube"){
			// Damage is applied first. So a BlackCube whose damage already brought hp to 0 leaves
			// it at 0; in any other case hp becomes 1.
			if (gameManagerScript.hp != 0) {
				gameManagerScript.hp = 1;
				faderAnim.SetTrigger("Hurt");
			}
		}

		Destroy (other.gameObject);
	}
}
