/*
 * Switches between sibling tabs. SwitchToThis deactivates every tab in otherTabs, records itself
 * as their activeTab, plays a sound and activates its own content. Activation raises the widget
 * depth of this object and its direct children by 3; deactivation lowers it by the same amount,
 * and the isActive guard keeps raises and lowers paired. The first time a tab is chosen, it can
 * also start the UI of a menu manager picked by preferredManager.
 */
using UnityEngine;

public class TabControl : MonoBehaviour {

	public enum PreferredMenuManager { Other = 0, ItemManager = 1, BuildingManager = 2};

	public GameObject tabContent;
	public TabControl[] otherTabs;

	public TabControl activeTab;
	
	public bool initiallyActive;

	public AudioClip switchSound;

	public GameObject menuManagerObject;
	public PreferredMenuManager preferredManager = PreferredMenuManager.Other;
	private IMenuManager menuManager;

	private bool isActive, wasActive;


	void Start () {
		// The tag lookup replaces any value set in the inspector.
		menuManagerObject = GameObject.FindGameObjectWithTag("MainController");
		ChooseManager();

		if (initiallyActive) {
			SwitchToThis();
		}
	}
	
	private void ChooseManager () {
		// If no object has the tag, menuManager keeps its default of null.
		if (menuManagerObject != null) {
			switch (preferredManager) {
				case PreferredMenuManager.ItemManager:
					menuManager = menuManagerObject.GetComponent<ItemManager>();
				break;
				case PreferredMenuManager.BuildingManager:
					menuManager = menuManagerObject.GetComponent<BuildingManager>();
				break;
				case PreferredMenuManager.Other: default:
					menuManager = null;
				break;
			}
		}
	}

	public void SwitchToThis () {
		// wasActive is never reset, so ActivateUI runs only on this tab's first selection.
		if (!wasActive && menuManager != null) {
			menuManager.ActivateUI();
		}

		foreach (TabControl tt in otherTabs) {
			tt.Deactivate();
			tt.activeTab = this;
		}

		Singleton<SoundSetting>.Instance.PlaySound(switchSound);

		Activate();
		wasActive = true;
	}

	public void Deactivate () {
		if (!isActive)
			return;

		isActive = false;
		tabContent.SetActive(false);
		MoveBackwards();

	}

	public void Activate () {
		if (isActive)
			return;

		isActive = true;
		tabContent.SetActive(true);
		MoveForwards();
	}

	private void MoveForwards () {
		this.gameObject.GetComponent<UIWidget>().depth += 3;
		
		foreach (Transform t in this.gameObject.transform) {
			// Every direct child must carry a UIWidget, or this loop throws.
			t.gameObject.GetComponent<UIWidget>().depth += 3;
		}
	}

	private void MoveBackwards () {
		this.gameObject.GetComponent<UIWidget>().depth -= 3;
		
		foreach (Transform t in this.gameObject.transform) {
			t.gameObject.GetComponent<UIWidget>().depth -= 3;
		}
	}


}
