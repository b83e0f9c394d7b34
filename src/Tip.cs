/*
 * Shows a random tip in this object's Text on Awake and on each GenerateRandomTip call.
 */
using UnityEngine;
using UnityEngine.UI;
public class Tip : MonoBehaviour {

    [TextArea(1, 2)] public string[] tips;
    private Text thisText;
    private string displayedTip;

    void Awake(){
        GenerateRandomTip();
    }
    public void GenerateRandomTip(){
        // Integer Range excludes its maximum, so rnd is a valid index; an empty tips array throws.
        int rnd = Random.Range(0, tips.Length);
        thisText = gameObject.GetComponent<Text>();
        thisText.text = tips[rnd];
    }
}
