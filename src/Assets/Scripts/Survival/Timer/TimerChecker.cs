using System;
using Survival.Obritra;
using UnityEngine;

namespace Survival.Timer
{
	// Timers on the network time, kept across sessions
	public class TimerChecker : MonoBehaviour
	{
		public TimerCollection Timers
		{
			// Read through each time, so a replaced TimerCollection is picked up.
			get { return ParseObjects.instance.TimerCollection; }
		}

		// Saved at most once a second: every save of a file runs on its own thread
		private bool _changed;
		private float _nextSave;

		private TimerData Find(Guid id)
		{
			return Timers.Timers.Find(q => q.Id == id);
		}

		private float Elapsed(TimerData timer)
		{
			// Runs on network UTC, so time passes while the game is closed.
			return (float) (MyNetworkTime.Instance.GetTimeUTC() - timer.Start).TotalSeconds;
		}

		public Guid AddTimer()
		{
			var timer = new TimerData {Id = Guid.NewGuid(), Start = MyNetworkTime.Instance.GetTimeUTC()};
			Timers.Timers.Add(timer);
			_changed = true;
			return timer.Id;
		}

		// null: no such timer
		public bool? CheckTimer(Guid id, float seconds)
		{
			var timer = Find(id);
			// null, not false, lets callers tell a missing timer from a running one.
			if (timer == null)
				return null;

			return Elapsed(timer) >= seconds;
		}

		public float ProceedTimer(Guid id)
		{
			var timer = Find(id);
			return timer == null ? 0f : Elapsed(timer);
		}

		public float LeftTime(Guid id, float seconds)
		{
			// A missing timer counts as 0 elapsed and returns the full seconds. With 60 s and 75
			// elapsed this gives 0.
			return Mathf.Max(0f, seconds - ProceedTimer(id));
		}

		public void ZeroTimer(Guid id)
		{
			var timer = Find(id);
			if (timer != null)
			{
				timer.Start = MyNetworkTime.Instance.GetTimeUTC();
				_changed = true;
			}
		}

		public void RemoveTimer(Guid id)
		{
			if (Timers.Timers.RemoveAll(q => q.Id == id) > 0)
				_changed = true;
		}

		// The slot's game-start timer runs from its first game; quests are checked only in a game
		public bool CheckInitStartTimer(int slot)
		{
			// Outside a game, no timer is created.
			if (!AtomicActionChecker.GameActive)
				return false;

			if (Find(Timers.GamestartTimers[slot]) == null)
			{
				Timers.GamestartTimers[slot] = AddTimer();
			}

			return true;
		}

		private void Update()
		{
			if (!_changed || UnityEngine.Time.unscaledTime < _nextSave)
				return;

			// Cleared before the assignment, so later changes mark the next save.
			_changed = false;
			_nextSave = UnityEngine.Time.unscaledTime + 1f;
			ParseObjects.instance.TimerCollection = Timers;
		}
	}
}
