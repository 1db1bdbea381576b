// Stand-in for Stan's Assets' game services, notifications, analytics and singletons:
// UM_GameServiceManager connects and reports connected; UM_NotificationController keeps the
// scheduled notifications with their ids and times and cancels by id; SA.Analytics.Google prints
// each hit it sends. Nothing reaches a network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern {
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T instance;
		public static T Instance {
			get {
				if (instance == null) { instance = new GameObject(typeof(T).Name).AddComponent<T>(); }
				return instance;
			}
		}
	}
}

namespace SA.Android.Notifications { }
namespace SA.iOS.UserNotifications { }

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;
	public static T instance {
		get {
			if (_instance == null) { _instance = new GameObject(typeof(T).Name).AddComponent<T>(); }
			return _instance;
		}
	}
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager> {
	public bool IsConnected { get; private set; }
	public void Connect() { IsConnected = true; Debug.Log("Game services connected"); }
	public void Disconnect() { IsConnected = false; Debug.Log("Game services disconnected"); }
}

public class UM_NotificationController {
	public class Scheduled {
		public int id;
		public string title, message;
		public DateTime fireTime;
	}

	public static UM_NotificationController Instance { get; } = new UM_NotificationController();
	public readonly List<Scheduled> scheduled = new List<Scheduled>();
	int lastId;

	public int ScheduleLocalNotification(string title, string message, int seconds) {
		// The entry only records when it is due: nothing is shown when that time passes, where the
		// plugin hands the notification to the system to show then.
		scheduled.Add(new Scheduled { id = ++lastId, title = title, message = message, fireTime = DateTime.Now.AddSeconds(seconds) });
		return lastId;
	}

	public void CancelLocalNotification(int id) { scheduled.RemoveAll(n => n.id == id); }
}

namespace SA.Analytics.Google {
	public enum HitType { EVENT, SCREENVIEW }

	public class Manager {
		public static Manager Client { get; } = new Manager();
		public readonly List<string> sent = new List<string>();
		HitType type;
		string category = "", action = "", label = "";

		public void CreateHit(HitType hitType) { type = hitType; category = action = label = ""; }
		public void SetEventCategory(string value) { category = value; }
		public void SetEventAction(string value) { action = value; }
		public void SetEventLabel(string value) { label = value; }
		public void Send() {
			string hit = type + " " + category + "/" + action + "/" + label;
			sent.Add(hit);
			Debug.Log("Analytics hit: " + hit);
		}
	}
}
