/*
 * Keeps the player's canJump flag true while this trigger overlaps a Ground- or Enemies-layer
 * collider, and clears it when one leaves. A fresh landing holds off the next jump by 0.2 s
 * through nextJump.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class groundCheck : MonoBehaviour
	{
		private int ground;
		private int enemies;

		public PlayerControl pc;
		
		void OnTriggerEnter2D(Collider2D other){
			if ( other.gameObject.layer == ground ||
			    other.gameObject.layer == enemies
			    ){
				// Only a landing from a non-jumpable state pushes nextJump; staying in contact
				// does not.
				if(!pc.canJump){
					pc.nextJump = Time.time + 0.2f;
				}
				pc.canJump = true;
			}
		}

		void OnTriggerStay2D(Collider2D other){
			if (other.gameObject.layer == ground ||
			    other.gameObject.layer == enemies
			    ){
					pc.canJump = true;
			}
		}
		
		// Use this for initialization
		void Start () {
			ground = LayerMask.NameToLayer("Ground");
			enemies = LayerMask.NameToLayer("Enemies");
		}
		
		void OnTriggerExit2D(Collider2D other){
			
			if (other.gameObject.layer == ground ||
			    other.gameObject.layer == enemies
 
			    ){
					// Leaving one collider clears the flag even if another still overlaps, until
					// OnTriggerStay2D sets it again.
					pc.canJump = false;
			}
		}
		// Update is called once per frame
		void Update () {

		}
	}
}
