using UnityEngine;
using _framework;

/// <summary>
/// Forwards NGUI click and hover messages for this GameObject to ButtonManager.
/// </summary>
public class NGUIButton : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick() {
		ButtonManager.Instance.onButtonClick(gameObject);
	}
	
	/// <summary>
	/// NGUI sends false when the pointer leaves, which is reported as a button out.
	/// </summary>
	void OnHover(bool isOver) {
		if (isOver) {
			ButtonManager.Instance.onButtonHover(gameObject);
		} else {
			ButtonManager.Instance.onButtonOut(gameObject);
		}
	}
}
