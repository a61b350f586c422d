/*
 * Main menu behaviour: Start caps the frame rate at 60, activates the Google Play Games platform,
 * applies the saved music setting and schedules SignIn after 1.5 seconds. Update keeps music going
 * by switching to loopClip with looping whenever playback has stopped.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;


[RequireComponent(typeof(AudioSource))]
public class MainMenu : MonoBehaviour {
	private AsyncOperation loader;
	public AudioClip introClip,loopClip;

	private bool musicOff;

	public void toggleSound(){
		if(PlayerPrefs.GetInt("musicOff")==1){
			musicOff=true;
		}else{
			musicOff=false;
		}
		
		if(musicOff){
			audio.playOnAwake=false;
			audio.Stop();
		}else{
			if(!audio.isPlaying){
				audio.Play();
			}
		}
	}

	void serviceNotReadyHandler(string error)
	{
		Debug.Log("Service is not ready");
		
	}
	void serviceReadyHandler()
	{
		Debug.Log("Service is ready");
		
	}
	
	IEnumerator SignIn(float wait) {
		
		yield return new WaitForSeconds(wait);
		
		// A first run, marked by storing 5 in "first_load", attempts sign-in and remembers success
		// in "signin_on_login". Later runs retry only while that flag is 1 and the user is signed
		// out, and a failure clears the flag.
		if(PlayerPrefs.GetInt("first_load")!=5){
			PlayerPrefs.SetInt("first_load",5);
			

			Debug.Log("FIRST LOAD");
			Social.localUser.Authenticate((bool success) => { 
				if(success){
					PlayerPrefs.SetInt("signin_on_login",1);
				}
				
			});	
		} else if(PlayerPrefs.GetInt("signin_on_login")==1 && !Social.localUser.authenticated){
			Social.localUser.Authenticate((bool success) => { 
				if(!success){
					PlayerPrefs.SetInt("signin_on_login",0);
				}    
				
			});

		}
	}
	
	public void OnAppplicationQuit()
	{
	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		PlayGamesPlatform.DebugLogEnabled=false;


		PlayGamesPlatform.Activate();


		Debug.Log("PlayGamesPlatform activated");
		
		toggleSound();
		
		StartCoroutine("SignIn",1.5f);	
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!musicOff && !audio.isPlaying){
			audio.clip=loopClip;
			audio.loop=true;
			audio.Play();
		}
	}
}
