using UnityEngine;

/// <summary>
/// Contains each difficulty setting for the game.
/// </summary>
public class DifficultySetter : MonoBehaviour {

	/// <summary>
	/// Set in Awake and read by GameManager.Awake, so this object must exist before the game scene
	/// loads.
	/// </summary>
	public static DifficultySetter instance;	// Instance reference used to call this script's variables from the main menu.
	public float damageMultiplier;				// Damage multiplier
	public float minimumSpawnTimeInterval;		// Time between spawn intervals
	public int gameDifficulty;					// Current game difficulty

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Set the difficulty of the game
	/// </summary>
	/// <param name="difficulty">Integer representing a specific difficulty.</param>
	public void SetDifficulty (int difficulty) {
		// Values outside 0 to 3 leave the multiplier and interval unchanged but still store the
		// difficulty. Difficulty 0 gives a multiplier of 0, so cubes never deal damage.
		switch (difficulty) {
		case 0:
			damageMultiplier = 0;
			minimumSpawnTimeInterval = 2.5f;
			break;
		case 1:
			damageMultiplier = 1;
			minimumSpawnTimeInterval = 2f;
			break;
		case 2:
			damageMultiplier = 1.5f;
			minimumSpawnTimeInterval = 1.5f;
			break;
		case 3:
			damageMultiplier = 2;
			minimumSpawnTimeInterval = 1.2f;
			break;
		}
		// Stored for every input so GameManager can choose the high-score slot and label.
		gameDifficulty = difficulty;
	}
}
