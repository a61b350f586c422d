using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// The level's own controls: the end-of-round menu and its buttons, the start of the player's
/// death, and what the crates do.
/// </summary>
public class newControls : MonoBehaviour
{
	public Text endBack;
	public Text endFront;
	public GameObject over;
	public GameObject firework;
	public GameObject endMenu;
	public GameObject nextLevelButton;
	public Text scoreText;
	public Text bestScoreText;
	public float speedBoostTime = 10f;
	[HideInInspector]
	public bool endMenuShown;

	private PlayerControl pc;
	private PlayerHealth ph;
	private Gun gun;
	private mobController mc;
	private bool dying;

	void Start()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		pc = player.GetComponent<PlayerControl>();
		ph = player.GetComponent<PlayerHealth>();
		gun = pc.GetComponentInChildren<Gun>();
		mc = GameObject.Find("mobController").GetComponent<mobController>();
	}

	void Update()
	{
		// The death starts once, when the health first reaches 0.
		if(!dying && ph.getHealth() <= 0)
		{
			dying = true;
			ph.initDeath();
		}
	}

	public void realVictory()
	{
		firework.SetActive(true);
	}

	/// <summary>
	/// The next level is offered only after a win and while one exists (scene 31 is the last).
	/// </summary>
	public void initEndMenu()
	{
		endMenuShown = true;
		endMenu.SetActive(true);
		nextLevelButton.SetActive(pc.canGoToNextLevel && Application.loadedLevel < 31);
		scoreText.text = pc.score.scoreValue.ToString();
		bestScoreText.text = pc.bestScore.ToString();
		Social.ReportScore(pc.score.scoreValue, pc.scoreTable, success => Debug.Log("score reported: " + success));
	}

	public void restartLevel()
	{
		LoadingScreen.Load(Application.loadedLevel);
	}

	public void nextLevel()
	{
		LoadingScreen.Load(Application.loadedLevel + 1);
	}

	public void toMenu()
	{
		LoadingScreen.Load(1);
	}

	public void incMedic()
	{
		ph.health = ph.healthMax;
		ph.UpdateHealthBar();
		pc.useHealth.Play();
		pc.achivs.incCurrentVal(Achive.TYPE_BONUS_MEDIC, 1);
	}

	/// <summary>
	/// Rockets instead of bullets until Gun.Update ends the boost.
	/// </summary>
	public void incSpeed()
	{
		gun.speedBoostToTime = Time.time + speedBoostTime;
		gun.auto = false;
		pc.useSpeed.Play();
		pc.achivs.incCurrentVal(Achive.TYPE_BONUS_SPEED, 1);
	}

	/// <summary>
	/// Kills every live enemy, with score and achievements as for a shot.
	/// </summary>
	public void incBomb()
	{
		foreach(Enemy e in mc.eol)
		{
			if(e != null && e.gameObject.activeSelf && !e.dead)
			{
				mc.EnemyDeath(e, false);
			}
		}
		pc.achivs.incCurrentVal(Achive.TYPE_BONUS_BOMB, 1);
	}
}
