/*
 * Locks the cursor until Escape is pressed, then keeps it unlocked while WasLocked stays true.
 */
using UnityEngine;
using _framework.features;

namespace _framework.features {
	public class MouseLock : MonoBehaviour {

		public static bool WasLocked { get; set; }

		public static void HandleMouseCursorLocking() {
			if (Input.GetKeyDown("escape")) {
				Screen.lockCursor = false;
				WasLocked = true;
			}

			// Meant to run each frame; WasLocked must be reset elsewhere for the lock to return.
			if (!Screen.lockCursor && !WasLocked) {
				LockCursor();
			} else if (Screen.lockCursor && WasLocked) {
				UnLockCursor();
			}
		}

		private static void LockCursor() {
			Screen.lockCursor = true;
		}

		private static void UnLockCursor() {
			Screen.lockCursor = false;
		}
	}
}
