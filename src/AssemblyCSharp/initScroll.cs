/*
 * Eases the object upward toward scrollPosY with a lerp factor that grows every frame. Once its
 * height passes a threshold, it sets the animator's visible flag one time.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class initScroll : MonoBehaviour
	{
		
		private Vector3 scrollTo;
		public float scrollPosY = -15.45f;
		private float time = 0.3f;

		public Animator anim;
		private bool inited = false;
		

		void Start () {
			scrollTo = transform.position;
			scrollTo.y = scrollPosY;
		}
		
		void Update () {
			if(transform.position.y < scrollPosY){
				time += Time.deltaTime * 5;
				transform.position = Vector3.Lerp(transform.position, scrollTo, Time.deltaTime * time);
			}
			if(!inited){
				// With the default of -15.45 the threshold is -17.77, so visible turns on before
				// the object reaches its target.
				if(transform.position.y > scrollPosY + scrollPosY * 0.15f ){
					inited = true;
					anim.SetBool("visible",true);
			}
		}
	}
}
}
