// Stand-in for Unity's Slider: value kept within minValue..maxValue (whole numbers if set); a change calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		float current;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }

		public float value
		{
			get
			{
				return current;
			}
			set
			{
				float next = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
				{
					next = MathF.Round(next);
				}
				if (current == next)
				{
					return;
				}
				current = next;
				onValueChanged.Invoke(current);
			}
		}
	}
}
