/*
 * Counts effectDuration down after each enable, then stops the particle system with its children
 * and disables any CFX_Demo_Translate on this object.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {
	
	public float effectDuration = 2.5f;
	
	float d;

    void OnEnable()
    {
		d = effectDuration;
    }

	void Update () {
		if(d > 0)
		{
			d -= Time.deltaTime;
			
			if(d <= 0)
			{
				particleSystem.Stop(true);
			
				CFX_Demo_Translate script2 = gameObject.GetComponent<CFX_Demo_Translate>();

				if(script2!=null) {
					script2.enabled = false;
				}
			}
		}
	}
}
