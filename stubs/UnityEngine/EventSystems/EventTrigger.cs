// Stand-in for Unity's EventTrigger: calls the entries' callbacks for the clicks it receives (the game switches it on and off as a gate).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerClick
	}

	public class EventTrigger : MonoBehaviour, IPointerClickHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers { get; set; } = new List<Entry>();

		public void OnPointerClick(PointerEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
			{
				if (entry.eventID == EventTriggerType.PointerClick && entry.callback != null)
				{
					entry.callback.Invoke(eventData);
				}
			}
		}
	}
}
