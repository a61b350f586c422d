/*
 * Acts as a pooled pickup that the player collects by touching it and that enemies wear down by
 * one HP per contact. Collecting it adds a cake, 100 points and a time bonus, and resets
 * mobController's spawn timer. Running out of HP or lifetime still advances the round counter,
 * with no points, and pools the cake. returnToPool restores HP, motion and rotation so a reused
 * cake starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class cake : MonoBehaviour {

	private AudioSource collect;
	public GameObject arrowIn;

	[HideInInspector]
	public float lifetime;
	[HideInInspector]
	public int HP;
	public int maxHP = 100;
	[HideInInspector]
	public bool dead;

	private mobController mc;
	private ParticleSystem stars;

	private float lastHitTime;
	private float repeatDamagePeriod = 0.25f;

	// Heath shadow related
	public Text healthText;
	public Text healthShadowText;
	public Animator textAnim;
	// Heath shadow related

	//sound
private	bool soundOff;

	public void setActiveArrow(bool state){
		arrowIn.SetActive(state);
	}

	private bool picked;
	void Start () {

		collect = GameObject.Find("pickupBrain").GetComponent<AudioSource>();
		HP = maxHP;
		stars = GameObject.Find("bonusFX").GetComponent<ParticleSystem>();
		mc = GameObject.Find("mobController").GetComponent<mobController>();
		if(PlayerPrefs.GetInt("soundOff") == 1 ){
			soundOff = true;
		}else{
			soundOff = false;
		}
	}
	
	void OnCollisionStay2D (Collision2D col)
	{
		
		// Enemy contact costs at most one HP per 0.25 s, shared with the same check in
		// OnCollisionEnter2D.
		if (col.gameObject.tag == "Enemy"  && (Time.time > lastHitTime + repeatDamagePeriod)) {
			lastHitTime = Time.time;
			if(HP > 0f){
				HP -- ;
				
				
				healthShadowText.text = HP.ToString() + "%";
				healthText.text = healthShadowText.text;
				
				textAnim.SetTrigger("Scale");
			}
			
		}
		
	}

	void OnCollisionEnter2D(Collision2D other){
		if(!picked && other.gameObject.tag == "Player"){
			picked = true;
			stars.gameObject.transform.position = transform.position;
			stars.Play();
			mc.returnArrow();
			mc.cakeSpawnedTime = 0f ;
			mc.score.incScore(1);
			mc.score.incScoreLevel(100);
			// Example: lifetime 12.9 and pickup at 10.0 give dif 2 and a bonus of 10; a lifetime
			// already past gives none.
			int dif = (int)(lifetime - Time.time);
			if(dif > 0){
				mc.score.incScoreLevel(dif * 5);
			}

			if(!soundOff && !collect.isPlaying){
				collect.Play();
				Debug.Log("collected brain!");
			}
			returnToPool();
		}else if (other.gameObject.tag == "Enemy" && (Time.time > lastHitTime + repeatDamagePeriod)) {
			lastHitTime = Time.time;
			if(HP > 0f){
				HP -- ;


				healthShadowText.text = HP.ToString() + "%";
				healthText.text = healthShadowText.text;
				
				textAnim.SetTrigger("Scale");
			}
			
		}
	}

	void Update () {
		if(HP <= 0 || Time.time >= lifetime){
			if(!dead){
				dead =true;
				// A lost cake still counts toward cakesLimit, so the round can end without the
				// player collecting.
				mc.score.incCounter(1);
				returnToPool();
			}
		}
	}
	private void OnEnable(){
		// Clears picked so a cake taken from the pool can be collected again.
		picked = false;
	}
	private void returnToPool(){
		setActiveArrow(false);
		rigidbody2D.velocity = Vector3.zero;
		rigidbody2D.angularVelocity = 0;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		HP = maxHP;
		ObjectPool.instance.PoolObject(gameObject);
	}
	public void found(){
		stars.Play();
	}
}
