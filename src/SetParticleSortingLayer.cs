/*
 * Moves this object's particle renderer onto the inspector-named sorting layer at start.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour {
	
	public string sortingLayerName;
	
	void Start() {
		particleSystem.renderer.sortingLayerName = sortingLayerName;
		
	}
}
