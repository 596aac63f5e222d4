using UnityEngine;

public class GameResources : MonoBehaviour {
	
	public static GameResources Instance;
	public static string PlayerName = string.Empty;
	
	public static int Score;
	public static int LinesCleared;
	public static float SurvivalTime;
	
	// Use this for initialization
	void Start () {
		// The first instance to start keeps the static reference.
		if (!Instance) {
			Instance = this;	
		}
		
		// Survives scene loads along with the static score fields.
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
