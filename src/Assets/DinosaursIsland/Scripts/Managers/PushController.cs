/*
 * Schedules the game's local reminder notifications once, at startup. It clears every pending
 * notification, builds four fixed PushDate entries, turns each clock time into a delay in seconds
 * from now, and passes each to the notification manager with its repeat interval. Titles and
 * bodies come from localization keys. The component then deactivates its own GameObject, and Start
 * runs only once per instance.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using UnityEngine;


public class PushController : MonoBehaviour
{
    const string HEADER_KEY = "#DinoPushHeader";

	void Start()
	{
	    Init();
	}

    void Init()
    {
        // The manager is initialized here because the cancel and schedule calls below go through
        // the same instance.
        var initialized = UTNotifications.Manager.Instance.Initialize(false, 0, false);


        // Clearing first means each launch replaces the earlier schedule instead of stacking new
        // notifications on top of it.
        CancelAllLocalNotifications();

        // Ids 0 to 3 keep the entries apart in the manager. The first three repeat every day and
        // the last every eight days.
        List<PushDate> dates = new List<PushDate>();
        dates.Add(new PushDate(0, "9:00", "#DinoPushTextMorning",7,TimeSpan.FromDays(1)));
        dates.Add(new PushDate(1, "16:00", "#DinoPushTextDinner", 7, TimeSpan.FromDays(1)));
        dates.Add(new PushDate(2, "19:00", "#DinoPushTextEvening", 7, TimeSpan.FromDays(1)));
        dates.Add(new PushDate(3, "9:00", "#DinoPushTextWeek", 1, TimeSpan.FromDays(8)));

        // This is the current local time of day to the minute, with seconds dropped.
        var currTimeSpan = TimeSpan.FromHours(DateTime.Now.Hour) + TimeSpan.FromMinutes(DateTime.Now.Minute);

        foreach (var date in dates)
        {
            TimeSpan time = TimeSpan.Parse(date.time);
            // This is the delay until the entry's clock time today; for example "16:00" at 14:30
            // gives 1:30, or 5400 seconds.
            time = time.Add(-currTimeSpan);

            // A time already passed, or exactly now, is moved to its next repeat. For example,
            // "9:00" at 14:30 gives -5:30; adding one day gives 18:30 for the daily entries, and
            // adding eight days gives 8 days minus 5:30 for the last entry.
            if (time.TotalSeconds<=0)
            {
                 time = time.Add(date.repeatTimeSpan);
            }

            // Both the delay and the repeat interval are cut to whole seconds, so a one-day repeat
            // is 86400.
            ScheduleNotification(date,(int)time.TotalSeconds, (int)date.repeatTimeSpan.TotalSeconds);
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Resolves the shared header key and the entry's text key through Localization, then schedules
    /// the notification under the entry's id.
    /// </summary>
    public static void ScheduleNotification(PushDate date, int time, int repeatDelaySecond)
	{
	    var header = Localization.GetText(HEADER_KEY);
	    var text = Localization.GetText(date.text);

        ScheduleLocalNotification(date.id,header,text,time,repeatDelaySecond);

    }

    public static void CancelAllLocalNotifications()
	{
	    UTNotifications.Manager.Instance.CancelAllNotifications();
	}

	/// <summary>
	/// A positive repeat delay picks the repeating schedule. Zero or less schedules one
	/// notification after the given seconds.
	/// </summary>
	public static void ScheduleLocalNotification(int id,string title, string message, int seconds, int repeatDelaySecond = 0)
	{
        if (repeatDelaySecond>0)
	        UTNotifications.Manager.Instance.ScheduleNotificationRepeating(seconds, repeatDelaySecond, title,
	            message, id);
	    else 
            UTNotifications.Manager.Instance.ScheduleNotification(seconds, title, message, id);
    }

    /// <summary>
    /// Only writes the title to the log; nothing is shown to the player.
    /// </summary>
    public static void ToastNotification(string title)
    {
        Debug.Log("ToastNotification: " + title);
    }
}

/// <summary>
/// Holds the data for one reminder. time is a clock string read by TimeSpan.Parse, text is a
/// localization key, and id keys the notification in the manager.
/// </summary>
[Serializable]
public class PushDate
{
    public int count;
    public string time;
    public string text;
    public int id;
    public TimeSpan repeatTimeSpan;

    public PushDate(int id, string time, string text, int count, TimeSpan repeatTimeSpan)
    {
        this.id = id;
        this.time = time;
        this.text = text;
        this.count = count;
        this.repeatTimeSpan = repeatTimeSpan;
    }
}
