/*
 * Runs the menu scene: normal time scale, music played once, and two labels easing toward colors
 * that advance once a second.
 */
using UnityEngine;

public class Min3Menu : MonoBehaviour {
	public AudioClip MenuMusic; 
	public UILabel tt;
	public UILabel tt2;
	public Color[] colors;
	int colorIndex = 0;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f; 
		audio.PlayOneShot(MenuMusic);
		InvokeRepeating("cycleColor",0,1);
	}
	
	// Update is called once per frame
	void Update () {
		tt.color = Color.Lerp (tt.color, colors[colorIndex] ,2.0f*Time.deltaTime);
		// When colorIndex is 0 there is no previous color, so tt2 keeps its color for that second.
		// colors must hold at least one entry, since Update indexes it directly.
		if((colorIndex-1)>=0)
		tt2.color = Color.Lerp (tt2.color, colors[colorIndex-1] ,2.0f*Time.deltaTime);
	}
	
	void cycleColor() {
		
		// Wraps around, so with 3 colors the index runs 0, 1, 2, 0.
		if(colorIndex+1< colors.Length)
		{
			colorIndex =colorIndex+1;
		}
		else
		{					
			colorIndex =0; 
		}
	}
}
