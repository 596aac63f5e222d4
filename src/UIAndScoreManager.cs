/*
 * Tracks score, time left, health and depth for a run, and drives the HUD from them. Start
 * publishes the singleton, fills the score tables, finds the scene labels by name and subscribes
 * to game events from MisterMinerPrototype.Instance, so that instance must already exist. Event
 * handlers change Score, Counter, health and linesCleared. Update eases the shown numbers toward
 * those values and drains the timer. Once health is no longer above zero, Update slows time toward
 * a stop and waits for a click to load the main menu. ShowGameOver reveals the result labels,
 * stores score and depth in PlayerPrefs and submits them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAndScoreManager : MonoBehaviour
{

	public static UIAndScoreManager Instance;

	public MisterMinerPrototype mm;
	public GUIText TxtHealth;
	public GUIText TxtScore;
	public GUIText TxtLines;
	public GameObject TimeProgressBar;

	private UISlider timeBar;
	private UILabel scoreDisplay;
	private UILabel depthDisplay;
	private UILabel remainingDisplay;
	private UILabel remainingLabel;


	private UILabel gameOverLabel;
	private UILabel finalScoreLabel;
	private UILabel finalScoreDisplay;
	private UILabel finalDepthLabel;
	private UILabel finalDepthDisplay;
	private UILabel restartLabel;

	private ColorCycleUILabel gameMessage;


	public GameObject txtWarning;
	public GameObject txtWarningKey;

	private float displayDelay = 5.0f;
	private float displayCounter = 2.0f;


	// where to display the remaining number when it appears
	private Vector3 remainingDisplayPosition;
	private Vector3 remainingDisplayTargetPosition;

	const float MAX_TIME = 100.0f;
	const float INITIAL_TIME = 80.0f;
	const int INITIAL_HEALTH = 3;

	/// <summary>
	/// Time left, in the same units as MAX_TIME. Update drains it at twice real time, and every
	/// bonus is capped at MAX_TIME.
	/// </summary>
	private float Counter = INITIAL_TIME;

	private float TimeUnit = 4.0f;
	private float TimeBonus = 15.0f;

	public Dictionary<int, int> ScoreMiningValues = new Dictionary<int, int>();
	public Dictionary<int, int> ScorePickupValues = new Dictionary<int, int>();
	private  int DefaultBlockScore = 50;

	private  int ScoreDirtBlock = 50;
	private  int ScoreGoldBlock = 75;

	private  int ScoreStoneBlock = 60;
	private  int ScoreRedstoneBlock = 65;
	private  int ScoreCreeperKill = 100;
	private  int ScoreGoldPickup = 150;

	private int _health;

	public int health {
		get {
			return _health;
		}
		set {
			// The hearts are redrawn only when the value actually changes.
			if (_health != value) {
				_health = value;
				UpdateHealthDisplay ();
			}
		}
	}

	public
	int linesCleared;

	int	Score;

	private float displayScore;

	public string LastScore;

	public int blocksRemaining;
	public float blocksRemainingDisplay;

	public bool GameOver;

	public GameObject tutorialText;
	public GameObject tutKey1;
	public GameObject tutKey2;
	public GameObject tutKey3;

	private List<GameObject> HealthSprites = new List<GameObject> ();

	private bool isTutorialOn = true;


	// Use this for initialization
	void Start ()
	{
		Instance = this;

		hideWarning ();

		ScoreMiningValues [BM.DIRT] = ScoreDirtBlock;
		ScoreMiningValues [BM.GOLD] = ScoreGoldBlock;
		ScoreMiningValues [BM.STONE] = ScoreStoneBlock;
		ScoreMiningValues [BM.REDSTONE] = ScoreRedstoneBlock;
		ScorePickupValues [BM.GOLD] = ScoreGoldPickup;

		timeBar = TimeProgressBar.GetComponent<UISlider> ();
		scoreDisplay = GameObject.Find ("ScoreDisplay").GetComponent<UILabel> ();
		depthDisplay = GameObject.Find ("DepthDisplay").GetComponent<UILabel> ();

		remainingDisplay = GameObject.Find ("RemainingDisplay").GetComponent<UILabel> ();
		remainingLabel = GameObject.Find ("RemainingDisplay").GetComponent<UILabel> ();
		remainingDisplayPosition = remainingDisplay.gameObject.transform.position;
		remainingDisplayTargetPosition = remainingDisplayPosition;

		gameOverLabel = GameObject.Find ("GameOverLabel").GetComponent<UILabel> ();
		finalScoreDisplay = GameObject.Find ("FinalScoreDisplay").GetComponent<UILabel> ();
		finalScoreLabel = GameObject.Find ("FinalScoreLabel").GetComponent<UILabel> ();
		finalDepthLabel = GameObject.Find ("FinalDepthLabel").GetComponent<UILabel> ();
		finalDepthDisplay = GameObject.Find ("FinalDepthDisplay").GetComponent<UILabel> ();
		restartLabel = GameObject.Find ("RestartLabel").GetComponent<UILabel> ();

		gameOverLabel.enabled = restartLabel.enabled
			= finalDepthDisplay.enabled
			= finalDepthLabel.enabled
			= finalScoreLabel.enabled
			= finalScoreDisplay.enabled
			= false;


		HealthSprites.Add (GameObject.Find ("health0").gameObject);
		HealthSprites.Add (GameObject.Find ("health1").gameObject);
		HealthSprites.Add (GameObject.Find ("health2").gameObject);
		HealthSprites.Add (GameObject.Find ("health3").gameObject);


		gameMessage = GameObject.Find ("message").GetComponent<ColorCycleUILabel> ();
		// _health starts at 0, so this assignment goes through the setter and shows the health3
		// sprite.
		health = 3;

		mm = MisterMinerPrototype.Instance;

		// These subscriptions are how score, health and depth change during play.
		mm.onDie += new dDie (onDie);
		mm.onLineClear += new dLineClear (onLineClear);
		mm.onBlockSeqDestroyed += new dBlockSeqDestroyed (onDestroyBlocks);
		mm.onPlayerHit += new dNotifyHit (onPlayerHit);
		mm.onGetPickup += new dNotifyPickup (onPickupCollect);

		displayMessage ("GET READY", 5.0f);
	}

	// this function display a message in the game (like level up, boss fight, etc)

	public void displayMessage(string str, float duration ){
		// Cancelling the pending hideMessage first keeps an earlier message's timer from stopping
		// this message's colour cycling early.
		CancelInvoke ("hideMessage");
		gameMessage.CycleColors = true;
		gameMessage.gameObject.GetComponent<UILabel> ().text = str;
		Invoke ("hideMessage", duration);

	}

	public void hideMessage(){
		gameMessage.CycleColors = false;
	}

	private void onDie ()
	{
		
		Debug.Log("UIAndScoreManager.onDie()");
		// -1 is out of range for the sprite list, so no heart is shown, and Update switches to its
		// game-over branch.
		health = -1;
		ShowGameOver ();
	}

	private void UpdateHealthDisplay ()
	{


		for (var i = 0; i < HealthSprites.Count; i++) {
			// All hearts are turned off, then only the sprite whose index equals health is shown;
			// sprite healthN stands for N health.
			HealthSprites [i].active = false;
		}

		if (_health >= 0 && _health < HealthSprites.Count && HealthSprites [_health] != null) {
			HealthSprites [_health].active = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if (health > 0) {
			Counter -= Time.deltaTime * 2.0f;
		
			// The run ends once when the timer reaches 0.5 or less. GameOver blocks re-entry,
			// health is set to 1, and an explosion is created at the miner's position.
			if (Counter <= 0.5f   && !GameOver) {
				Counter = 0.0f;
				GameOver = true;
				health = 1;  
				MisterMinerPrototype.Instance.CreateExplosion(Miner_Controller.Instance.transform.position,2 , true);

			}
			
			// Lerp by 0.2 moves the shown score a fifth of the remaining gap each frame: from 0
			// toward 100 it shows 20, then 36, then 48.8.
			displayScore = Mathf.Lerp (displayScore, Score, 0.2f);
			
			TxtScore.text = "SCORE:  " + Mathf.Round (displayScore);
			scoreDisplay.text = Mathf.Round (displayScore).ToString ();
			TxtLines.text = "LINES:  " + linesCleared;
			TxtHealth.text = "HEALTH: " + health.ToString ();
			// The slider shows the fraction of MAX_TIME left; for example, Counter 80 gives 0.8.
			timeBar.sliderValue = Counter / MAX_TIME;
			
			blocksRemainingDisplay = Mathf.Lerp (blocksRemainingDisplay, (float)blocksRemaining, 0.2f);
			remainingDisplay.text = Mathf.Round (blocksRemainingDisplay).ToString ();
			
			displayCounter -= Time.deltaTime;
			
			if (displayCounter < 0) {
				remainingDisplayTargetPosition = remainingDisplayPosition;
			} else {
				remainingDisplayTargetPosition = remainingDisplayPosition;
			}
		

	

		} else {
			// timeScale shrinks by 3% of itself each frame. Update still runs, so the click check
			// works while the game slows down.
			Time.timeScale = Mathf.Lerp (Time.timeScale, 0.0f, 0.03f);
			if (Input.GetMouseButtonDown (0)) {
				Application.LoadLevel ("MainMenu");
			}
		}
	}

	void ShowGameOver ()
	{

		Debug.Log("ShowGameOver()");
		TxtScore.text = "SCORE:  " + Score;
		scoreDisplay.text = Mathf.Round (displayScore).ToString ();
		TxtHealth.text = "HEALTH: " + health;

		if (!gameOverLabel.enabled) {

			gameOverLabel.enabled = restartLabel.enabled
				= finalDepthDisplay.enabled
				= finalDepthLabel.enabled
					= finalScoreLabel.enabled
						= finalScoreDisplay.enabled
							=  true;

		}

		finalDepthDisplay.text = linesCleared.ToString () + " m";
		finalScoreDisplay.text = Score.ToString ();

		// Save writes both values to disk now instead of waiting for the application to quit.
		PlayerPrefs.SetInt ("Score", Score);
		PlayerPrefs.SetInt ("Depth", linesCleared);
		PlayerPrefs.Save ();

		KongregateBridge.SubmitData ("score", Score);
		KongregateBridge.SubmitData ("depth", linesCleared);

	}

	private void hideWarning ()
	{

		txtWarning.active = txtWarningKey.active = false;
	}


	public float onDestroyBlocks (int blockType, int quantity, int remaining)
	{

		// The warning appears only for single-block destructions while fewer than two lines are
		// cleared. Cancelling and re-invoking restarts its 2-second timer.
		if (quantity == 1 && linesCleared < 2) {
			txtWarning.active = txtWarningKey.active = true;
			CancelInvoke ("hideWarning");
			Invoke ("hideWarning", 2);
		}


		int SequenceMultiplier = 1;
		
		// Sequences of three or more get a multiplier of quantity minus 2 and earn that many time
		// units. For example, 5 blocks give multiplier 3, 50*5*3 = 750 points and 12 extra time.
		// One or two blocks score 50 each and add no time.
		if (quantity >= 3) {
			SequenceMultiplier = quantity - 3 + 1;

			Counter += (TimeUnit * SequenceMultiplier);
		}

		int pts = DefaultBlockScore * quantity * SequenceMultiplier;

		LastScore = "+" + pts + "PTS";
		
		Score += pts;

		MisterMinerPrototype.Instance.addGameUpdateText( LastScore , 3.0f);

		if (Counter > MAX_TIME) {
			Counter = MAX_TIME;
		}


		// The first block destruction hides the tutorial text and keys, and only that one time.
		if (isTutorialOn) {
			tutorialText.active = tutKey1.active = tutKey2.active = tutKey3.active = false;
			isTutorialOn = false;
		}


		// Returns the running total, not the points from this sequence.
		return Score;
	}
	
	public void updateRemaining(int remaining)
	{
		// remaining is clamped at -1, so blocksRemaining never drops below 0. It is shown as
		// remaining + 1; for example, 4 displays 5.
		if (remaining < -1)
			remaining = -1;


		blocksRemaining = remaining + 1;

		displayCounter = displayDelay;
	}

	public void onPickupCollect (int blockType, Vector3 pos)
	{
		// Every pickup scores the flat gold pickup value of 150, whatever its type.
		int pts = ScoreGoldPickup;
		
		LastScore = "+" + pts + "PTS";
		
		Score += pts;

		MisterMinerPrototype.Instance.addGameUpdateText( LastScore , 3.0f);
	}

	public void onKillEnemy (Vector3 pos)
	{
		int pts = ScoreCreeperKill;
		
		LastScore = "+" + pts + "PTS";
		

		Score += pts;
		
		// Unlike the other scoring handlers, this one places its score text at the kill position.
		MisterMinerPrototype.Instance.addGameUpdateText(pos,  LastScore , 3.0f);
	}

	public void onLineClear (int remaining, int currentLevel)
	{
		linesCleared++;
		depthDisplay.text = linesCleared.ToString () + "m";

		// The remaining count updates 1.5 s later through the coroutine, and the ground colour
		// changes after 1 s.
		StartCoroutine (delayedRemainingUpdate (remaining));

		// Each cleared line adds 15, capped at MAX_TIME, so 90 becomes 100 rather than 105.
		Counter += TimeBonus;

		if (Counter > MAX_TIME) {
			Counter = MAX_TIME;
		}

		Invoke ("cycleGroundColor", 1);
		displayMessage ("LEVEL CLEAR!", 1.0f);
	}

	void cycleGroundColor ()
	{
		MinerBlocks.Instance.currentGroundColorIndex++;
	}

	public void onPlayerHit (Vector3 dir)
	{
		Debug.Log ("Player Hit!");
		health--;
		// At zero health, Update stops draining the timer and starts slowing time.
		if (health <= 0) {
			ShowGameOver ();
		}
	}
	
	IEnumerator delayedRemainingUpdate (int remaining)
	{
		// WaitForSeconds follows scaled time, so this delay stretches while timeScale is being
		// lowered.
		yield return new WaitForSeconds (1.5f);
		blocksRemaining = remaining + 1;
	}

	
}
