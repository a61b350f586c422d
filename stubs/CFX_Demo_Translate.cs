// Stand-in for the effects pack's CFX_Demo_Translate script: an empty MonoBehaviour.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour {
}
