/*
 * Fades the attached Image's alpha toward max or min each frame, once per anim call or back and
 * forth continuously while blink is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class animateHover : MonoBehaviour {
    // Display objects
    public bool hover;
    public bool toState;
    public bool animating;
	private Image image;
	public bool blink;
    // Animations objects
    public float min = 0.117f;
    public float max = 0.7f;
	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
	}
    
	// Update is called once per frame
	void Update () {
		// While blinking, a reached target is flipped so the fade reverses.
		if(blink && toState == hover){
			toState = !hover;
		}
		if(toState != hover){
			animating = true;
			if(toState){
				Color tempColor = image.color;
				
				float newAlpha = Mathf.Lerp(tempColor.a, max, Time.deltaTime * 6);
				tempColor.a = newAlpha;
				image.color = tempColor;
				// Lerp only approaches max, so a 0.001 threshold ends the fade.
				if(max - newAlpha <= 0.001f) {
					if(blink){
						hover = true;
						toState = false;
					}else{
						toState = hover;
					}
				}
			}else{
				Color tempColor = image.color;
				
				float newAlpha = Mathf.Lerp(tempColor.a, min, Time.deltaTime * 6);
				tempColor.a = newAlpha;
				image.color = tempColor;
				if(newAlpha - min <= 0.001f) {
					if(blink){
						hover = false;
						toState = true;
					}else{
						toState = hover;
					}
				}
			}
		}
	}
	public void isblink(){
			blink = true;
	}
	public void unblink(){
		blink = false;
		toState = false;
		animating = false;
		hover = true;
	}
	/// <summary>
	/// A true request stops blinking; mid-fade, hover is set opposite h so Update keeps fading
	/// toward h.
	/// </summary>
	public void anim(bool h){
		if(blink && h){
			blink = false;
			toState = false;
			animating = false;
			hover = false;
		}
		if(!blink){
			toState = h;
			if(animating)
				hover = !h;
		}
	}
}
