/*
 * Reports to a living enemy whether it stands on Ground. Touching Ground calls setTriggers(false)
 * once. After contact ends, setTriggers(true) follows only if 0.05 s pass without new contact.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class groundCheckMob : MonoBehaviour
	{
		
		private int ground;
		public Enemy enemy;
		
		void OnTriggerEnter2D(Collider2D other){
			if (!state && !enemy.dead &&
			    other.gameObject.layer == ground
			    ){
					state = true;
					inAir = false;
					enemy.setTriggers( !state);
				}
		}

		private bool state;
		private float lastFalseChange;
		private bool inAir;

		void OnTriggerStay2D(Collider2D other){
			if (!state && !enemy.dead &&
			    other.gameObject.layer == ground
			    ){
					state = true;
					inAir = false;
					enemy.setTriggers( !state);
			}
		}
		
		// Use this for initialization
		void Start () {
			ground = LayerMask.NameToLayer("Ground");
			
		}
		 
		void OnTriggerExit2D(Collider2D other){
			if (state && !enemy.dead &&
			    other.gameObject.layer == ground
			    ){
					state = false;
					inAir = false;
					lastFalseChange = Time.time;
			}
		}

		void FixedUpdate(){
			// inAir limits this to one call per departure, and contact regained within 0.05 s
			// cancels it by setting state again.
			if (!enemy.dead && !state && !inAir && Time.time -lastFalseChange  > 0.05f){
				inAir = true;
				enemy.setTriggers( !state);
			};
		}
	}
}
