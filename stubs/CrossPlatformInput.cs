// Stand-in for the standard assets' CrossPlatformInput: the engine's input axes.
using UnityEngine;

public static class CrossPlatformInput {
	public static float GetAxis(string name) {
		return Input.GetAxis(name);
	}
}
