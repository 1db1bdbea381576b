/*
 * Prepares the options window when it wakes. It initializes each listed positioner, puts the same
 * fixed text on the connection label and its shadow, and destroys the social and cheat panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsWindowManager : WindowManager {
	public UILabel connectionOptionLabel, connectionOptionLabelShadow;
	public GameObject socialPanel, cheatPanel;
	public OptionsController connectionOptionsController;

	public List <ObjectPositioner> positioners;


	private static string androidGameServiceName = "Game Services Connection:";

	void Awake() {
		InitializePositioners ();
		// The label and its shadow get identical text so they stay visually aligned.
		connectionOptionLabel.text = androidGameServiceName;
		connectionOptionLabelShadow.text = androidGameServiceName;

		Destroy(socialPanel);
		Destroy(cheatPanel);
	}

	void InitializePositioners() {
		foreach(ObjectPositioner op in positioners) {
			op.Initialize();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
