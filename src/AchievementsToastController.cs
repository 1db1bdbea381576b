/*
 * Shows achievement completion popups one at a time, in order. Announcements are queued. The toast
 * is fetched lazily from the asset loader and given AttemptToShowNext as its finished callback, so
 * each finished popup pulls the next one. When the queue is empty, the popup is destroyed and the
 * reference cleared, so the next access loads and initializes a fresh one.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsToastController : Singleton<AchievementsToastController> {

	private Queue<Achievement> announceQueue;
	
	private GUIAssetLoader assetLoaderInner;
	private GUIAssetLoader assetLoader {
		get {
			if(assetLoaderInner==null)
				assetLoaderInner = ScriptPool.GetInstance().assetLoader;
			return assetLoaderInner;
		}
		set {
			assetLoaderInner = value;
		}
	}
	private AchievementsToastManager toastInner;
	private AchievementsToastManager toast {
		get {
			if(toastInner==null) {
				toastInner = assetLoader.GetAchievementPopupController();
				toastInner.Init(AttemptToShowNext);
			}
			return toastInner;
		}
		set {
			toastInner = value;
		}
	}
	
	void Awake () {
		announceQueue = new Queue<Achievement>();
	}

	// Use this for initialization
	void Start () {
	
	}


	public void AnnounceCompletion(Achievement a) {
		announceQueue.Enqueue(a);
		// If a popup is still playing, this returns at once. The queued entry is shown when that
		// popup's tween finishes.
		AttemptToShowNext();
	}
	
	private void AttemptToShowNext() {
		
		if(toast.isOccupied)
			return;
		
		if(announceQueue.Count>0) {
			Achievement a = announceQueue.Dequeue();
			toast.Show(a.GetFullDescription(), a.icon.name);
		} else {
			assetLoader.DestroyAchievementPopup();
			// Clearing the field makes the toast getter load and Init a new popup next time.
			toast = null;
		}
		
	}

}
