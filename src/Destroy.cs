/*
 * Removes the GameObject carrying this component, at frame end, when DestroyObject runs.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	void DestroyObject() {
		Destroy (gameObject);
	}
}
