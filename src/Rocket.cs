/*
 * Acts as a pooled projectile that returns to ObjectPool 2 s after being enabled, or right after
 * it hits something. A living enemy takes HurtFinal. Other colliders explode the rocket, except
 * pickups, the player, frontCheck and cake. The exploded flag limits each flight to one explosion.
 */
using UnityEngine;
using System.Collections;


public class Rocket : MonoBehaviour {
	public GameObject explosion;
	private bool exploded;
	
	// Use this for initialization
	private void OnEnable () {
		StartCoroutine("returnToPool", 2f);
	}

	IEnumerator returnToPool( float waitTime){
		yield return new WaitForSeconds(waitTime);
		// The rocket is pooled only if it is still active when the wait ends.
		if(gameObject.activeSelf){
			rigidbody2D.velocity = Vector3.zero;
			rigidbody2D.angularVelocity = 0;
			exploded = false;
			ObjectPool.instance.PoolObject(gameObject);
		}
	}



	private void OnExplode(){
		exploded = true;
		GameObject tempExp = ObjectPool.instance.GetObjectForType(explosion.name, true);
		if(tempExp){
			tempExp.name = explosion.name;
			tempExp.transform.position = transform.position;
		}
	}

	void OnTriggerEnter2D (Collider2D col){
		if(col.tag == "Enemy") {
			Enemy en = col.gameObject.GetComponent<Enemy>();
			if(!en.dead && !exploded){
				en.HurtFinal();
				OnExplode();
				// A 0 s wait still yields once, so pooling happens on a later frame.
				StartCoroutine("returnToPool", 0f);
			}
		}else if(col.gameObject.tag != "Pickups" && col.gameObject.tag != "Player" && col.gameObject.name != "frontCheck" && col.gameObject.name != "cake" &&
		         !exploded){
			OnExplode();
			StartCoroutine("returnToPool", 0f);
		}
	}
	
}
