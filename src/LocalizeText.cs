/*
 * Sets the attached UI Text to the Loc string keyed by the GameObject's name; an object named
 * "education" uses the "toSurvival" key once saved maxLevelFinished reaches 30.
 */
using UnityEngine;
using AssemblyCSharp;
public class LocalizeText : MonoBehaviour {
	private UnityEngine.UI.Text text;
	// Use this for initialization
	void Start () {
		int maxLevelFinished=0;
		if (gameObject.name == "education")
			maxLevelFinished = PlayerPrefs.GetInt ("maxLevelFinished");
		
		text = GetComponent<UnityEngine.UI.Text> ();
		if (gameObject.name == "education" && maxLevelFinished >= 30)
			text.text = Loc.text ("toSurvival");
		else
			text.text = Loc.text (gameObject.name);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
