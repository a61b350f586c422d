/*
 * Turns the linked enemy around whenever this trigger touches an object tagged Obstacle or on the
 * Ground layer.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class PreventCollision : MonoBehaviour
	{
		public Enemy enemy;

		private int ground;

		void OnTriggerEnter2D(Collider2D other){
			if (other.gameObject.tag == "Obstacle" 
			    || other.gameObject.layer == ground
			    ){
				enemy.Flip();
			}
		}
		
		/// <summary>
		/// Flip runs again on every physics step the overlap lasts, not once per contact.
		/// </summary>
		void OnTriggerStay2D(Collider2D other){
			if (other.gameObject.tag == "Obstacle" 
			    || other.gameObject.layer == ground
			    ){
				enemy.Flip();
			}
		}

		// Use this for initialization
		void Start () {
			ground = LayerMask.NameToLayer("Ground");
		}
		
		// Update is called once per frame
		void Update () {
		}
	}


}
