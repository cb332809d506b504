// Stand-in for Unity's ToggleGroup: keeps at most one of its active toggles on (exactly one unless allowSwitchOff).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff { get; set; }

		Toggle[] Members()
		{
			return Array.FindAll(FindObjectsOfType<Toggle>(), t => t.group == this && t.isActiveAndEnabled);
		}

		/// <summary>
		/// Non-members don't throw here, unlike Unity.
		/// </summary>
		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in Members())
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}

		internal bool AnyTogglesOn()
		{
			return Array.Exists(Members(), t => t.isOn);
		}
	}
}
