using UnityEngine;

/// <summary>
/// HUD version of CubeSlide for the second learn page; it moves in local UI space.
/// </summary>
public class LearnHUDElement : MonoBehaviour {

	[TextArea(1, 4)]
	public string hudDescription;			// Description to be displayed when the HUD element is selected.
	public RectTransform targetTransform;	// Position to lerp to when HUD element is selected.
	public LearnPageManager learnPageManager;// Reference to the LearnPageManager script.
	public bool isSelected = false;			// Is the HUD element currently selected?

	public Vector3 startPos;				// The HUD element's start position.
	bool changedDescription = false;		// Have we changed the description? 
	// If we have, don't change the description again since this is only needed once.
	
	void Start () {
		// Read in Start so the layout from the scene is the resting position.
		startPos = gameObject.GetComponent<RectTransform> ().localPosition;
	}
	
	/// <summary>
	/// Writes the description each frame while selected; LearnPageManager falls back to the default
	/// text when nothing is selected.
	/// </summary>
	void Update () {
		if (isSelected) {
			Slide(targetTransform.localPosition);
			learnPageManager.descriptionField.text = hudDescription;
		} else if (gameObject.GetComponent<RectTransform> ().localPosition != startPos) {
			Slide (startPos);
		}
	}
	
	void Slide (Vector3 whereToSlide) {
		// Moves a fixed share of the distance each frame, so the speed depends on frame rate.
		gameObject.GetComponent<RectTransform> ().localPosition = Vector3.Lerp (gameObject.GetComponent<RectTransform> ().localPosition, whereToSlide, learnPageManager.slideSpeed);
	}
}
