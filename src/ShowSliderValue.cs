/*
 * Shows a float on this object's Text as a rounded percentage, so 0.456 becomes "46%".
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour
{
	public void UpdateLabel (float value)
	{
		Text valueText = GetComponent<Text>();
		if (valueText != null)
		{
			valueText.text = Mathf.RoundToInt(value*100) + "%";
		}
	}
}
