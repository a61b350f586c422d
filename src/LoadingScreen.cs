using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	/// <summary>
	/// Only one instance survives scene loads. Later copies destroy themselves in Awake.
	/// </summary>
	private static LoadingScreen instance = null;
	/// <summary>
	/// Must be set before Awake, which copies it into the GUITexture.
	/// </summary>
	public Texture2D texture;
	
	// Use this for initialization
	void Awake ()
	{
		// if a LoadingScreen already exists
		if (instance) {
			// Destroy as we are already in loading screen
			Destroy(gameObject);
			// Return here so the duplicate does not replace instance.
			return;
		}

		// create a new reference to LoadingScreen if it does not exist
		instance = this;
		
		// Create the gui texture
		gameObject.AddComponent<GUITexture>().enabled = false;
		// Asign the loading screen texture
		guiTexture.texture = texture;
		// center the loading screen in the middle
		transform.position = new Vector3(0.5f,0.5f,0.0f);

		// do not destory while changing level
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Load a scene with index
	/// </summary>
	/// <param name="index">
	/// A <see cref="System.Int32"/>
	/// </param>
	public static void Load(int index)
	{
		// Without an instance, the call only logs an error and loads nothing.
		if (NoInstance ())
			return;
		instance.guiTexture.enabled=true;
		Application.LoadLevel(index);
	}
	
	/// <summary>
	/// Load scene with string name
	/// </summary>
	/// <param name="name"></param>
	public static void Load(string name)
	{
		if (NoInstance ())
			return;
		instance.guiTexture.enabled=true;
		Application.LoadLevel(name);
	}
	
	// Remove loading screen once the level is loaded
	void OnLevelWasLoaded(int level)
	{
		guiTexture.enabled=false;
	}


	/// <summary>
	/// Checks whether the loading screen is missing.
	/// </summary>
	/// <returns><c>true</c>, if there is no instance, <c>false</c> otherwise.</returns>
	static bool NoInstance()
	{
		if (!instance) Debug.LogError("Loading Screen is not existing in scene.");
		return !instance;
	}
}
