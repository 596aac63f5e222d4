using UnityEngine;
using System.Collections;

/// <summary>
/// Cycles the UILabel on this GameObject through ColorList while CycleColors is true, and fades it
/// out when set false.
/// </summary>
public class ColorCycleUILabel : MonoBehaviour {
	// VARIABLES
	public Color[] ColorList; // List of colors to cycle through
	public int currentColorIndex; // Current color index
	bool cyclingColors; // If cycling colors

	public Color CurrentColor; // Current lerped color
	public Color TargetColor; // Destination lerped color
	
	UILabel targetComponent; // UILabel component for display
	float currentAlpha;
	
	void Awake() {
		targetComponent = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Runs every 0.04 s while cycling and restarts the colour transition toward the next entry
	/// each time.
	/// </summary>
	void incrementColor () {
		StopCoroutine("transitionColor");
		
		// Wraps to the first colour after the last. An empty ColorList still sets the index to 0,
		// and reading ColorList[0] then throws.
		if (currentColorIndex < ColorList.Length - 1) {
			currentColorIndex ++;	
		} else {
			currentColorIndex = 0;	
		}
		
		TargetColor = ColorList [currentColorIndex];
		StartCoroutine("transitionColor");
	}
	
	public bool CycleColors {
		get {
			return cyclingColors;	
		}
		
		set {
			Debug.Log ("CycleColors set");
			
			// Only a false-to-true change starts the repeat, so setting true twice does not stack
			// two invocations.
			if (!cyclingColors && value) {
				InvokeRepeating ("incrementColor", 0, 0.04f);
			}
			
			cyclingColors = value;
			
			// Forces the label fully opaque before cycling begins.
			if (cyclingColors) {
				targetComponent.color = new Color (
					targetComponent.color.r,
					targetComponent.color.g,
					targetComponent.color.b,
					1
				);
				
				currentAlpha =1;
			}	else {
				currentAlpha = 0;
				// Stop cycling colors
				CancelInvoke("incrementColor");
				
				
				// Fade out
				StartCoroutine(fadeOutAlpha());
				
			}
		}
	}

	IEnumerator transitionColor () {
		while (CurrentColor != TargetColor) {
			// Moves 2 * deltaTime of the remaining gap every 0.1 s. At 60 fps that is about 3% per
			// step, so the colour closes in gradually.
			CurrentColor = Color.Lerp (CurrentColor, TargetColor, 2f * Time.deltaTime);
			targetComponent.color = CurrentColor; // Give the new value to the component
			yield return new WaitForSeconds(0.1f);
		}			
		
		StopCoroutine("transitionColor");
	}
	
	IEnumerator fadeOutAlpha () {
		// Keeps the target hue and only drives alpha to 0.
		TargetColor = new Color (
			TargetColor.r,
			TargetColor.g,
			TargetColor.b,
			0
		);
		while (CurrentColor != TargetColor) {
			CurrentColor = Color.Lerp (CurrentColor, TargetColor, 2f * Time.deltaTime);
			targetComponent.color = CurrentColor; // Give the new value to the component
			yield return new WaitForSeconds(0.1f);
		}			
		
		StopCoroutine("fadeOutAlpha");
	}
	
	IEnumerator fadeInAlpha () {
		TargetColor = new Color (
			TargetColor.r,
			TargetColor.g,
			TargetColor.b,
			1
		);
		while (CurrentColor != TargetColor) {
			CurrentColor = Color.Lerp (CurrentColor, TargetColor, 2f * Time.deltaTime);
			targetComponent.color = CurrentColor; // Give the new value to the component
			yield return new WaitForSeconds(0.1f);
		}			
		
		StopCoroutine("fadeInAlpha");
	}
	

}
