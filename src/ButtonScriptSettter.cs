/*
 * Holds a button type set in the inspector; Reset is its only value.
 */
using UnityEngine;

public class ButtonScriptSettter : MonoBehaviour {
	public ButtonType butType;
	
	public enum ButtonType{
		Reset,
	}
}
