/*
 * Pooled bonus crate. OnEnable resets the picked flag, throws the body with a random force and
 * schedules returnToPool after 30 seconds. Start finds a shared effect and sound by the crate's
 * name. The first touch by the "Player" tag plays them, increments the matching counter on
 * newControls and returns the crate at once. returnToPool hides the arrow, stops the body,
 * decrements holder.spawnedHelpers[bonusIndex] and passes the object to ObjectPool.
 */
using UnityEngine;
using System.Collections;

public class Pickup : MonoBehaviour {

	private AudioSource collect;
	private bool soundOff;
	
	
	private newControls nc;
	private mobController holder;

	public int bonusIndex;
	public GameObject arrowIn;
	private bool picked=false;
	
	private ParticleSystem stars;
	
	public void setActiveArrow(bool state){
		arrowIn.SetActive(state);
		holder.hideBonusArrow();
	}
	// Use this for initialization
	void Start () {
		// Only these three names set stars and collect; any other name leaves them null.
		if (name == "speedCrate"){
			stars =GameObject.Find ("pickupSpeedFX").GetComponent<ParticleSystem> ();
			collect=GameObject.Find("pickupSpeed").GetComponent<AudioSource>();
		}else if(name=="healthCrate"){
			stars =GameObject.Find ("pickupHealthFX").GetComponent<ParticleSystem> ();
			collect=GameObject.Find("pickupHealth").GetComponent<AudioSource>();
		}else if(name=="bombCrate"){
			stars =GameObject.Find ("pickupBombFX").GetComponent<ParticleSystem> ();
			collect=GameObject.Find("pickupBomb").GetComponent<AudioSource>();
		}
		
		nc=GameObject.Find("newControls").GetComponent<newControls>();
		
		if(PlayerPrefs.GetInt("soundOff")==1){
			soundOff=true;
		}else{
			soundOff=false;
		}
	
		holder = GameObject.Find("mobController").GetComponent<mobController>();
	}
		IEnumerator returnToPool(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		// Skips everything for an inactive object, so the spawn counter is not decremented for it.
		if(gameObject.activeSelf){
			setActiveArrow(false);
		
			rigidbody2D.velocity=Vector2.zero;
			rigidbody2D.angularVelocity=0;
			transform.rotation=Quaternion.Euler(Vector3.zero);
			
			holder.spawnedHelpers[bonusIndex]--;
			ObjectPool.instance.PoolObject(gameObject);
		}
	}
	
	void OnEnable() {
		picked=false;
		Vector3 force=Vector3.zero;
		float coin = Random.Range(0f,1f);
		float direction=1f;
		if (coin <= 0.5f){
			direction=-1f;
		}
		// Example: x_f 20, y_f 15 and direction -1 give a force of (-700, 525) after the factor of
		// 35.
		float x_f=Random.Range(10f,27f);
		
		float y_f=Random.Range(10f,20f);
		
		force.x=x_f*direction;
		force.y=y_f;
		
		rigidbody2D.AddForce(force*10f*3.5f);	
		
		StartCoroutine("returnToPool",30f);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D(Collider2D other){
		if (!picked && other.tag == "Player"){
			picked=true;
			// Restarting moves the shared effect to this crate before it plays.
			if(stars.isPlaying)
			  stars.Stop();
			stars.gameObject.transform.position=transform.position;
			stars.Play();
			
			if(name=="healthCrate")
				nc.incMedic();
			else if(name=="bombCrate")
				nc.incBomb();
			else if (name == "speedCrate")
				nc.incSpeed();
			
			if(!soundOff && !collect.isPlaying){
				collect.Play();
			}
			StartCoroutine("returnToPool",0f);
		}
		
	}
}
