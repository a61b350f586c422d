/*
 * Holds the player's health, lowers it for three kinds of hit, and mirrors it to a percentage text
 * and a heart fill. Each damage method returns early once controls are stopped, clamps health at
 * 0, refreshes the display and may play a random ouch clip. initDeath turns the player into a
 * falling corpse and runs the same end-of-round decision that Score uses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using AssemblyCSharp;

// Include the namespace required to use Unity UI and Coroutines

public class PlayerHealth : MonoBehaviour {
	public float health = 140f;							// The player's health.
	public float healthMax;
	public float hurtForce = 10f;						// The force with which the player is pushed when hurt.
	public float damageAmount = 2f;							// The amount of damage to take when enemies touch the player
	private float lastHitTime;

	public AudioClip[] ouchClips;				// Array of clips to play when the player is damaged.
	public float volume = 1f;							// How loud the damage noises are.

	private PlayerControl playerControl;				// Reference to the PlayerControl script.
	private Animator anim;								// Reference to the Animator on the player
	public float getHealth(){
		return health;
	}
	private bool soundOff;

	// Heath shadow related
	public Text healthShadowText;
	public Text healthText;
	public Animator textAnim;
	// Heath shadow related

	private newControls nc;

	private RectTransform heartIn;
	public ParticleSystem blood;
	private bool once = false;

	private void setHeartIn(){
		Vector2 vec = heartIn.anchoredPosition;
		// Maps health onto a 125-unit drop below -7. Example: with 70 of 140 the y is -62.5 - 7 =
		// -69.5; full health gives -7 and zero gives -132.
		vec.y = (125f / healthMax ) * (healthMax - health) * -1 - 7; 
		heartIn.anchoredPosition = vec;
	}

	void Awake (){
		damageTop = GameObject.Find("damageTop").GetComponent<Animator>();
		damageBottom = GameObject.Find("damageBottom").GetComponent<Animator>();

		em = GameObject.Find("EndLevel").GetComponent<EndLevelMenu>();
		nc = GameObject.Find("newControls").GetComponent<newControls>();
		healthText = GameObject.Find("Health").GetComponent<Text>();
		healthShadowText = GameObject.Find("HealthShadow").GetComponent<Text>();
		textAnim = GameObject.Find("HealthShadow").GetComponent<Animator>();
		heartIn = GameObject.Find("HeartIn").GetComponent<RectTransform>();

		// The inspector's starting health becomes the maximum, and it must be set before
		// setHeartIn divides by it.
		healthMax = health;

		if(PlayerPrefs.GetInt("soundOff") == 1 ){
			soundOff = true;
		}else{
			soundOff = false;
		}

		playerControl = GetComponent<PlayerControl>();
		anim = GetComponent<Animator>();
		setHeartIn();

	}
	IEnumerator Victory()
	{
		
		bool realVictory = false;
		// once keeps the result and banner to the first start, but each start still waits and
		// calls levelVictory and initEndMenu.
		if(!once){
			once = true;
			int levelId = Application.loadedLevel;
			int realId = levelId - 1;
			int limit = (int)(playerControl.levels.ns[realId] * 0.7f);
			int scr = playerControl.score.score;
			if((playerControl.levels.nsState[realId] > scr)){
				scr = playerControl.levels.nsState[realId];
			}
			// The better of the stored and current score must reach 70% of the level's ns value to
			// count as a victory.
			if ( realId >=0 && realId < playerControl.levels.ns.Length && scr >= limit){
				nc.endBack.text = Loc.text("victory");
				nc.endFront.text = nc.endBack.text;
				em.playVictory();
				if(Application.loadedLevel == 31){
					nc.realVictory();
					realVictory = true;
				
				}
			}else{
				nc.endBack.text = Loc.text("defeat");
				nc.endFront.text = nc.endBack.text;
				em.playGameOver();
			}
			nc.over.SetActive(true);
			nc.endBack.GetComponent<Animator>().SetTrigger("overInit");
			playerControl.stopControls = true;
		}
		if(!realVictory){
			yield return new WaitForSeconds(1.5f);
		}else{
			yield return new WaitForSeconds(5f);
			nc.firework.SetActive(false);
		}
		nc.over.SetActive(false);
		playerControl.levelVictory();
		nc.initEndMenu();
	}
	public void initDeath(){
		Collider2D[] colliders = GetComponents<Collider2D>();
		foreach (Collider2D collider in colliders) {
			// As triggers, the colliders no longer stop the body, so the dying player falls
			// through the level.
			collider.isTrigger = true;
		}
		SpriteRenderer[] allSpr = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spr in allSpr) {
			// Moves every child sprite to the UI sorting layer so the body draws above the scene.
			spr.sortingLayerName = "UI";
		}

		GetComponent<PlayerControl>().enabled = false;
		GetComponentInChildren<Gun>().enabled = false;
		anim.SetTrigger("Die");
		StartCoroutine("Victory");
	}

	public void TakeDamage (Transform enemy)
	{

		// No damage, blood or sound once the round has ended.
		if(playerControl.stopControls) return;
		blood.Play();
		health -= damageAmount;
		if (health < 0f) {

			health = 0;
		}

		UpdateHealthBar();

		// A sound plays only if none is playing and 0.75 s have passed; for example, a hit 0.5 s
		// after a voiced one stays silent.
		if(!soundOff && !audio.isPlaying && Time.time >= nextPlayAudio){
			int n = UnityEngine.Random.Range (0, ouchClips.Length);
			audio.clip = ouchClips[n];
			audio.Play ();
			nextPlayAudio = Time.time + 0.75f;
		}

	}
	public void distanceDamage (Transform enemy)
	{
		
		if(playerControl.stopControls) return;
		blood.Play();
		// Knockback applies only while grounded. It is pushed away from the enemy along x, and the
		// velocity is zeroed first so the force alone sets the motion.
		if(playerControl.canJump){
			Vector3 hurtVector;

			float xDist = transform.position.x - enemy.position.x;
			// If we're to the right of the enemy, the damage should be to the right, and vice versa.
			if (xDist > 0){
				hurtVector =  new Vector2(7, 0.7f);}
			else{
				hurtVector =  new Vector2(-7, 0.7f);}
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.angularVelocity = 0;
			// Apply a force in this direction with a magnitude of hurtForce.
			rigidbody2D.AddForce ( hurtVector * hurtForce * 9);

			// Blocks a jump for 0.3 s so the knockback is not cancelled right away.
			playerControl.nextJump = Time.time + 0.3f;
		}
		
		// Double the base damage: 4 per hit with the default of 2, against 2 for TakeDamage and 6
		// for stickDamage.
		health -= damageAmount * 2f;
		if (health < 0f) {
			
			health = 0;
		}

		UpdateHealthBar();
		if(!soundOff && !audio.isPlaying && Time.time >= nextPlayAudio){
			int n = UnityEngine.Random.Range (0, ouchClips.Length);
			audio.clip = ouchClips[n];
			audio.Play ();
			nextPlayAudio = Time.time + 0.75f;
		}
	}
	
	
	public void stickDamage (Transform enemy)
	{
		
		if(playerControl.stopControls) return;
		blood.Play();
		health -= damageAmount * 3f;
		if (health < 0f) {
			
			health = 0;
		}
		
		UpdateHealthBar();
		
		if(!soundOff && !audio.isPlaying && Time.time >= nextPlayAudio){
			int n = UnityEngine.Random.Range (0, ouchClips.Length);
			audio.clip = ouchClips[n];
			audio.Play ();
			nextPlayAudio = Time.time + 0.75f;
		}
	}
	
	private float nextPlayAudio;

	public void UpdateHealthBar()
	{
		// Example: 70 of 140 shows "50%", and the cast drops any fraction.
		float shadowHealth = health * 100 / healthMax;
		healthText.text = ((int)shadowHealth).ToString() + "%";
		healthShadowText.text = healthText.text;
		setHeartIn();
		textAnim.SetTrigger("Scale");

		// Plays the screen-edge damage animations on every refresh, including the initial one from
		// Awake.
		damageTop.SetTrigger("damage");
		damageBottom.SetTrigger("damage");
	}
	private EndLevelMenu em;
	
	private Animator damageTop;
	private Animator damageBottom;

}
