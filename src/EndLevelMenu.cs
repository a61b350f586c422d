using UnityEngine;

/// <summary>
/// The end-of-round jingles. Either one stops the level music; with sound off nothing plays.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class EndLevelMenu : MonoBehaviour
{
	public AudioClip victoryClip;
	public AudioClip gameOverClip;
	public musicOff music;

	public void playVictory()
	{
		play(victoryClip);
	}

	public void playGameOver()
	{
		play(gameOverClip);
	}

	private void play(AudioClip clip)
	{
		music.turnOff();
		if(PlayerPrefs.GetInt("soundOff") != 1)
		{
			audio.clip = clip;
			audio.Play();
		}
	}
}
