// Stand-in for Unity's Toggle: setting isOn calls onValueChanged when it changes, within its ToggleGroup's rule; a click flips it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool on;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public ToggleGroup group { get; set; }

		public bool isOn
		{
			get
			{
				return on;
			}
			set
			{
				if (on == value)
				{
					return;
				}
				on = value;
				if (group != null && group.isActiveAndEnabled && isActiveAndEnabled && (on || (!group.AnyTogglesOn() && !group.allowSwitchOff)))
				{
					on = true;
					group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(on);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (Clickable())
			{
				isOn = !isOn;
			}
		}
	}
}
