/*
 * Eases the object upward to scrollPosY with a lerp factor that grows five per second. The object
 * never moves when already at or above the target.
 */
using UnityEngine;

public class bgScroll : MonoBehaviour {
	
	private Vector3 scrollTo;
	public float scrollPosY = 2.4f;
	private float time = 0.1f;
	

	void Start () {
		scrollTo = transform.position;
		scrollTo.y = scrollPosY;
	}
	
	void Update () {
		if(transform.position.y < scrollPosY){
			time += Time.deltaTime * 5;
			transform.position = Vector3.Lerp(transform.position, scrollTo, Time.deltaTime * time);
		}
	}
}
