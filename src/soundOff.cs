using UnityEngine;

public class soundOff : MonoBehaviour {

	private bool off;
	
	// Use this for initialization
	void Start () {
		
		if (PlayerPrefs.GetInt("soundOff") == 1){
			off = true;
		}
		else{
			off = false;
		}
		// Stops this AudioSource when the saved soundOff flag is 1.
		if (off)
		{
			audio.playOnAwake = false;
			audio.Stop();
		}
	}
	
	void OnEnable(){
		// OnEnable runs before Start, so on first enable off is still false.
		if (!off)
		{
			audio.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		

	}
}
