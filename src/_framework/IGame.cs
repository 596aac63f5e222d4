/*
 * Declares parameterless methods named after Unity's MonoBehaviour lifecycle messages.
 */
using UnityEngine;

namespace _framework {
	public interface IGame {
		void Awake ();
		void Start ();
		void Update ();
		void OnGUI ();
		void OnApplicationQuit ();
	}
}
