/*
 * Starts loading scene 1 in the background and lets it activate only once game time reaches one
 * second.
 */
using UnityEngine;

public class Loader : MonoBehaviour 
{
	AsyncOperation async;
	private bool loaded = false;  

	void Start()
	{
		async = Application.LoadLevelAsync(1);
		async.allowSceneActivation = false;
	}

	void Update () 
	{

		if (Time.time >= 1f && !loaded) 
		{
			loaded = true;
			async.allowSceneActivation = true;
		}
	}

}
