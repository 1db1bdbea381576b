// Stand-in for the RevMob SDK: it reports to the listener object, by name, as the SDK does. A
// fullscreen ad or banner is received the frame after it is created; showing a received fullscreen
// ad reports it displayed and closed, and it must be created again. Nothing is drawn: a shown
// fullscreen ad prints a line.
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener { }

public class RevMobBanner {
	public bool shown { get; private set; }
	public void Show() { shown = true; }
	public void Hide() { shown = false; }
	public void Release() { shown = false; }
}

public class RevMob {
	public enum Position { TOP, BOTTOM }

	readonly string listener;
	bool fullscreenReceived;

	RevMob(string listener) { this.listener = listener; }

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName) { return new RevMob(gameObjectName); }

	void Report(string message, string adType) { Engine.SendToObject(listener, message, adType); }

	public RevMobBanner CreateBanner(Position position, int x, int y, int width, int height) {
		Engine.Later(() => Report("AdDidReceive", "Banner"));
		return new RevMobBanner();
	}

	public void CreateFullscreen() { Engine.Later(() => { fullscreenReceived = true; Report("AdDidReceive", "Fullscreen"); }); }

	public void ShowFullscreen() {
		Engine.Later(() => {
			if (!fullscreenReceived) { Report("AdDidFail", "Fullscreen"); return; }
			fullscreenReceived = false;
			Debug.Log("RevMob: fullscreen ad shown and closed");
			Report("AdDisplayed", "Fullscreen");
			Report("UserClosedTheAd", "Fullscreen");
		});
	}
}
