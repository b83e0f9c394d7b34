using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LearnPageManager : MonoBehaviour {

	[TextArea(1, 4)]
	public string learnPageDefaultDescription;		// Default learn page description.
	[TextArea(1, 4)]
	public string learnUIPageDefaultDescription;	// Default learn UI page description.
	public GameObject target;				// Target lerping to.
	public Text descriptionField;			// Where to place the description of the selected cube.
	/// <summary>
	/// Rows run from 0 to numberOfRows inclusive.
	/// </summary>
	public int numberOfRows;				// # of rows for cubes, starting at 0.
	public float spaceBetweenRows;			// Space between rows.
	public float screenPadding;				// Padding of the screen to prevent overlapping of stuff.
	public float slideSpeed;				// How fast to lerp to the target.
	
	Touch touch;							// Reference to touches currently made.
	Ray ray;								// Touch input to raycast.
	RaycastHit hit;							// Reference to raycast made from the input.
	CubeSlide cubeHit;						// Reference to this cube's "CubeSlide" script.
	LearnHUDElement hudClicked;				// Reference to this HUD element "LearnHUDElement" script.
	List<GameObject> cubesInThisRow = new List<GameObject>();	// Number of cubes in this row.
	GameObject[] learnPageCubes;			// Reference for all the learn page cubes.
	public GameObject[] learnPageUIElements;// Reference for all the learn page UI elements.
	GameObject[] cubesToSort;				// Cubes that will be sorted and positioned in a row.
	int numberOfDivisions;					// # of divisions between the cubes in this row.
	int numSelected;						// # of selected cubes.
	int numTouch;							// # of touches on the screen.
	float spaceBetweenCubes;				// Space between cubes in the same row.
	/// <summary>
	/// Not used in these files.
	/// </summary>
	float pixelsPerUnit = 100.0f;			// Because we set UI element scale to 1, we need to multiply any handmade calculations by pixelsPerUnit to get the proper results.
	public float farLeft;					// How far left should the cubes be positioned?
	public float farRight;					// How far right should the cubes be positioned?
	public float top;						// How far top should the cubes be positioned?
	public float bottom;					// How far bottom should the cubes be positioned?
	string defaultDescription;				// Default description for the page.

	void Awake () {
		learnPageCubes = GameObject.FindGameObjectsWithTag ("LearnPageCube");
		learnPageUIElements = GameObject.FindGameObjectsWithTag ("LearnUIPageElement");
		// defaultDescription is still unset here; ChangeDefaultDescription sets it.
		descriptionField.text = defaultDescription;
	}

	void Start () {
		descriptionField.gameObject.GetComponent<LayoutElement> ().minWidth = Screen.width;
		descriptionField.gameObject.GetComponent<LayoutElement> ().preferredWidth = Screen.width;
		descriptionField.gameObject.GetComponent<LayoutElement> ().preferredHeight = Screen.height / 5;

		// These bounds override the values set in the inspector.
		farRight = 8.5f;
		farLeft = -farRight;
		top = 4.3f;
		bottom = -top;

		target.transform.position = new Vector3 (0, -1.5f, 0);

		SetupCubes ();
	}

	void Update () {
		CheckInput ();

		// Counted again each frame so the default text comes back once nothing is selected.
		numSelected = 0;

		// The active page is known by which default description is set; if both defaults are the
		// same text, both loops run.
		if (defaultDescription == learnPageDefaultDescription) {  // for Learn Page 1
			for (int i = 0; i < learnPageCubes.Length; i++) {
				if (learnPageCubes [i].GetComponent<CubeSlide>().isSelected) {
					numSelected++;
				}
			}
		}

		if (defaultDescription == learnUIPageDefaultDescription) {	// for Learn Page 2
			for (int i = 0; i < learnPageUIElements.Length; i++) {
				if (learnPageUIElements [i].GetComponent<LearnHUDElement>().isSelected) {
					numSelected++;
				}
			}
		}

		if (numSelected == 0) {
			descriptionField.text = defaultDescription;
		}
	}

	/// <summary>
	/// Sets up cubes to a certain position according to their respective rows.
	/// </summary>
	public void SetupCubes () {
		// Places the cubes in each row evenly between farLeft and farRight. Three cubes over 17
		// units stand 8.5 apart at -8.5, 0 and 8.5.
		for (int i = 0; i <= numberOfRows; i++) {
			cubesInThisRow.Clear();

			for (int j = 0; j < learnPageCubes.Length; j++) {
				if (learnPageCubes [j].gameObject.GetComponent<CubeSlide> ().row == i) {
					cubesInThisRow.Add (learnPageCubes [j].gameObject);
				}
			}

			// Calculations for setting up cubes on a horizontal axis.
			numberOfDivisions = cubesInThisRow.Count - 1;
			// A single cube divides by zero here, but the value is never used because that cube is
			// centered.
			spaceBetweenCubes = Mathf.Abs (farLeft - farRight) / numberOfDivisions;

			cubesToSort = cubesInThisRow.ToArray ();
			for (int j = 0; j < cubesToSort.Length; j++) {
				if (numberOfDivisions != 0) {
					cubesToSort [j].transform.position = new Vector3(farLeft + spaceBetweenCubes * j, 
					                                                 top - (spaceBetweenRows) * i, 0);
				}
				else {
					cubesToSort[j].transform.position = new Vector3(0, top - (spaceBetweenRows) * i, 0);
				}
			}
		}

		for (int i = 0; i < learnPageCubes.Length; i++) {
			// Start positions are taken after layout so deselected cubes slide back to their place
			// in the grid.
			learnPageCubes[i].GetComponent<CubeSlide> ().startPos = learnPageCubes[i].transform.position;
		}
	}

	/// <summary>
	/// Deselects all the cubes. Used before selecting another cube to
	/// avoid multiple cube selection.
	/// </summary>
	public void DeselectAllCubes () {
		for (int i = 0; i < learnPageCubes.Length; i++) {
			learnPageCubes[i].gameObject.GetComponent<CubeSlide>().isSelected = false;
		}
	}

	/// <summary>
	/// Deselects all the HUD. Used before selecting another HUD element to
	/// avoid multiple HUD element selection.
	/// </summary>
	public void DeselectAllHUD () {
		for (int i = 0; i < learnPageUIElements.Length; i++) {
			learnPageUIElements[i].gameObject.GetComponent<LearnHUDElement>().isSelected = false;
		}
	}

	/// <summary>
	/// Checks for input and what to acquire from the input such
	/// as how many input instances, where the touch are, and what it's touching.
	/// </summary>
	void CheckInput () {
		// Reacts only on the frame a first touch lands, so a held finger does not toggle the
		// selection each frame.
		if (Input.touches.Length > 0 && numTouch == 0) {
			touch = Input.touches[0];

			// If the touch is the left button.
			ray = Camera.main.ScreenPointToRay (touch.position);
			ClickTargets (ray);
		}

		numTouch = Input.touches.Length;
	}

	/// <summary>
	/// Behavior for when clicking on a cube.
	/// </summary>
	/// <param name="ray">Variable containing ray of touch.</param>
	void ClickTargets (Ray ray) {
		if (Physics.Raycast (ray, out hit) && hit.collider.gameObject.layer == 8) {
			cubeHit = hit.collider.gameObject.GetComponent<CubeSlide>();
			// Selecting a new cube clears the others; tapping the selected cube again deselects
			// it.
			if (!cubeHit.isSelected) {
				DeselectAllCubes ();
				cubeHit.isSelected = true;
			} else {
				cubeHit.isSelected = false;
				descriptionField.text = defaultDescription;
			}

			SoundManager.instance.PlayAudio(SoundManager.instance.click);
		}
	}

	/// <summary>
	/// Behavior for when clicking on a HUD element.
	/// </summary>
	/// <param name="elementName">Name of the HUD element.</param>
	public void ClickHUD (string elementName) {
		// The element is found by name, which must be unique in the scene and carry a
		// LearnHUDElement.
		hudClicked = GameObject.Find (elementName).GetComponent<LearnHUDElement> ();
			if (!hudClicked.isSelected) {
				DeselectAllHUD();
				hudClicked.isSelected = true;
			} else {
				hudClicked.isSelected = false;
				descriptionField.text = defaultDescription;
			}
	}

	/// <summary>
	/// Changes the default description of the learn pages.
	/// </summary>
	/// <param name="index">Index = 0 is for learn page 1, index = 1 is  for learn page 2</param>
	public void ChangeDefaultDescription (int index) {
		// Other index values keep the previous default but still write it to the field.
		switch (index) {
		case 0:
			defaultDescription = learnPageDefaultDescription;
			break;
		case 1:
			defaultDescription = learnUIPageDefaultDescription;
			break;
		}
		descriptionField.text = defaultDescription;
	}
}
