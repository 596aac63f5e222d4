using UnityEngine;

public class VCTouchWrapper {
	
	//Simulated touch object variables
	public int fingerId; // the fingerId of the finger causing the touch (associated with each screen touch)
	public TouchPhase phase; // describes the phase of the touch (the user could be moving their finger or just touching the screen)
	public Vector2 position; // the screen position coordinates of where the screen is touched
	
	public Vector2 deltaPosition; // the amount of movement the touch has from frame to frame
	
	public bool visited = false;
	public bool debugTouch = false;

	public VCTouchWrapper () {
		visited = false;
		position = new Vector2 ();
		deltaPosition = new Vector2 ();
		// Canceled and fingerId -1 make a fresh wrapper inactive and tied to no finger, like a
		// reset one.
		phase = TouchPhase.Canceled;
		fingerId = -1;
	}
	/// <summary>
	/// Convenience when we need it, preference would be to Set Touch directly
	/// </summary>
	public VCTouchWrapper (Vector2 position) {
		// Stands in for a fresh press at one point: finger 0, no movement, Began, so Active is
		// true.
		this.visited = true;
		this.position = position;
		deltaPosition = new Vector2 ();
		this.fingerId = 0;
		this.phase = TouchPhase.Began;
	}
	public VCTouchWrapper (Touch touch) {
		Set(touch); 
	}

	/// <summary>
	/// Sets the Touch values to sufficiently reset them.
	/// Put the point at zero, end the phase without any movement
	/// and clear the debug flag
	/// </summary>
	public void Reset() {
		visited = false; 
		position = Vector2.zero;
		deltaPosition = Vector2.zero;
		// Ended keeps Active false. debugTouch is cleared only here; Set leaves it as it was.
		phase = TouchPhase.Ended;
		fingerId = -1;
		debugTouch = false;
	}
	
	/// <summary>
	/// Convenience method returns true if Touch contains an active touch
	/// This should be all touches that include Began etc. 
	/// Complement of resetTouch
	/// </summary>
	public bool Active {
		get {
			// Ended and Canceled both count as inactive.
			return phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
		}
	}
	
	/// <summary>
	/// Convenient method to copy values from an existing touch
	/// </summary>
	/// <param name="touch"> The source of the touch for copying </param>
	public void Set(Touch touch) {
		// visited marks a wrapper filled from input; Reset and the default constructor clear it.
		visited = true;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		phase = touch.phase;
		fingerId = touch.fingerId;
	}
}
