using UnityEngine;

/// <summary>
/// Both callbacks are empty; this component has no effect at runtime.
/// </summary>
public class Miner_Animator : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
