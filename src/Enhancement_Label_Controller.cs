/*
 * Sets the text of one label and tints every label and sprite under this object, inactive ones
 * included.
 */
using UnityEngine;

public class Enhancement_Label_Controller : MonoBehaviour
{
	public UILabel effectLabel;

	public void SetText(string text) {
		effectLabel.text = text;
	}

	public void SetColor(Color color, Color picColor)
	{
		SetTextColor(color);
		SetIconsColor(picColor);
	}

	private void SetTextColor(Color color)
	{
		// The true argument includes inactive children, and effectLabel is recolored too if it is
		// a descendant.
		foreach(UILabel label in transform.GetComponentsInChildren<UILabel>(true)) {
			label.color = color;
		}
	}

	private void SetIconsColor(Color color)
	{
		foreach(UISprite icon in transform.GetComponentsInChildren<UISprite>(true))
		{
			icon.color = color;
		}
	}
}
