/*
 * Starts or silences this object's AudioSource from the stored musicOff preference; turnOff stops
 * playback, and turnOn resumes it only when the preference read at Start allows.
 */
using UnityEngine;

public class musicOff : MonoBehaviour
{
	private	bool	off;
	
	void Start()
	{
		if(PlayerPrefs.GetInt("musicOff") == 1)
		{
			off = true;
		} else
		{
			off = false;
		}
		if(off)
		{
			audio.playOnAwake = false;
			audio.Stop();
		} else if(!audio.isPlaying)
		{
			audio.Play();
		}
	}
	
	public void 	turnOff()
	{
		if(audio.isPlaying)
		{
			audio.Stop();
		}
	}
	
	public void	turnOn()
	{
		if(!off && !audio.isPlaying)
		{
			audio.Play();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
