using UnityEngine;

/// <summary>
/// Selectable cube on the learn page; slides toward a shared target while selected and back to its
/// start position otherwise.
/// </summary>
public class CubeSlide : MonoBehaviour {

	[TextArea(1, 4)]
	public string cubeDescription;			// Description to be displayed when the cube is selected.
	public Transform targetTransform;		// Position to lerp to when cube is selected.
	public LearnPageManager learnPageManager;// Reference to the LearnPageManager script.
	public int row;							// Which row the cube is located in?
	public bool isSelected = false;			// Is the cube currently selected?

	public Vector3 startPos;				// The cube's start position.
	bool changedDescription = false;		// Have we changed the description? 
											// If we have, don't change the description again since this is only needed once.

	void Start () {
	}

	/// <summary>
	/// Writing the description every frame while selected means the latest selected cube wins,
	/// since only one is selected at a time.
	/// </summary>
	void Update () {
		if (isSelected) {
			Slide(targetTransform.position);
			learnPageManager.descriptionField.text = cubeDescription;
		} else if (transform.position != startPos) {
			Slide (startPos);
		}
	}

	void Slide (Vector3 whereToSlide) {
		// Lerp with a fixed fraction per frame eases in and never lands exactly, so the
		// start-position check may keep calling this.
		transform.position = Vector3.Lerp (transform.position, whereToSlide, learnPageManager.slideSpeed);
	}
}
