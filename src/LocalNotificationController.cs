/*
 * Keeps at most one local notification tracked, storing its id and due time in PlayerData. When
 * PlayerData reports its values, the time left until the battery is full is worked out and a
 * notification is scheduled for then. A wait that is too short gets a random reminder after
 * notificationDelay instead. A notification that is still pending is cancelled first. The
 * AllowNotifications setter saves the choice and then schedules at once or cancels the stored id.
 */
using UnityEngine;
using System;

using GameTroopers;
using SA.Common.Pattern;
using SA.Android.Notifications;
using SA.iOS.UserNotifications;

public class LocalNotificationController : MonoBehaviour {

    /// <summary>
    /// Waits shorter than this many seconds are not worth a battery-full message.
    /// </summary>
    private const float ThresholdOfAnnoyance = 120f;

    public string[] messages;
    public string[] android_messages;

    private bool notificationScheduled = false;
    public int notificationDelay = 30;
    private bool notificationsAllowed = true;



    public bool AllowNotifications
    {
        set
        {
            notificationsAllowed = value;
            PlayerData.Instance.SaveNotificationPermissionStatus(value);
            // Scheduling with zero falls below the threshold, so enabling queues a random reminder
            // after notificationDelay seconds.
            if (value) this.ScheduleLocalNotification(0.0f);
            else
            {
                int notificationId = PlayerData.Instance.LoadLocalNotificationId();
                UM_NotificationController.Instance.CancelLocalNotification(notificationId);
            }
        }
        get
        {
            return notificationsAllowed;
        }
    }

    void Awake()
    {
        notificationsAllowed = PlayerData.Instance.LoadNotificationPermissionStatus();
    }

    void Start()
    {
        // Removed again in OnDestroy so a destroyed controller no longer receives PlayerData
        // updates.
        PlayerData.OnValuesSet += PlayerData_OnValuesSet;
    }

    void OnDestroy()
    {
        PlayerData.OnValuesSet -= PlayerData_OnValuesSet;
    }

    void PlayerData_OnValuesSet(System.Collections.Generic.Dictionary<string, float> obj)
    {

        // Local notification setup ==============================

        float current = obj["BatteryFillCurrent"];
        float durFull = obj["BatteryFillDuration"];
        double updatePeriod = obj["UpdatePeriod"];

        // For example, a 600-second duration with the battery at 0.25 gives 450 seconds.
        float timeToNotification =  durFull * (1.0f - current);
        ScheduleLocalNotification(timeToNotification);
    }


    private void ScheduleLocalNotification(float timeToNotification)
    {
        if (!AllowNotifications || UM_NotificationController.Instance == null) return;

        int notificationId = PlayerData.Instance.LoadLocalNotificationId();
        double notificationTime = PlayerData.Instance.LoadLocalNotificationTime();
        // The old notification is cancelled only if an id was stored and its due time has not yet
        // passed.
        if (notificationId > 0 && notificationTime >= PlayerData.TimeSinceEpoch()) UM_NotificationController.Instance.CancelLocalNotification(notificationId);

        // For example, 450 seconds gives a 450-second battery-full notice; 60 seconds gives a
        // random message after notificationDelay, which is 30 by default.
        int delay = timeToNotification < ThresholdOfAnnoyance ? notificationDelay : Mathf.RoundToInt(timeToNotification);
        if(timeToNotification < ThresholdOfAnnoyance)
        {
            string message = android_messages[UnityEngine.Random.Range(0, android_messages.Length)];
            notificationId = UM_NotificationController.Instance.ScheduleLocalNotification("Space Hamster", message, delay);
        }
        else
        {
            string message = "The battery is full!";
            notificationId = UM_NotificationController.Instance.ScheduleLocalNotification("Space Hamster", message, delay);
        }
        
        


        notificationScheduled = true;
        PlayerData.Instance.SaveLocalNotificationId(notificationId);
        // The due time is stored as seconds since the epoch, the same scale the cancellation check
        // above compares against.
        PlayerData.Instance.SaveLocalNotificationTime(PlayerData.TimeSinceEpoch() + delay);

        Debug.Log("Prepared notification #" + notificationId + " to fire in " + delay + " seconds!");
    }
    

}
