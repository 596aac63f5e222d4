using UnityEngine;

public class TutorialVideo : MonoBehaviour {
	
	public MovieTexture tutorialMovie;
	public AudioClip tutorialAudio;
	
	public bool isFinished =false;
	
	// Use this for initialization
	void Start () {
		renderer.material.mainTexture = tutorialMovie;
		// The movie's own sound plays through this object's AudioSource; tutorialAudio is not
		// used.
		audio.clip = tutorialMovie.audioClip;
	    tutorialMovie.Play();
		audio.Play(); 
		CameraFade.StartAlphaFade(Color.black, true, 2.0f); 
	}
	
	// Update is called once per frame
	void Update () {
		// isFinished starts this fade only once.
		if(!tutorialMovie.isPlaying && !isFinished){
				isFinished = true;
				Debug.Log("movie finished");
			    //Go to main Menu
				CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0.0f, LoadMenu); //Fade to main Menu
		}
		
		// A click fades out early, whether or not the movie has ended.
		if(Input.GetMouseButtonDown(0)){
			isFinished = true;
			CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0.0f, LoadMenu);
		}
	}
	
	void LoadMenu() {
			tutorialMovie.Stop();
			audio.Stop();
			Application.LoadLevel("MainMenu"); 
	}
}
