// Stand-in for the Google Analytics plug-in: the scene object sets instance; screens are printed.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(this);
	}

	public void LogScreen(string title) {
		Debug.Log("[analytics] screen " + title);
	}
}
