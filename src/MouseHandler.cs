/*
 * Makes an object rise on mouse hover and flip on click, easing position and rotation toward
 * targets each frame.
 */
using UnityEngine;

public class MouseHandler : MonoBehaviour {

	private Quaternion initialRot;
	private Quaternion targetRot;
	
	private Vector3 targetPos = Vector3.zero;
	private Vector3 initialPos = Vector3.zero;
	/// <summary>
	/// An absolute world y value, not an offset from the starting height.
	/// </summary>
	private float hoverHeight = .4f;
	
	void Start () {
		
		initialPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		targetPos =  initialPos;
		
		initialRot = transform.rotation;
		targetRot = initialRot;
	
	}
	
	void Update () {
		// At 60 frames a second the factor is about 0.17, so each frame covers roughly a sixth of
		// the remaining distance.
		transform.position = Vector3.Lerp(transform.position, targetPos , 10.0f*Time.deltaTime);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRot , 10.0f*Time.deltaTime);
	}
	
	void OnMouseEnter () {
		Debug.Log (name + ": MOUSEOVER");
		// x and z come from the current position, which may still be easing toward a target.
		targetPos = new Vector3(transform.position.x, hoverHeight, transform.position.z);
	}

	void OnMouseExit () {
		targetPos = initialPos;
	}
	
	void OnMouseDown () {
		// OnMouseExit restores only the position, so this flip stays after the mouse leaves.
		targetRot = Quaternion.Euler(0, 0, 180);
	}
}
