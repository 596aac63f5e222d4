/*
 * Unity component whose lifecycle and GUI callbacks all do nothing.
 */
using UnityEngine;

public class MinerCardTest : MonoBehaviour {
	
	void Awake()
	{
		
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		
	}
	
	void OnGUI()
	{
		
	}
	
	void OnApplicationQuit()
	{
		
	}
}
