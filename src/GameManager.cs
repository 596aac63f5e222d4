/*
 * Builds a TerrainDemo in Awake and forwards Unity's Start and Update calls to it.
 */
using UnityEngine;
using _framework;
using _framework.games;

public class GameManager : MonoBehaviour {
	
	public static GameObject character;
	
	public static IGame game { get; private set; }
	
	void Awake()
	{
		game = new TerrainDemo();
	}
	
	void Start() { game.Start(); }
	void Update() { game.Update(); }
	void OnGUI() { }
	void OnApplicationQuit() { }
	
}
