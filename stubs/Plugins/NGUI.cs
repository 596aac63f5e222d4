// Stand-in for NGUI's UILabel and UISlider: a label's text and colour and a slider's value, with no
// drawing (there is no renderer here).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISlider : MonoBehaviour
{
	float value;

	// Kept between 0 and 1.
	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}
