/*
 * Spawns waves of cube prefabs at height spawnY and a random x between -8.5 and 8.5. Each wave may
 * add a burst of bad cubes and a burst of super cubes, always adds regular cubes, and may add one
 * event cube. The time between waves shrinks as the score rises and stops at the difficulty's
 * minimum. While paused, spawnTimer is held so that the time already waited survives the pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetSpawning : MonoBehaviour {
	
	public float spawnY;
	public float spawnXMin;
	public float spawnXMax;
	public float screenPadding;
	int pixelsPerUnit = 100;

	public int[] scoreValuesForEventSpawn;
	public GameObject[] eventTargets;
	public GameObject[] targets;
	public GameObject[] bTargets;
	public GameObject[] sTargets;

	float spawnTimer;

	public float startSpawnTimeIntervals = 3f;
	public float spawnTimeIntervals = 2f;
	public float minimumSpawnTimeIntervals = 1.5f;
	double spawnConstant = -0.0005;

	int numSpawnReg;
	int numSpawnBad;
	int numSpawnSuper;

	float timerDifference;
	
	Vector3 spawnPos;
	
	GameManager gameManager;

	public float badChance = 50;
	public float superChance = 25;
	public float eventChance = 40;
	public int maxRegSpawn = 4;
	public int maxBadSpawn = 4;
	public int maxSuperSpawn = 2;

    void Awake() {
		gameManager = gameObject.GetComponent<GameManager>();

		spawnTimeIntervals = startSpawnTimeIntervals;
		minimumSpawnTimeIntervals = DifficultySetter.instance.minimumSpawnTimeInterval;
		// Screen.width / pixelsPerUnit is integer division: a width of 1920 gives 19, and 19 /
		// 3.25 is about 5.85.
		screenPadding = (float)(Screen.width / pixelsPerUnit / 3.25);
    }
	
	void Start () {
		// This replaces any x range set in the inspector.
		spawnXMax = 8.5f;
		spawnXMin = -spawnXMax;
		
		SpawnTargets ();
		spawnTimer = Time.time;
	}

	void Update () {
		UpdateSpawnSpeed();

		if (gameManager.setTimerDifference) {
			// This records how far into the current interval the game was when GameManager raised
			// the flag. The paused branch then keeps that offset fixed.
			timerDifference = Time.time - spawnTimer;
			gameManager.setTimerDifference = false;
		}

		if (!gameManager.paused) {
			if (Time.time > spawnTimer + spawnTimeIntervals) {
				SpawnTargets ();
				SpawnEventTarget();
				spawnTimer = Time.time;
			}
		} else {
			spawnTimer = Time.time - timerDifference;
		}
	}

	void UpdateSpawnSpeed() {
		// Example: a score of 1000 gives -0.0005 * 1000 + 3 = 2.5 seconds, and a score of 3000
		// gives 1.5.
		spawnTimeIntervals = (float)(spawnConstant * gameManager.score) + startSpawnTimeIntervals;

		// Keeps the time between spawn cycles from dropping below the minimum set by the difficulty
		if (spawnTimeIntervals < minimumSpawnTimeIntervals) {
			spawnTimeIntervals = minimumSpawnTimeIntervals;
		}
	}

	//Function that determines what cube spawns based on a random chance
	void SpawnTargets () {
		//Chance of a spawn of an abundance of bad cubes
		if (Random.Range (0, 100) <= badChance) {
			// The roll above is an integer from 0 to 99 that passes at or below badChance, so 50
			// gives 51 chances in 100. Random.Range(1, 4) yields 1 to 3, and the loop runs one
			// extra time, giving 2 to 4 bad cubes.
			numSpawnBad = Random.Range(1, maxBadSpawn);
			for (int z = 0; z <= numSpawnBad; z++) {
				spawnPos.Set (Random.Range (spawnXMin, spawnXMax), spawnY, 0);
				Instantiate (bTargets[Random.Range (0, bTargets.Length)], spawnPos, Quaternion.identity);
			}
		}
		
		//Chance for a spawn of an abundance of super cubes
		if (Random.Range (0, 100) <= superChance) {
			// Random.Range(1, 2) is always 1, so with the default maximum a burst is exactly 2
			// super cubes.
			numSpawnSuper = Random.Range(1, maxSuperSpawn);
			for (int z = 0; z <= numSpawnSuper; z++) {
				spawnPos.Set (Random.Range (spawnXMin, spawnXMax), spawnY, 0);
				Instantiate (sTargets[Random.Range (0, sTargets.Length)], spawnPos, Quaternion.identity);
			}
		}
		
		//Regular cube spawn
		numSpawnReg = Random.Range(1, maxRegSpawn);
		// Like the bursts, this spawns 2 to 4 regular cubes with the default maximum.
		for (int z = 0; z <= numSpawnReg; z++) {
			spawnPos.Set (Random.Range (spawnXMin, spawnXMax), spawnY, 0);
			Instantiate (targets[Random.Range (0, targets.Length)], spawnPos, Quaternion.identity);
		}
	}
	
	void SpawnEventTarget () {
		if (Random.Range (0, 100) <= eventChance) {
			int whichCube = Random.Range(0, eventTargets.Length);
            // scoreValuesForEventSpawn is indexed in step with eventTargets. If the score is below
            // the chosen prefab's threshold, no event cube spawns in this wave and no other prefab
            // is tried.
            if (gameManager.score >= scoreValuesForEventSpawn[whichCube]) {
                spawnPos.Set (Random.Range (spawnXMin, spawnXMax), spawnY, 0);
                Instantiate (eventTargets[whichCube], spawnPos, Quaternion.identity);
            }
		}
	}
}
