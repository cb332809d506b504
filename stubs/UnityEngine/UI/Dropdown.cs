// Stand-in for Unity's Dropdown: keeps the options and the chosen index; a change calls onValueChanged and shows the option in captionText.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text { get; set; }
			public Sprite image { get; set; }

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		int current;
		Text caption;

		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		/// <summary>
		/// When none is set, this makes a child Label with a Text; Unity's returns null until one
		/// is assigned.
		/// </summary>
		public Text captionText
		{
			get
			{
				if (caption == null)
				{
					GameObject label = new GameObject("Label");
					label.transform.SetParent(transform, false);
					caption = label.AddComponent<Text>();
				}
				return caption;
			}
			set
			{
				caption = value;
			}
		}

		public int value
		{
			get
			{
				return current;
			}
			set
			{
				if (current == value || options.Count == 0)
				{
					return;
				}
				current = Mathf.Clamp(value, 0, options.Count - 1);
				RefreshShownValue();
				onValueChanged.Invoke(current);
			}
		}

		public void ClearOptions()
		{
			options.Clear();
			current = 0;
			RefreshShownValue();
		}

		public void RefreshShownValue()
		{
			captionText.text = options.Count > 0 ? options[Mathf.Clamp(current, 0, options.Count - 1)].text : string.Empty;
		}
	}
}
