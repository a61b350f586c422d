using UnityEngine;

/// <summary>
/// Event listener.
/// </summary>
public class CBEventListener : MonoBehaviour {
}
