/*
 * Loads the scene named Min3 as soon as this component starts.
 */
using UnityEngine;
using _framework;

public class Loading : MonoBehaviour {
	
	void Start() {
		Application.LoadLevel("Min3");
	}
	
	void Update() {
	}
	
}
