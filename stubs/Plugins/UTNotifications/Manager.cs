// Stand-in for UTNotifications' Manager (device notifications): plain, keeps the scheduled notifications in a list; the device
// shows them (Sent) only while the app is off the screen: when it leaves, the scheduled ones are sent as if their time had come.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class ScheduledNotification
	{
		public int Id;
		public string Title;
		public string Text;
		public int TriggerInSeconds;
		public int RepeatSeconds;
	}

	public class Manager
	{
		public static readonly Manager Instance = new Manager();

		public readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
		public readonly List<ScheduledNotification> Sent = new List<ScheduledNotification>();

		static Manager()
		{
			EngineLoop.Resetting += () =>
			{
				Instance.Scheduled.Clear();
				Instance.Sent.Clear();
			};
			EngineLoop.Leaving += () => Instance.Sent.AddRange(Instance.Scheduled);
		}

		public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
		{
			return true;
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
		{
			ScheduleNotificationRepeating(triggerInSeconds, 0, title, text, id);
		}

		public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id)
		{
			Scheduled.RemoveAll(n => n.Id == id);
			Scheduled.Add(new ScheduledNotification { Id = id, Title = title, Text = text, TriggerInSeconds = firstTriggerInSeconds, RepeatSeconds = intervalSeconds });
		}

		public void CancelAllNotifications()
		{
			Scheduled.Clear();
		}
	}
}
