/*
 * Copies LabelToShadow's text into the UILabel on the same object once, at Start; later changes to
 * the source are not mirrored.
 */
using UnityEngine;

public class ShadowText : MonoBehaviour
{
	public UILabel LabelToShadow;
	private UILabel thisLabel;

	void Start ()
	{
		thisLabel = GetComponent<UILabel>();

		if (thisLabel == null)
		{
			Debug.Log("You must attach this script to a UILabel gameobject.");
			return;
		}
		thisLabel.text = LabelToShadow.text;
	}
}
