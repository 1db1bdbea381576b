/*
 * Immediate-mode GUI showing tween library info and a button that opens its website.
 */
using UnityEngine;

public class SampleInfo : MonoBehaviour {
	void OnGUI(){
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		// The button returns true only in the frame it is clicked, which triggers the open.
		if (GUILayout.Button("http://itween.pixelplacement.com")) {
			Application.OpenURL("http://itween.pixelplacement.com");
		}
		GUILayout.EndHorizontal();
	}
}
