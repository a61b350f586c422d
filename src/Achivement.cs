using UnityEngine;
using AssemblyCSharp;

public class Achivement : MonoBehaviour {
	/// <summary>
	/// Unity creates this component itself, so setup belongs in Start, not in this constructor.
	/// </summary>
	public Achivement() {}

	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
