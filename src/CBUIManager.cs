using UnityEngine;

/// <summary>
/// User Interface manager.
/// </summary>
public class CBUIManager : MonoBehaviour {
}
