using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// Tracks server time and the last log-off time for offline progress; -1 in any field means
/// unknown.
/// </summary>
public class Timekeeper : Singleton<Timekeeper> {

    private bool lockLogOffTimeExternal = false;
    private bool lockTimeSinceLogOff = false;
    private double serverTime = -1;
    private double localTime = -1;
    private double servLocDif = -1;
    private bool lockLogOffTimeBeforeFirstLoad = true;
    private double timeSinceLastLogin = -1;
    private double timeSinceLastLogOff = -1;
    private double lastLogoffTime = -1;

    public static double defaultLogOffTime = -1;

	public static float update_period = 60f; // time between checks in second
	private static string time_url = "http://time-server.example/time/";
    public event EventHandler TimeUpdated;

    private static DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #region properties
    /// <summary>
    /// Implicit log-off time locking flag which does not count during the runtime.
    /// </summary>
    public bool LockLogOffTime {
        get {
            return lockLogOffTimeBeforeFirstLoad || lockLogOffTimeExternal;
        }
        set {
            lockLogOffTimeExternal = value;
        }
    }
    /// <summary>
    /// Time elapsed since Unix epoch (in seconds). WARNING: requires server connection or returns -1.
    /// </summary>
    public double TimeSinceEpoch {
        get {
            return serverTime;
        }
        // Keeps how far the local clock runs ahead of the server's (negative when behind); it is -1
        // when either side is unknown.
        private set {
            localTime = GetCurrentLocalTime();
            serverTime = value;
            if (localTime > 0 && serverTime > 0) {
                servLocDif = localTime - serverTime;
            }
            else {
                servLocDif = -1;
            }
        }
    }
    /// <summary>
    /// Time since last login (game start) in seconds elapsed in-game. This includes fetching server time which will add the amount of time it took to get it.
    /// </summary>
    public double TimeSinceLastLogin {
        get {
            return timeSinceLastLogin;
        }
        set {
            timeSinceLastLogin = value;
            if (LockLogOffTime) {
                lockLogOffTimeBeforeFirstLoad = false;
            }
        }
    }
    /// <summary>
    /// Time elapsed since the last logoff from the game (game exit). WARNING: requires server connection or returns -1.
    /// </summary>
    public double TimeSinceLastLogOff {
        get {
            return timeSinceLastLogOff;
        }
        // Only the first assignment counts; later ones are ignored for the rest of the run.
        set {
            if (!lockTimeSinceLogOff) {
                timeSinceLastLogOff = value;
                lockTimeSinceLogOff = true;
                if (LockLogOffTime) {
                    lockLogOffTimeBeforeFirstLoad = false;
                }
            }
        }
    }
    public double SLTimeDifference {
        get {
            return servLocDif;
        }
        private set { }
    }
    #endregion

    public void Init() {
		StartCoroutine (AutoUpdateClock());
	}

    public static double GetCurrentLocalTime() {
        return (DateTime.UtcNow - epochStart).TotalSeconds;
    }

    public IEnumerator RefreshSLTimeDifference() {
        yield return StartCoroutine(DoTimeSaving());
    }

	/// <summary>
	/// Starts a save every update_period seconds without waiting for the previous one, so slow
	/// replies can overlap.
	/// </summary>
	private IEnumerator AutoUpdateClock() {
		while (true) {
			StartCoroutine(DoTimeSaving());
			yield return new WaitForSeconds (update_period);
		}
	}

    /// <summary>
    /// Saves a local estimate first so a log-off time is kept even if the server request never
    /// finishes or fails, then overwrites it with the server value.
    /// </summary>
    private IEnumerator DoTimeSaving() {
        if (!LockLogOffTime) {
            // If the clock gap is unknown (-1), this estimate comes out one second later than
            // local time.
            Singleton<PlayerData>.Instance.SaveLogOffTime(GetCurrentLocalTime() - SLTimeDifference, true);

            yield return StartCoroutine(GetTimeFromServer());

            // Without a server answer the local estimate stands.
            if (TimeSinceEpoch > 0) {
                Singleton<PlayerData>.Instance.SaveLogOffTime(TimeSinceEpoch, true);
            }

            OnTimeUpdated(this, EventArgs.Empty);
        }
    }

	public IEnumerator GetTimeFromServer() {
		WWW www = new WWW (time_url);
		yield return www;
		// calculate difference
		try {
			// A failed parse leaves -1, so every later time calculation treats the server time as
			// unknown.
			TimeSinceEpoch = double.Parse(www.text);
		}
		catch (FormatException e) {
            Debug.LogError("Unexpected value returned when trying to access server time at " + e.Source + ". This might indicate loss of the Internet connection.");
            TimeSinceEpoch = -1;
		}
	}

    public IEnumerator SetUpTimeSinceLastLogin(Action<double, double, double> timesSetter) {
        yield return StartCoroutine(GetTimeFromServer());
        SetUpTimeSinceLastLogin();
        timesSetter(TimeSinceEpoch, lastLogoffTime, TimeSinceLastLogOff);
    }

    protected void OnTimeUpdated(object sender, EventArgs e) {
        if (TimeUpdated != null) {
            TimeUpdated(sender, e);
        }
    }

    private void OnApplicationQuit() {
        SaveLogOffTime();
    }
    /// <summary>
    /// Saves the time as log-off time. Includes server fetch of time.
    /// </summary>
    public void SaveLogOffTime() {
        StartCoroutine(DoTimeSaving());
    }
    /// <summary>
    /// Saves the default value as log-off time; no fetching of server time is done.
    /// </summary>
    public void SaveLogOffTimeAsDefaultValue() {
        if (LockLogOffTime) {
            return;
        }
        Singleton<PlayerData>.Instance.SaveLogOffTime(defaultLogOffTime, true);
    }
    /// <summary>
    /// Loads time when the game was exited last time.
    /// </summary>
    public double LoadLogOffTime() {
        return Singleton<PlayerData>.Instance.LoadLogOffTime();
    }

    /// <summary>
    /// If either time is unknown, TimeSinceLastLogOff stays -1; setting TimeSinceLastLogin still
    /// unlocks log-off saving.
    /// </summary>
    private void SetUpTimeSinceLastLogin() {
        lastLogoffTime = LoadLogOffTime();
        if (TimeSinceEpoch < 0 || lastLogoffTime < 0) {
            TimeSinceLastLogin = -1;
        }
        else {
            // For example, server 1000 and saved log-off 400 give 600 s offline.
            TimeSinceLastLogOff = TimeSinceEpoch - lastLogoffTime;
        }
    }
}
