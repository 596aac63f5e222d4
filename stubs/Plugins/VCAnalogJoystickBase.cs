// Stand-in for the virtual-controls plugin's analog joystick: only the lookup by name.
using UnityEngine;

public class VCAnalogJoystickBase : MonoBehaviour
{
	public string vcName;

	// The joystick of that name in the scene, or null.
	public static VCAnalogJoystickBase GetInstance(string vcName)
	{
		foreach (Object found in FindObjectsOfType(typeof(VCAnalogJoystickBase)))
			if (((VCAnalogJoystickBase)found).vcName == vcName) return (VCAnalogJoystickBase)found;
		return null;
	}
}
