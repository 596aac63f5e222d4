/*
 * Handles menu UI events by the name of the object that raised them. Clicks fade to black and then
 * load a game or tutorial scene, open an external page, or return to the main menu. Hover and out
 * events swap label colors.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour {
	
	public static ButtonManager Instance;
	
	// Use this for initialization
	void Start () {
		// Only the first instance to start becomes the shared Instance.
		if(!Instance) {
			Instance = this;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void onButtonClick(GameObject btn) 
	{
			
		Debug.Log("Button clicked: " +btn.name);
		
		switch(btn.name)
		{
		case "btnStart":
			// The scene change is handed to the fade as a callback rather than run at once.
			CameraFade.StartAlphaFade(Color.black,false,1.5f,0,StartGame);
			break;
			
		case "btnTutorial":
			CameraFade.StartAlphaFade(Color.black,false,1.5f,0,LoadTutorial);
			break;
			
		case "fendario":
			Application.OpenURL("https://twitter.com/fendario");
			break;
			
		case "lanbero":
			Application.OpenURL("https://twitter.com/lanbero");
			break;
		
		case "btnQuit":
			Application.LoadLevel("MainMenu");
			break;
			
	    }
	}
	
	public void onButtonHover(GameObject btn) 
	{
		
		switch(btn.name)
		{
		case "fendario":
	
			// Link-style buttons hold the UILabel on themselves, while start and tutorial keep it
			// on a child named "Label".
			btn.GetComponent<UILabel>().color = Color.white;
			
			break;
			
		case "lanbero":
			
			btn.GetComponent<UILabel>().color = Color.white;
			
			break;
			
		case "btnStart":
			
			btn.transform.Find("Label").gameObject.GetComponent<UILabel>().color = Color.white;
			
			break;
			
		case "btnTutorial":
			
			btn.transform.Find("Label").gameObject.GetComponent<UILabel>().color = Color.white;
			
			break;
			
		}
	}
	
	public void onButtonOut(GameObject btn) 
	{
		
		switch(btn.name)
		{
		case "fendario":
			
			// The resting color is light blue, with RGB values 0, about 0.87 and 1.
			btn.GetComponent<UILabel>().color = new Color(0,223/255f,1);
			
			break;
			
		case "lanbero":
			
			btn.GetComponent<UILabel>().color = new Color(0,223/255f,1);
			
			break;
			
		case "btnStart":
			
			btn.transform.Find("Label").gameObject.GetComponent<UILabel>().color = Color.red;
			
			break;
			
		case "btnTutorial":
			
			btn.transform.Find("Label").gameObject.GetComponent<UILabel>().color = Color.red;
			
			break;
			
		}
	}	
	
	public void StartGame()
	{
		// This requires a scene object named "Manager" that has an audio source.
		GameObject.Find("Manager").audio.Stop();
		Application.LoadLevel("Min3");
	}
	
	public void LoadTutorial()
	{
		GameObject.Find("Manager").audio.Stop();
		Application.LoadLevel("min3-tutorial");
	}
}
