using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the final score and depth from PlayerPrefs and builds the player name from keyboard input.
/// </summary>
public class GameCompleteManager : MonoBehaviour {			
	public static GameCompleteManager Instance;
	
	string PlayerName = string.Empty;
	protected UILabel PlayerNameInput;
	protected UILabel FinalScoreDisplay;
	protected UILabel FinalDepthDisplay;
	int MAX_CHARS = 8;
	private bool isKeyDown;
	
	public List<string> HiScoreNames = new List<string> ();
	public List<int> HiScores = new List<int>();
	
	// Use this for initialization
	void Start () {
		if (!Instance) {
			Instance = this;	
		}
		
		// Get reference to player name input
		PlayerNameInput = GameObject.Find ("PlayerNameInput").GetComponent<UILabel> ();
		
		// Get reference to the score and depth displays
		FinalScoreDisplay = GameObject.Find ("FinalScoreDisplay").GetComponent<UILabel> ();
		FinalDepthDisplay = GameObject.Find ("FinalDepthDisplay").GetComponent<UILabel> ();
		
		
		// Get Hi Score List

		for (int i = 0; i < 20; i ++) {
			// Fills 20 entries: scores 0, 20, ... 380 and names AAAAA0 to AAAAA19.
			HiScores.Add (i * 20);
			HiScoreNames.Add ("AAAAA" + i);
		}
		
		// Input score and depth totals
		FinalScoreDisplay.text = PlayerPrefs.GetInt ("Score").ToString ();
		FinalDepthDisplay.text = PlayerPrefs.GetInt ("Depth").ToString () + "m";
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.anyKey) {
			// Makes one edit per press; another edit needs every key released first, since
			// isKeyDown clears only when no key is held.
			if (!isKeyDown) { 
				isKeyDown = true;
							
				if (!Input.GetKey(KeyCode.Backspace)) { // If not backspace
					PlayerNameInput.color = new Color (255,255,255);
					
					// At MAX_CHARS (8) further typing is dropped and the label colour changes
					// instead.
					if (PlayerName.Length < MAX_CHARS) {
						PlayerName += Input.inputString;		
					} else {
						PlayerNameInput.color = new Color(255,0,0); // Change colour of label
					}
				} else { // If backspace pressed
					PlayerNameInput.color = new Color (255,255,255);
					if (PlayerName.Length > 0) {
						PlayerName = PlayerName.Substring (0, PlayerName.Length-1);
					}
				}

				// The label always shows the name upper-cased, while PlayerName keeps the typed
				// case.
				PlayerNameInput.text = PlayerName.ToUpper ();
			}
			
		} else {
			isKeyDown = false;	
		}
	}
	
	void GenerateColumn () {
		// Spawns 100 random blocks along x, 10 units apart, from 0 to 990.
		for (int i = 0; i < 100; i ++) {
			int randomBlock = (int)MinerBlocks.getRandomBlockType();
			GameObject block = Instantiate(MinerBlocks.Instance.BlockTypeBlockPrefabDict[randomBlock], new Vector3 (i * 10, 0, 0), Quaternion.identity) as GameObject;
		}
		
		
	}
	
	
}
